/*
 * Supplies UTM parameters wrapped in a TryResult rather than as a bare value.
 */
using Library.Infrastructure;

namespace Library.Analytics.Amplitude.Providers
{
	public interface IUtmParametersProvider
	{
		TryResult<UtmParameters> GetUtmParameters();
	}
}
