namespace Library.Domain.Models
{
    /// <summary>
    /// Уровень доступа элемента библиотеки — бесплатный контент, подписка Standard, подписка Professional.
    /// </summary>
    public enum ItemAccess
    {
        /// <summary>
        /// Values start at 1, so a default of 0 matches no tier.
        /// </summary>
        Free = 1,
        Standard = 2,
        Professional = 3,
    }
}
