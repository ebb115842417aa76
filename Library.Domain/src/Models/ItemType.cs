namespace Library.Domain.Models
{
    /// <summary>
    /// Классификация элементов библиотеки — модели, ассеты, материалы и мультитекстурированные наборы.
    /// </summary>
    public enum ItemType
    {
        /// <summary>
        /// Zero is the default, so an unset kind reads as Unknown.
        /// </summary>
        Unknown = 0,
        Model = 1,
        Asset = 2,
        Material = 3,
        Multitexture = 4,
        Stl = 5,
        Ply = 6,
        Tn = 7,
        Bitmap = 8,
        Script = 9,
        Stencil = 10,
        Sprite = 11,
        Brush = 12,
    }
}
