/*
 * Sort orders for vendor lists, numbered from 1.
 */
namespace Library.Logic.Comparers.Vendors
{
    public enum SortVendorType
    {
        ByPopularity = 1,

        Alphabetically = 2,
    }
}
