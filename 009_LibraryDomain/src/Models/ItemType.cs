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
    }
}
