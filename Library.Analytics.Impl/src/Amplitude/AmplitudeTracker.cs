/*
 * Fans each analytics call out to two Amplitude trackers, awaiting or calling the older one first
 * and then the newer one. User, UTM, language, save and dispose calls reach both trackers
 * unconditionally. Events reach the newer tracker only after UpdateAccountIdAsync has been given a
 * significant account id. The constructor deletes the file named by DeletedFileName from the local
 * app data folder on each startup.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Library.Analytics.Amplitude;
using Library.Analytics.Amplitude.Providers;
using Library.Infrastructure.Extensions;
using Library.Infrastructure.IO;

namespace Library.Analytics.Impl.Amplitude
{
    public class AmplitudeTracker : IDisposable, IAmplitudeTracker
    {
        private const string DeletedFileName = "amplitudeStorage.json";
        private readonly AmplitudeTrackerOld _amplitudeTrackerOld;
        private readonly AmplitudeTrackerNew _amplitudeTrackerNew;
        /// <summary>
        /// Stays false until UpdateAccountIdAsync runs, so every event tracked before an account id
        /// is known goes to the older tracker alone.
        /// </summary>
        private bool _isAccountExists;

        public AmplitudeTracker(IDirectoryProvider directoryProvider, AmplitudeTrackerOld amplitudeTrackerOld, AmplitudeTrackerNew amplitudeTrackerNew)
        {
            _amplitudeTrackerOld = amplitudeTrackerOld;
            _amplitudeTrackerNew = amplitudeTrackerNew;
            var filePath = Path.Combine(directoryProvider.GetLocalAppDataFolder(), DeletedFileName);
            // The deletion happens once per construction, before either tracker is used through
            // this class.
            filePath.RemoveFileSafe();
        }

        public async Task UpdateAccountIdAsync(string accountId)
        {
            // A later call with an insignificant id sets this back to false, and events again stop
            // reaching the newer tracker.
            _isAccountExists = accountId.IsSignificant();
            // Sequential awaits: if the older tracker throws, the newer one is not updated for
            // this call.
            await _amplitudeTrackerOld.UpdateAccountIdAsync(accountId).ConfigureAwait(false);
            await _amplitudeTrackerNew.UpdateAccountIdAsync(accountId).ConfigureAwait(false);
        }

        public async Task UpdateUtmAsync(UtmParameters utmParameters)
        {
            await _amplitudeTrackerOld.UpdateUtmAsync(utmParameters).ConfigureAwait(false);
            await _amplitudeTrackerNew.UpdateUtmAsync(utmParameters).ConfigureAwait(false);
        }

        public async Task AddOrUpdateUserFieldAsync(string key, object property)
        {
            await _amplitudeTrackerOld.AddOrUpdateUserFieldAsync(key, property).ConfigureAwait(false);
            await _amplitudeTrackerNew.AddOrUpdateUserFieldAsync(key, property).ConfigureAwait(false);
        }

        public void TrackEvent(AmplitudeConstants eventName)
        {
            _amplitudeTrackerOld.TrackEvent(eventName);

            // Only event tracking is gated this way; the other methods always forward to both
            // trackers.
            if (_isAccountExists)
            {
                _amplitudeTrackerNew.TrackEvent(eventName);
            }
        }

        public void TrackEvent(AmplitudeConstants eventName, object properties)
        {
            _amplitudeTrackerOld.TrackEvent(eventName, properties);

            if (_isAccountExists)
            {
                _amplitudeTrackerNew.TrackEvent(eventName, properties);
            }
        }

        public async Task TrackEventAsync(AmplitudeConstants eventName, object properties = null)
        {
            await _amplitudeTrackerOld.TrackEventAsync(eventName, properties).ConfigureAwait(false);

            if (_isAccountExists)
            {
                await _amplitudeTrackerNew.TrackEventAsync(eventName, properties).ConfigureAwait(false);
            }
        }

        public void SaveEvents()
        {
            _amplitudeTrackerOld.SaveEvents();
            // Both trackers persist here, even when no account id was ever set.
            _amplitudeTrackerNew.SaveEvents();
        }

        public async Task UpdateLanguageAsync()
        {
            await _amplitudeTrackerOld.UpdateLanguageAsync().ConfigureAwait(false);
            await _amplitudeTrackerNew.UpdateLanguageAsync().ConfigureAwait(false);
        }

        public void Dispose()
        {
            _amplitudeTrackerOld.Dispose();
            _amplitudeTrackerNew.Dispose();
        }
    }
}
