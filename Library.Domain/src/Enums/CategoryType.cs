/*
 * Category kinds spaced by ten: Common 0, Special 10, Free 20.
 */
namespace Library.Domain.Enums;

public enum CategoryType
{
    Common = 0,
    Special = 10,
    Free = 20,
}
