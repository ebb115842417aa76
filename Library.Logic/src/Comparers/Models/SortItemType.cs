/*
 * Sort orders for item lists, numbered from 1.
 */
namespace Library.Logic.Comparers.Models
{
    public enum SortItemType
    {
        NewFirst = 1,

        OldFirst = 2,

        PopularFirst = 3,
    }
}
