namespace Library.Domain.Models
{
    /// <summary>
    /// Классификация контента по типу рендеринга — Corona или V-Ray.
    /// Определяет целевой рендер-движок для элемента библиотеки.
    /// </summary>
    public enum ItemRender
    {
        /// <summary>
        /// Corona is 0, so an unset value reads as Corona.
        /// </summary>
        Corona = 0,
        VRay = 1,
        /// <summary>
        /// A value the client does not know.
        /// </summary>
        Unknown = -1,
    }
}
