/*
 * Counts downloads against a per-day cap taken from the active subscription, and keeps the count
 * and the limit day in one packed registry integer. The packed value is the count shifted left by
 * 9, with the limit day's zero-based day of year in the low 9 bits. Each public method takes the
 * same AsyncLock. The internal check reloads the packed value on first use, resets the count once
 * the limit day has passed, and reports whether the cap is reached. Subscriptions without a free
 * tariff term, and users in marathon groups, are not limited.
 */
using Nito.AsyncEx;
using System;
using System.Linq;
using System.Threading.Tasks;
using Library.Infrastructure;
using Library.Common;
using Library.Logic.Subscriptions;
using Library.Logic.RegistrySettingsProvider;
using Library.Logic.Users;

namespace Library.Logic.LimitHelpers
{
    /// <inheritdoc cref="IDownloadTotalLimitHelper"/>
    public class DownloadTotalLimitHelper : IDownloadTotalLimitHelper
    {
        private readonly IUserProvider _userProvider;
        private readonly ISubscriptionProvider _subscriptionProvider;
        private readonly IRegistrySettingsProvider _registrySettingsProvider;
        /// <summary>
        /// Nito's AsyncLock cannot be re-entered, so the private check runs inside the public
        /// methods' lock and never takes the lock itself.
        /// </summary>
        private readonly AsyncLock _asyncLock = new AsyncLock();

        /// <summary>
        /// This is null until the first check. It is the moment after which the count resets.
        /// </summary>
        private DateTime? _limitTo;
        private int _currentCount;

        /// <summary>
        /// Gets current limit value
        /// </summary>
        public int CountInLimit { get; private set; }


        /// <summary>
        /// Initializes a new instance of the <see cref="DownloadTotalLimitHelper"/> class
        /// </summary>
        /// <param name="userProvider">Exemplar of the <see cref="IUserProvider"/> implementation</param>
        /// <param name="subscriptionProvider">Exemplar of the <see cref="ISubscriptionProvider"/> implementation</param>
        /// <param name="registrySettingsProvider">Exemplar of the <see cref="IRegistrySettingsProvider"/> implementation</param>
        public DownloadTotalLimitHelper(
            IUserProvider userProvider,
            ISubscriptionProvider subscriptionProvider,
            IRegistrySettingsProvider registrySettingsProvider)
        {
            _userProvider = userProvider;
            _subscriptionProvider = subscriptionProvider;
            _registrySettingsProvider = registrySettingsProvider;
        }


        /// <inheritdoc />
        public async Task<int> GetCurrentCountAsync()
        {
            using (await _asyncLock.LockAsync().ConfigureAwait(false))
            {
                return _currentCount;
            }
        }

        /// <inheritdoc />
        public async Task WriteOneUseAsync()
        {
            using (await _asyncLock.LockAsync().ConfigureAwait(false))
            {
                // NotLimited uses are not counted and LimitReached throws. Every other state
                // increments the count and persists it.
                switch (await IsLimitExpiredInternalAsync().ConfigureAwait(false))
                {
                    case LimitState.NotLimited:
                        break;
                    case LimitState.LimitReached:
                        throw new InvalidOperationException("DownloadTotalLimitHelper is expired");
                    default:
                        _currentCount++;
                        // Example: count 3 with limit day Feb 1 (DayOfYear 32) packs as (3 << 9) |
                        // 31 = 1536 + 31 = 1567.
                        _registrySettingsProvider.CurrentDownloading = (_currentCount << 9) | (_limitTo?.DayOfYear - 1 ?? 0);
                        break;
                }
            }
        }

        /// <inheritdoc />
        public async Task RestoreOneUseAsync()
        {
            using (await _asyncLock.LockAsync().ConfigureAwait(false))
            {
                // The count is floored at zero. Only the in-memory count changes here.
                if (_currentCount > 0)
                {
                    _currentCount--;
                }
            }
        }

        /// <inheritdoc />
        public async Task<LimitState> IsLimitExpiredAsync()
        {
            using (await _asyncLock.LockAsync().ConfigureAwait(false))
            {
                LimitState state = await IsLimitExpiredInternalAsync().ConfigureAwait(false);

                switch (state)
                {
                    // Reports HalfLimit once at least half of the cap is used, but
                    // only when at least one use was made.
                    case LimitState.Available when _currentCount > 0 && _currentCount >= CountInLimit / 2:
                        // Example: with CountInLimit 10, a count of 5 to 9 gives HalfLimit and 10
                        // gives LimitReached.
                        return LimitState.HalfLimit;
                    case LimitState.Available:
                        return LimitState.Available;
                    default:
                        return state;
                }
            }
        }

        private async Task<LimitState> IsLimitExpiredInternalAsync()
        {
            // Check if the user has an active subscription
            TryResult<Domain.Models.Subscription> activeSubscription = await _subscriptionProvider.GetActiveSubscriptionAsync().ConfigureAwait(false);

            // A failed subscription lookup reports Error before any count is touched.
            if (activeSubscription.IsFaulted)
            {
                return LimitState.Error;
            }


            // If no tariff term has a zero price, downloads are not counted.
            if (!activeSubscription.Value.Tariff.TariffTerms.Any(t => t.Price == decimal.Zero)) // no free tariff terms
            {
                return LimitState.NotLimited;
            }


            // A failed user lookup does not stop the check; it falls through to the capped path.
            TryResult<Users.Models.UserInfo> userInfo = await _userProvider.GetUserInfoAsync().ConfigureAwait(false);

            // If the user belongs to marathon groups
            if ((!userInfo.IsFaulted) && userInfo.Value.HasMarathonGroups == true)
            {
                return LimitState.NotLimited;
            }


            int countInLimit = GetCountInLimit(activeSubscription.Value);

            // Once state is loaded, only the cap is refreshed when the subscription changes it.
            // The day and count are kept.
            if (_limitTo != null)
            {
                if (CountInLimit != countInLimit)
                {
                    RefreshLimit(_limitTo.Value, countInLimit, _currentCount);
                }
            }
            else
            {
                // On first use the packed value is split back into a day index (low 9 bits) and a
                // count (the higher bits).
                int iniLimit = _registrySettingsProvider.CurrentDownloading;

                DateTime tmpTime = DateTime.Now.Date.AddDays(1);
                DateTime firstAllowedLimitDay = (new DateTime(DateTime.Now.Year, 1, 1)).AddDays(iniLimit & 0x1FF);

                // Example at 10:00 on Mar 5: a stored day of Mar 6 equals tomorrow, so it is kept
                // with its count. A stored day after tomorrow becomes today's midnight instead, so
                // the check below resets it at once.
                DateTime limitTo = tmpTime < firstAllowedLimitDay ? DateTime.Now.Date : firstAllowedLimitDay;
                RefreshLimit(limitTo, countInLimit, iniLimit >> 9);
            }

            // After the limit moment passes, the count restarts at 0 with tomorrow's midnight as
            // the new limit, and the new state is persisted.
            if (DateTime.Now > _limitTo)
            {
                DateTime tomorrow = DateTime.Now.Date.AddDays(1);

                RefreshLimit(tomorrow, countInLimit, 0);
                _registrySettingsProvider.CurrentDownloading = (_currentCount << 9) | ((_limitTo?.DayOfYear - 1) ?? 0);
            }


            return _currentCount >= CountInLimit
                ? LimitState.LimitReached
                : LimitState.Available;
        }

        /// <summary>
        /// Initial tariffs use a configured daily limit. Other subscriptions use DailyDrops, else
        /// TotalDrops, else 0, doubled and floored at the configured minimum. Example: DailyDrops 5
        /// gives 10.
        /// </summary>
        private static int GetCountInLimit(Domain.Models.Subscription activeSubscription)
        {
            int countInLimit;

            if (activeSubscription.Tariff.IsInitial)
            {
                countInLimit = ConfigurationTokens.DailyDownloadingLimitOnInitialSubscription;
            }
            else
            {
                countInLimit =
                    (activeSubscription.DailyDrops ?? activeSubscription.TotalDrops ?? 0) * 2;
            }

            return Math.Max(countInLimit, ConfigurationTokens.MinDailyDownloadingLimit);
        }

        /// <summary>
        /// This only sets the in-memory fields; callers persist separately where needed.
        /// </summary>
        private void RefreshLimit(DateTime limitTo, int countInLimit, int currentCount)
        {
            _limitTo = limitTo;
            this.CountInLimit = countInLimit;
            this._currentCount = currentCount;
        }
    }
}
