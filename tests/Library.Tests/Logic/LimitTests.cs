using System;
using System.Threading.Tasks;
using Library.Common;
using Library.Logic.LimitHelpers;
using Library.Logic.RegistrySettingsProvider;
using Library.OS.Registry;
using Xunit;

namespace Library.Tests.Logic
{
    public class LimitTests : IClassFixture<ProgramFixture>
    {
        private readonly ProgramFixture _program;

        public LimitTests(ProgramFixture program)
        {
            _program = program;
        }

        [Fact]
        public async Task DownloadLimitsOfTheUnpaidSubscription()
        {
            var registry = _program.Locate<IRegistryProvider>();
            var minute = _program.Container.Locate<DownloadTimeLimitHelper>();
            for (var use = 0; use < ConfigurationTokens.DownloadingLimitInMinute; use++) await minute.WriteOneUseAsync();
            Assert.Equal(LimitState.LimitReached, await minute.IsLimitExpiredAsync());
            await Assert.ThrowsAsync<InvalidOperationException>(() => minute.WriteOneUseAsync());

            // the count of an earlier run, stored until tomorrow, is read
            _program.Settings.CurrentDownloading = (3 << 9) | (DateTime.Now.Date.AddDays(1).DayOfYear - 1);
            var day = _program.Container.Locate<DownloadTotalLimitHelper>();
            Assert.Equal(LimitState.Available, await day.IsLimitExpiredAsync());
            Assert.Equal(3, await day.GetCurrentCountAsync());
            Assert.Equal(ConfigurationTokens.DailyDownloadingLimitOnInitialSubscription, day.CountInLimit);
            for (var use = 3; use < day.CountInLimit / 2; use++) await day.WriteOneUseAsync();
            Assert.Equal(LimitState.HalfLimit, await day.IsLimitExpiredAsync());
            for (var use = day.CountInLimit / 2; use < day.CountInLimit; use++) await day.WriteOneUseAsync();
            Assert.Equal(LimitState.LimitReached, await day.IsLimitExpiredAsync());

            var stored = new RegistrySettingsProvider(registry).CurrentDownloading;
            Assert.Equal(day.CountInLimit, stored >> 9);
            Assert.Equal(LimitState.LimitReached, await _program.Container.Locate<DownloadTotalLimitHelper>().IsLimitExpiredAsync());

            // the next day the count starts again
            _program.Settings.CurrentDownloading = (day.CountInLimit << 9) | (DateTime.Now.DayOfYear - 1);
            Assert.Equal(LimitState.Available, await _program.Container.Locate<DownloadTotalLimitHelper>().IsLimitExpiredAsync());

            // a setting set before any read is stored, also when it equals the default
            new RegistrySettingsProvider(registry).IsAppRestarted = true;
            new RegistrySettingsProvider(registry).IsAppRestarted = false;
            Assert.False(new RegistrySettingsProvider(registry).IsAppRestarted);
        }
    }
}
