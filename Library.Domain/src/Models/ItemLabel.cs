/*
 * Lists the labels a library item can carry, with None at zero as the default value.
 */
namespace Library.Domain.Models
{
    /// <summary>
    /// Ярлыки элемента библиотеки.
    /// </summary>
    public enum ItemLabel
    {
        None = 0,
        Pro = 1,
        Paid = 2,
        Free = 3,
        Test = 4,
        OwnedPro = 5,
        OwnedPaid = 6,
        OwnedFree = 7,
        Moderation = 8,
        Rejected = 9,
    }
}
