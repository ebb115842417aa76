using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using Library.Analytics.Amplitude;
using Library.Analytics.Amplitude.Providers;
using Library.Analytics.Google;
using Library.Analytics.Impl.Logger;
using Library.Analytics.Logger;
using Library.Common;
using Library.Infrastructure.IO;
using Library.OS.Registry;
using Microsoft.Win32;
using Xunit;

namespace Library.Tests.Analytics
{
    public class AnalyticsTests : IClassFixture<ProgramFixture>
    {
        private readonly ProgramFixture _program;

        public AnalyticsTests(ProgramFixture program)
        {
            _program = program;
        }

        private void SetRegistryValue(string name, string value) =>
            _program.Locate<IRegistryProvider>().TrySetValue(RegistryTokens.RegistrySettingsKey, name, value, RegistryValueKind.String);

        [Fact]
        public async Task EventsAreKeptOfflineAndReadBackAfterARestart()
        {
            var storage = Path.Combine(_program.Locate<IDirectoryProvider>().GetLocalAppDataFolder(), "amplitudeStorageOld.json");
            var tracker = _program.Locate<IAmplitudeTracker>();
            await tracker.TrackEventAsync(AmplitudeConstants.InstallUpdate);
            tracker.SaveEvents();
            Assert.Contains("InstallUpdate", File.ReadAllText(storage));

            using (var restarted = _program.CreateContainer())
            {
                var again = restarted.Locate<IAmplitudeTracker>();
                Assert.False(File.Exists(storage));
                await again.TrackEventAsync(AmplitudeConstants.ShowUpdateDialog);
                again.SaveEvents();
            }

            var saved = File.ReadAllText(storage);
            Assert.True(saved.IndexOf("InstallUpdate", StringComparison.Ordinal) < saved.IndexOf("ShowUpdateDialog", StringComparison.Ordinal));
        }

        [Fact]
        public void UtmFieldsAreDecodedFromTheInstallerName()
        {
            var fields = Convert.ToBase64String(Encoding.UTF8.GetBytes(HttpUtility.UrlEncode("partner~cpc~winter sale~banner~models"))).TrimEnd('=');
            SetRegistryValue("InstallerFullPath", $@"C:\Downloads\Setup_v2_{fields}.exe");
            var utm = _program.Locate<IUtmParametersProvider>().GetUtmParameters().Value;
            Assert.Equal(("partner", "cpc", "winter sale", "banner", "models"), (utm.UtmSource, utm.UtmMedium, utm.UtmCampaign, utm.UtmContent, utm.UtmTerm));

            SetRegistryValue("InstallerFullPath", @"C:\Downloads\Setup.exe");
            Assert.True(_program.Locate<IUtmParametersProvider>().GetUtmParameters().IsFaulted);
        }

        [Fact]
        public async Task GoogleHitsKeepTheBeaconOrderAndFollowTheSetting()
        {
            var hits = _program.Server.Hits.Count;
            Assert.False((await _program.Locate<IGoogleTracker>().SendEventAsync(GoogleConstants.Application.InstallUpdate, "label")).IsFaulted);
            var hit = _program.Server.Hits.Skip(hits).Single();
            Assert.Equal(new[] { "v", "tid", "cid", "t", "an", "av", "ea", "ec", "el" }, hit.TrimEnd('&').Split('&').Select(pair => pair.Split('=')[0]));
            Assert.Contains("ea=InstallUpdate", hit);

            SetRegistryValue("IsAnalyticsEnabled", "False");
            using (var restarted = _program.CreateContainer())
            {
                await restarted.Locate<IGoogleTracker>().SendEventAsync(GoogleConstants.Application.InstallUpdate);
            }

            SetRegistryValue("IsAnalyticsEnabled", "True");
            Assert.Equal(hits + 1, _program.Server.Hits.Count);
        }

        [Fact]
        public async Task LogMovesToTheNextFileAtTheSizeLimitAndTracksExceptions()
        {
            var folder = (string)typeof(Logger).GetField("LogDirectory", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            Directory.CreateDirectory(folder);
            var first = Path.Combine(folder, string.Format(ConfigurationTokens.LogFileName, "001"));
            var second = Path.Combine(folder, string.Format(ConfigurationTokens.LogFileName, "002"));
            File.WriteAllText(first, new string('x', ConfigurationTokens.LogFileMaxSizeMb * 1024 * 1024));
            File.Delete(second);

            var logger = _program.Locate<ILogger>();
            await logger.LogAsync("after the limit");
            Assert.Contains("after the limit", File.ReadAllText(second));

            var hits = _program.Server.Hits.Count;
            logger.LogWithTrack(new InvalidOperationException("broken"), ExceptionType.Fatal);
            for (var wait = 0; wait < 50 && !File.ReadAllText(second).Contains("broken"); wait++) await Task.Delay(100);
            Assert.Contains("Fatal fatal", File.ReadAllText(second));
            Assert.Contains("ea=fatal&ec=exception", _program.Server.Hits.Skip(hits).Single());
        }
    }
}
