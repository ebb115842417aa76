using System.ComponentModel;

namespace Library.Domain.Models
{
    /// <summary>
    /// Режим отображения материала — влияет на способ наложения и масштабирования текстур на поверхность.
    /// </summary>
    public enum ItemMapping
    {
        /// <summary>
        /// Description attributes hold display text, so renaming a member leaves the shown text
        /// unchanged.
        /// </summary>
        [Description("Other")]
        Other = 0,
        [Description("Real World Map Size")]
        RealWorldMapSize = 1,
        [Description("Классический")]
        Classic = 2,
        [Description("Triplanar")]
        Triplanar = 3,
        /// <summary>
        /// Смешанный.
        /// </summary>
        [Description("Смешанный")]
        Blended = 4,
    }
}
