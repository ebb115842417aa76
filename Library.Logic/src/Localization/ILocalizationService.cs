using System.Threading.Tasks;

namespace Library.Logic.Localization
{
    /// <summary>
    /// Contract for applying the saved culture or a given one.
    /// </summary>
    public interface ILocalizationService
    {
        Task TrySetSavedCultureAsync();

        Task TrySetCultureAsync(System.Globalization.CultureInfo culture);
    }
}
