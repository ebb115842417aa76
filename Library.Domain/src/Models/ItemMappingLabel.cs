namespace Library.Domain.Models
{
    /// <summary>
    /// Ярлыки режима отображения материала.
    /// </summary>
    public enum ItemMappingLabel
    {
        /// <summary>
        /// The numbers 1 to 4 match ItemMapping; Multitexture has no ItemMapping counterpart.
        /// </summary>
        None = 0,
        RealWorldMapSize = 1,
        Classic = 2,
        Triplanar = 3,
        Blended = 4,
        Multitexture = 5,
    }
}
