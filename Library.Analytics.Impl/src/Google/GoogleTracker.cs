/*
 * Sends events as Google Analytics Measurement Protocol hits. Each hit starts with the required
 * fields v, tid, cid and t, with cid taken from the hardware id. The application name and version,
 * category, action, label and value are added when they are not blank. RequestUrlAsync sorts the
 * keys with BeaconComparer, form-encodes them into a body and POSTs it over one shared HttpClient.
 * Failures are returned as a failed TryResult instead of being thrown. The registry analytics flag
 * is checked by SendEvent and the enum overload of SendEventAsync but not by the string overload.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Library.Analytics.Google;
using Library.Analytics.Providers;
using Library.Infrastructure;
using Library.Infrastructure.Extensions;
using Library.Infrastructure.Identity;
using Library.Logic.RegistrySettingsProvider;

namespace Library.Analytics.Impl.Google
{
    public class GoogleTracker : IGoogleTracker, IDisposable
    {
        private const string GoogleEndpointUrl = "http://www.google-analytics.com/collect";
        private const string Tid = "YOUR_GA_TRACKING_ID";

        private readonly IIdentityProvider _identityProvider;
        private readonly IApplicationNameProvider _appNameProvider;
        private readonly IApplicationVersionProvider _appVersionProvider;
        private readonly IRegistrySettingsProvider _registrySettingsProvider;
        private readonly HttpClient _httpClient;
        private readonly BeaconComparer _comparer;

        public GoogleTracker(IIdentityProvider identityProvider, IApplicationNameProvider appNameProvider, IApplicationVersionProvider appVersionProvider, IRegistrySettingsProvider registrySettingsProvider)
        {
            _identityProvider = identityProvider;
            _appNameProvider = appNameProvider;
            _appVersionProvider = appVersionProvider;
            _registrySettingsProvider = registrySettingsProvider;
            _comparer = new BeaconComparer();
            _httpClient = new HttpClient();
        }

        public void SendEvent(Enum analyticsType, string label = null, string value = null)
        {
            // The flag is tested here and again inside SendEventAsync. The Task.Run result is not
            // observed, so the caller never sees the outcome.
            if (!_registrySettingsProvider.IsAnalyticsEnabled)
            {
                return;
            }

            Task.Run(() => SendEventAsync(analyticsType, label, value));
        }

        public async Task<TryResult> SendEventAsync(Enum analyticsType, string label = null, string value = null)
        {
            if (_registrySettingsProvider.IsAnalyticsEnabled)
            {
                // The category is the enum's type name and the action is the member name, so a
                // member Bar of enum Foo sends ec=Foo and ea=Bar. The inner TryResult is
                // discarded, so this overload returns Success whatever happens.
                await SendEventAsync(analyticsType.GetType().Name, analyticsType.ToString(), label, value).ConfigureAwait(false);
            }

            return TryResult.Success;
        }

        public async Task<TryResult> SendEventAsync(string category, string action, string label = null, string value = null)
        {
            var parameters = await GetRequiredParametersAsync().ConfigureAwait(false);

            // Optional
            TryAddParameter(parameters, "an", _appNameProvider.GetName()); // application name
            // Blank values are skipped rather than sent as empty parameters.
            TryAddParameter(parameters, "av", _appVersionProvider.GetVersion()); // application version

            // Event Category and Action Required
            TryAddParameter(parameters, "ec", category);
            TryAddParameter(parameters, "ea", action);

            // Optional
            TryAddParameter(parameters, "el", label);

            // Optional
            TryAddParameter(parameters, "ev", value);

            return await RequestUrlAsync(GoogleEndpointUrl, parameters).ConfigureAwait(false);
        }

        /// <summary>
        /// Dictionary.Add throws on a duplicate key. The keys passed in this class never repeat the
        /// required ones.
        /// </summary>
        private static void TryAddParameter(IDictionary<string, string> dict, string key, string value)
        {
            if (!value.IsNullOrWhiteSpace())
            {
                dict.Add(key, value);
            }
        }

        private async Task<Dictionary<string, string>> GetRequiredParametersAsync()
        {
            var clientId = await _identityProvider.GetHardwareIdAsync().ConfigureAwait(false);
            // A new dictionary is built per hit, so optional keys from one event never leak into
            // the next.
            return new Dictionary<string, string>
            {
                { "v", "1" }, // version number // Required
                { "tid", Tid }, // Tracking ID
                { "cid", clientId }, // anonymous client id // Required
                { "t", "event" } // hit type, default is pageview // Required
            };
        }

        [SuppressMessage("Microsoft.Usage", "CA2234:PassSystemUriObjectsInsteadOfStrings", Justification = "<Pending>")]
        private async Task<TryResult> RequestUrlAsync(string url, IDictionary<string, string> parameters)
        {
            // With all fields present, the body reads
            // v=1&tid=…&cid=…&t=event&an=…&av=…&ea=…&ec=…&el=…&ev=…&. Each value is
            // percent-escaped with Uri.EscapeDataString, and the body keeps a trailing ampersand.
            var body = parameters.OrderBy(p => p.Key, _comparer)
                .Aggregate(new StringBuilder(), (builder, parameter) => builder.Append(parameter.Key + "=" + Uri.EscapeDataString(parameter.Value) + "&"))
                .ToString();

            HttpRequestMessage request;
            try
            {
                request = new HttpRequestMessage(HttpMethod.Post, url);
                var data = Encoding.UTF8.GetBytes(body);
                // The raw UTF-8 bytes are sent without a content type set on this content.
                request.Content = new ByteArrayContent(data);
            }
            catch (Exception exc)
            {
                return exc.ToFailedTryResult();
            }

            try
            {
                // The response is not inspected. Only thrown exceptions, such as connection
                // failures, produce a failed result.
                await _httpClient.SendAsync(request).ConfigureAwait(false);
            }
            catch (Exception exc)
            {
                return exc.ToFailedTryResult();
            }

            return TryResult.Success;
        }

        public void Dispose()
        {
            _httpClient?.Dispose();
        }
    }
}
