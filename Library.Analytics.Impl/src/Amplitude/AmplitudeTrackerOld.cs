/*
 * Sends analytics events and user and device properties to Amplitude through AmplitudeService,
 * identifying the user lazily before the first event or property update. Identification builds a
 * UserProperties keyed by the hardware id, with the app version and any installer UTM parameters,
 * and a DeviceProperties with OS and processor names. Later calls change these two shared objects
 * and resend both through Identify. An action lock serializes the property updates and the
 * identification they trigger, and a second lock guards identification itself. SaveEvents hands a
 * newly opened file stream to Uninitialize, and Dispose clears the shared properties and disposes
 * the service.
 */
using AmplitudeSharp;
using Library.Analytics.Amplitude;
using Library.Analytics.Amplitude.Providers;
using Library.Analytics.Providers;
using Library.Infrastructure;
using Library.Infrastructure.Extensions;
using Library.Infrastructure.Identity;
using Library.Infrastructure.IO;
using Library.Infrastructure.OperationSystem;
using Nito.AsyncEx;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace Library.Analytics.Impl.Amplitude
{
    public class AmplitudeTrackerOld : IDisposable, IAmplitudeTracker
    {
        private const string ApiKey = "<AMPLITUDE_API_KEY>";
        private const string AmplitudeOfflineStorageFileName = "amplitudeStorageOld.json";

        /// <summary>
        /// Held by the property updaters for their whole body, but by the tracking methods only
        /// while the user is not yet identified, so changes to _user and _device do not interleave.
        /// </summary>
        private readonly AsyncLock _asyncActionLock = new AsyncLock();
        /// <summary>
        /// Lets the body of IdentifyUserAsync run to completion at most once, even when it is
        /// reached by concurrent callers.
        /// </summary>
        private readonly AsyncLock _asyncIdentifyLock = new AsyncLock();
        private readonly IIdentityProvider _identityProvider;
        private readonly IApplicationVersionProvider _applicationVersionProvider;
        private readonly IOsInfoProvider _osInfoProvider;
        private readonly ILanguageProvider _languageProvider;
        private readonly IUtmParametersProvider _utmParametersProvider;
        private readonly AmplitudeService _amplitudeService;
        private readonly string _amplitudeOfflineStorageFilePath;

        /// <summary>
        /// Read without a lock as a fast path, so it is set only after Identify has been called
        /// with complete properties.
        /// </summary>
        private bool _isIdentified;
        private UserProperties _user;
        private DeviceProperties _device;

        public AmplitudeTrackerOld(IIdentityProvider identityProvider,
            IApplicationVersionProvider applicationVersionProvider,
            IOsInfoProvider osInfoProvider,
            IDirectoryProvider directoryProvider,
            ILanguageProvider languageProvider,
            IUtmParametersProvider utmParametersProvider)
        {
            _identityProvider = identityProvider;
            _applicationVersionProvider = applicationVersionProvider;
            _osInfoProvider = osInfoProvider;
            _languageProvider = languageProvider;
            _utmParametersProvider = utmParametersProvider;

            _amplitudeOfflineStorageFilePath = Path.Combine(directoryProvider.GetLocalAppDataFolder(), AmplitudeOfflineStorageFileName);

            // The stream is opened before the file is removed below; if opening fails,
            // GetPersistenceStream gives null and the service is initialized with that null
            // stream.
            _amplitudeService = AmplitudeService.Initialize(ApiKey, persistenceStream: GetPersistenceStream());

            //Remove messed up storage file
            _amplitudeOfflineStorageFilePath.RemoveFileSafe();
        }

        private async Task IdentifyUserAsync()
        {
            // Unlocked fast path; the check is repeated under the lock because another caller may
            // finish identifying while this one waits.
            if (_isIdentified)
            {
                return;
            }

            using (await _asyncIdentifyLock.LockAsync().ConfigureAwait(false))
            {
                if (_isIdentified)
                {
                    return;
                }

                // The hardware id becomes the UserId, so events are grouped per machine rather
                // than per account.
                string deviceId = await _identityProvider.GetHardwareIdAsync().ConfigureAwait(false);

                _user = new UserProperties()
                {
                    UserId = deviceId,
                    AppVersion = _applicationVersionProvider.GetVersion()
                };

                _device = new DeviceProperties
                {
                    OSName = _osInfoProvider.GetName(),
                    Platform = _osInfoProvider.GetProcessorName()
                };

                TryResult<UtmParameters> utmParams = _utmParametersProvider.GetUtmParameters();
                // A faulted result, such as a missing registry value or no decodable file-name
                // segment, only leaves the UTM keys out, and identification still goes ahead.
                if (!utmParams.IsFaulted)
                {
                    _user.ExtraProperties["UtmSource"] = utmParams.Value.UtmSource;
                    _user.ExtraProperties["UtmMedium"] = utmParams.Value.UtmMedium;
                    _user.ExtraProperties["UtmCampaign"] = utmParams.Value.UtmCampaign;
                    _user.ExtraProperties["UtmContent"] = utmParams.Value.UtmContent;
                    _user.ExtraProperties["UtmTerm"] = utmParams.Value.UtmTerm;
                    _user.ExtraProperties["UtmDecodedString"] = utmParams.Value.DecodedString;
                }

                _amplitudeService.Identify(_user, _device);
                // Set last, so an exception from any provider above leaves it false and the next
                // call tries again.
                _isIdentified = true;
            }
        }

        /// <summary>
        /// Completes at once without using the account id.
        /// </summary>
        public Task UpdateAccountIdAsync(string accountId)
        {
            return Task.FromResult(true);
        }

        /// <summary>
        /// Completes at once without using the given parameters.
        /// </summary>
        public Task UpdateUtmAsync(UtmParameters utmParameters)
        {
            return Task.FromResult(true);
        }

        public async Task AddOrUpdateUserFieldAsync(string key, object property)
        {
            using (await _asyncActionLock.LockAsync().ConfigureAwait(false))
            {
                if (IsNotIdentified())
                {
                    await IdentifyUserAsync().ConfigureAwait(false);
                }

                // A repeated key overwrites the earlier value, and the whole property set is sent
                // again rather than just this field.
                _user.ExtraProperties[key] = property;
                _amplitudeService.Identify(_user, _device);
            }
        }

        public void TrackEvent(AmplitudeConstants eventName)
        {
            TrackEvent(eventName, null);
        }

        public void TrackEvent(AmplitudeConstants eventName, object properties)
        {
            // Returns without waiting for identification or for the track call to finish.
            TrackEventInternalAsync(eventName, properties).FireAndForgetSafeAsync();
        }

        private async Task TrackEventInternalAsync(AmplitudeConstants eventName, object properties)
        {
            // Once identified, tracking skips the lock entirely, so events are not blocked by
            // property updates running at the same time.
            if (IsNotIdentified())
            {
                using (await _asyncActionLock.LockAsync().ConfigureAwait(false))
                {
                    if (IsNotIdentified())
                    {
                        await IdentifyUserAsync().ConfigureAwait(false);
                    }
                }
            }

            // The event name is the enum member's name, as given by ToString.
            _amplitudeService.Track(eventName.ToString(), properties);
        }
        public async Task TrackEventAsync(AmplitudeConstants eventName, object properties = null)
        {
            if (IsNotIdentified())
            {
                using (await _asyncActionLock.LockAsync().ConfigureAwait(false))
                {
                    if (IsNotIdentified())
                    {
                        await IdentifyUserAsync().ConfigureAwait(false);
                    }
                }
            }

            await _amplitudeService.TrackAsync(eventName.ToString(), properties).ConfigureAwait(false);
        }

        public void SaveEvents()
        {
            // Uninitialize gets a newly opened stream on the same path, or null if the file cannot
            // be opened.
            _amplitudeService.Uninitialize(persistenceStream: GetPersistenceStream());
        }

        /// <summary>
        /// On the first call identification runs first, then the language is set.
        /// </summary>
        public async Task UpdateLanguageAsync()
        {
            using (await _asyncActionLock.LockAsync().ConfigureAwait(false))
            {
                if (IsNotIdentified())
                {
                    await IdentifyUserAsync().ConfigureAwait(false);
                }

                // The language is stored on the shared device properties, so every later Identify
                // call resends it too.
                _device.Language = _languageProvider.GetLanguage();
                _amplitudeService.Identify(_user, _device);
            }
        }

        private FileStream GetPersistenceStream()
        {
            try
            {
                // OpenOrCreate creates the file when it is missing; any failure to open it, such
                // as the file being locked, is turned into null.
                return File.Open(_amplitudeOfflineStorageFilePath, FileMode.OpenOrCreate, FileAccess.ReadWrite);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// True until identification has completed and again after Dispose.
        /// </summary>
        private bool IsNotIdentified()
        {
            // Dispose nulls _user and _device but leaves _isIdentified true, so the null checks
            // are what make this true after disposal.
            return !_isIdentified || _user == null || _device == null;
        }

        private static IReadOnlyDictionary<string, object> ToDictionary<T>(T obj)
        {
            Dictionary<string, object> result = obj?.GetType()
                                                    .GetRuntimeProperties()
                                                    .ToDictionary(s => s.Name, s => s.GetValue(obj, null));

            return result != null && result.Any() ? result : null;
        }

        public void Dispose()
        {
            // The flag is left as it is, so later calls see the user as unidentified only through
            // these nulls.
            _user = null;
            _device = null;
            _amplitudeService.Dispose();
        }
    }
}
