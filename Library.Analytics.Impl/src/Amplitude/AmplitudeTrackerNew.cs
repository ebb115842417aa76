/*
 * Reports user identity and events to Amplitude through an AmplitudeSharp AmplitudeService. It
 * keeps one UserProperties object and one DeviceProperties object, and every update mutates them
 * and sends them again through Identify. Identification is lazy: the first call that needs it
 * fills both objects from the version, OS, identity and UTM providers. Every public mutator runs
 * under an action lock. The service is initialized with a read-write stream on an offline storage
 * file, and the constructor then calls RemoveFileSafe on that same path. SaveEvents hands the
 * service a freshly opened stream for Uninitialize.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using AmplitudeSharp;
using Library.Analytics.Amplitude;
using Library.Analytics.Amplitude.Providers;
using Library.Analytics.Providers;
using Library.Infrastructure.Extensions;
using Library.Infrastructure.Identity;
using Library.Infrastructure.IO;
using Library.Infrastructure.OperationSystem;
using Nito.AsyncEx;

namespace Library.Analytics.Impl.Amplitude
{
    public class AmplitudeTrackerNew : IDisposable, IAmplitudeTracker
    {
        private const string ApiKey = "YOUR_AMPLITUDE_API_KEY";
        private const string AmplitudeOfflineStorageFileName = "amplitudeStorageNew.json";

        private readonly IIdentityProvider _identityProvider;
        private readonly IApplicationVersionProvider _applicationVersionProvider;
        private readonly IOsInfoProvider _osInfoProvider;
        private readonly ILanguageProvider _languageProvider;
        private readonly IUtmParametersProvider _utmParametersProvider;
        private readonly AmplitudeService _amplitudeService;
        private readonly string _amplitudeOfflineStorageFilePath;
        /// <summary>
        /// The action lock serializes the public mutators. The identify lock guards the one-time
        /// setup separately, because IdentifyUserAsync is called while the action lock is held and
        /// Nito's AsyncLock is not reentrant.
        /// </summary>
        private readonly AsyncLock _asyncActionLock = new AsyncLock();
        private readonly AsyncLock _asyncIdentifyLock = new AsyncLock();
        /// <summary>
        /// Set only at the end of IdentifyUserAsync, after Identify has run. If a provider throws
        /// first, this stays false and the next call retries the whole setup.
        /// </summary>
        private bool _isIdentified;
        private UserProperties _user;
        private DeviceProperties _device;

        public AmplitudeTrackerNew(
            IIdentityProvider identityProvider,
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
            _amplitudeService = AmplitudeService.Initialize(ApiKey, null, GetPersistenceStream());
            _amplitudeOfflineStorageFilePath.RemoveFileSafe();
        }

        /// <summary>
        /// Double-checked: the first test skips the lock once setup is done. The second test
        /// catches a caller that finished identification while this one was waiting for the lock.
        /// </summary>
        private async Task IdentifyUserAsync()
        {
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

                _user = new UserProperties { AppVersion = _applicationVersionProvider.GetVersion() };
                _device = new DeviceProperties { OSName = _osInfoProvider.GetName(), Platform = _osInfoProvider.GetProcessorName() };
                // The hardware id is stored as an extra user property, not as the Amplitude user
                // id; UpdateAccountIdAsync sets that separately.
                var hardwareId = await _identityProvider.GetHardwareIdAsync().ConfigureAwait(false);
                _user.ExtraProperties["HardwareId"] = hardwareId;

                var tryResult = _utmParametersProvider.GetUtmParameters();

                // A faulted UTM lookup only leaves out the six UTM properties; identification
                // still completes.
                if (!tryResult.IsFaulted)
                {
                    _user.ExtraProperties["UtmSource"] = tryResult.Value.UtmSource;
                    _user.ExtraProperties["UtmMedium"] = tryResult.Value.UtmMedium;
                    _user.ExtraProperties["UtmCampaign"] = tryResult.Value.UtmCampaign;
                    _user.ExtraProperties["UtmContent"] = tryResult.Value.UtmContent;
                    _user.ExtraProperties["UtmTerm"] = tryResult.Value.UtmTerm;
                    _user.ExtraProperties["UtmDecodedString"] = tryResult.Value.DecodedString;
                }

                _amplitudeService.Identify(_user, _device);
                _isIdentified = true;
            }
        }

        public async Task UpdateAccountIdAsync(string accountId)
        {
            using (await _asyncActionLock.LockAsync().ConfigureAwait(false))
            {
                if (IsNotIdentified())
                {
                    await IdentifyUserAsync().ConfigureAwait(false);
                }

                // The id is stored as given, including null or empty, and is resent with the
                // current device properties.
                _user.UserId = accountId;
                _amplitudeService.Identify(_user, _device);
            }
        }

        public async Task UpdateUtmAsync(UtmParameters utmParameters)
        {
            // Returns without touching state when the object is null or all five fields are empty.
            // A set with at least one filled field overwrites all five, so empty fields replace
            // earlier values.
            if (utmParameters == null ||
                utmParameters.UtmSource.IsNullOrEmpty() &&
                utmParameters.UtmMedium.IsNullOrEmpty() &&
                utmParameters.UtmCampaign.IsNullOrEmpty() &&
                utmParameters.UtmContent.IsNullOrEmpty() &&
                utmParameters.UtmTerm.IsNullOrEmpty())
            {
                return;
            }

            using (await _asyncActionLock.LockAsync().ConfigureAwait(false))
            {
                if (IsNotIdentified())
                {
                    await IdentifyUserAsync().ConfigureAwait(false);
                }

                _user.ExtraProperties["UtmSource"] = utmParameters.UtmSource;
                _user.ExtraProperties["UtmMedium"] = utmParameters.UtmMedium;
                _user.ExtraProperties["UtmCampaign"] = utmParameters.UtmCampaign;
                _user.ExtraProperties["UtmContent"] = utmParameters.UtmContent;
                _user.ExtraProperties["UtmTerm"] = utmParameters.UtmTerm;
                // The decoded string stored at identification came from the provider's parameters.
                // It is dropped rather than left beside values from another source.
                _user.ExtraProperties.Remove("UtmDecodedString");
                _amplitudeService.Identify(_user, _device);
            }
        }

        public async Task AddOrUpdateUserFieldAsync(string key, object property)
        {
            using (await _asyncActionLock.LockAsync().ConfigureAwait(false))
            {
                if (IsNotIdentified())
                {
                    await IdentifyUserAsync().ConfigureAwait(false);
                }

                // The key overwrites any existing extra property, including the UTM and HardwareId
                // entries set during identification.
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
            // The caller returns before identification and tracking finish. Failures surface only
            // through FireAndForgetSafeAsync, never to this caller.
            TrackEventInternalAsync(eventName, properties).FireAndForgetSafeAsync();
        }

        private async Task TrackEventInternalAsync(AmplitudeConstants eventName, object properties)
        {
            // Checking before taking the lock keeps tracked events from queuing behind mutators
            // once identified. Track itself runs outside the action lock.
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

            // The event name sent is the enum member's name as produced by ToString.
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
            // If the storage file cannot be opened, the stream passed here is null.
            _amplitudeService.Uninitialize(GetPersistenceStream());
        }

        public async Task UpdateLanguageAsync()
        {
            using (await _asyncActionLock.LockAsync().ConfigureAwait(false))
            {
                if (IsNotIdentified())
                {
                    await IdentifyUserAsync().ConfigureAwait(false);
                }

                _device.Language = _languageProvider.GetLanguage();
                _amplitudeService.Identify(_user, _device);
            }
        }

        /// <summary>
        /// Opens or creates the file for reading and writing. Any exception yields null instead of
        /// propagating, so construction and SaveEvents do not fail on file errors.
        /// </summary>
        private FileStream GetPersistenceStream()
        {
            try
            {
                return File.Open(_amplitudeOfflineStorageFilePath, FileMode.OpenOrCreate, FileAccess.ReadWrite);
            }
            catch
            {
                return null;
            }
        }

        private bool IsNotIdentified()
        {
            // Also reports not identified when the user or device object is null, for example
            // after Dispose has cleared them.
            return !_isIdentified || _user == null || _device == null;
        }

        /// <summary>
        /// Maps each runtime property name of the object to its value. It returns null, not an
        /// empty dictionary, for a null object or one without properties.
        /// </summary>
        private static IReadOnlyDictionary<string, object> ToDictionary<T>(T obj)
        {
            var result = obj?.GetType().GetRuntimeProperties().ToDictionary(s => s.Name, s => s.GetValue(obj, null));
            if (result == null || result.Count == 0)
            {
                return null;
            }

            return result;
        }

        public void Dispose()
        {
            // Clearing these makes IsNotIdentified true from now on.
            _user = null;
            _device = null;
            _amplitudeService.Dispose();
        }
    }
}
