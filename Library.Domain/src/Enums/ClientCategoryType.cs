/*
 * Category kinds numbered 0 to 3, adding AnyContains, unlike CategoryType's spaced values.
 */
namespace Library.Domain.Enums;

public enum ClientCategoryType
{
    Common = 0,
    AnyContains = 1,
    Special = 2,
    Free = 3,
}
