/*
 * Supplies the application's version as a plain string, not as a Version object.
 */
namespace Library.Analytics.Providers
{
	public interface IApplicationVersionProvider
	{
		string GetVersion();
	}
}
