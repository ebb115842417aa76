/*
 * Lists the materials an object can be made of, numbered from one, so the default value zero
 * matches no named member.
 */
namespace Library.Domain.Models
{
    /// <summary>
    /// Материал из которого произведен объект.
    /// </summary>
    public enum ItemMaterial
    {
        Concrete = 1,
        Paper = 2,
        Gypsum = 3,
        Tree = 4,
        Stone = 5,
        Brick = 6,
        Leather = 7,
        Metal = 8,
        Plastic = 9,
        Glass = 10,
        Textile = 11,
        Ceramics = 12,
        Rattan = 13,
    }
}
