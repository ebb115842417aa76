/*
 * Supplies the current language as a string; each implementation decides its format.
 */
namespace Library.Analytics.Providers
{
	public interface ILanguageProvider
	{
		string GetLanguage();
	}
}
