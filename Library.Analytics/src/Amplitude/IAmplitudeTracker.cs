/*
 * Sets user identity, UTM data and custom user fields asynchronously, and tracks events either
 * without waiting or as awaitable tasks, with properties passed as an untyped object.
 */
using System.Threading.Tasks;
using Library.Analytics.Amplitude.Providers;

namespace Library.Analytics.Amplitude
{
	public interface IAmplitudeTracker
	{
		Task UpdateAccountIdAsync(string accountId);

		Task UpdateUtmAsync(UtmParameters utmParameters);

		Task AddOrUpdateUserFieldAsync(string key, object property);

		void TrackEvent(AmplitudeConstants eventName);

		void TrackEvent(AmplitudeConstants eventName, object properties);

		Task TrackEventAsync(AmplitudeConstants eventName, object properties = null);

		void SaveEvents();

		Task UpdateLanguageAsync();
	}
}
