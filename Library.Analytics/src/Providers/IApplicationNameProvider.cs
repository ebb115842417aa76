/*
 * Supplies the application's name to analytics code as a plain string.
 */
namespace Library.Analytics.Providers
{
	public interface IApplicationNameProvider
	{
		string GetName();
	}
}
