/*
 * Counts uses in a sliding one-minute window. Each recorded use is a timestamp in a queue, oldest
 * first, and timestamps older than the window are dropped before counting. All public methods take
 * the same async lock, so only one caller at a time reads or changes the queue. A caller checks
 * IsLimitExpiredAsync, then records a use with WriteOneUseAsync, and can give one back with
 * RestoreOneUseAsync.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Library.Common;
using Nito.AsyncEx;

namespace Library.Logic.LimitHelpers
{
    /// <summary>
    /// Лимит по количеству запросов в промежуток времени
    /// </summary>
    public class DownloadTimeLimitHelper : IDownloadTimeLimitHelper, ILimitHelper
    {
        public int CountInLimit { get; }
        private readonly Nito.AsyncEx.AsyncLock _asyncLock = new Nito.AsyncEx.AsyncLock();

        /// <summary>
        /// Timestamps are enqueued in call order under the lock, so Peek gives the oldest one still
        /// kept.
        /// </summary>
        private readonly Queue<DateTime> _getTimes = new Queue<DateTime>();
        private readonly TimeSpan _timeInterval;

        public DownloadTimeLimitHelper()
        {
            _timeInterval = TimeSpan.FromMinutes(1);
            CountInLimit = ConfigurationTokens.DownloadingLimitInMinute;
        }

        public async Task<int> GetCurrentCountAsync()
        {
            using (await _asyncLock.LockAsync().ConfigureAwait(false))
            {
                var now = DateTime.Now;

                // Stale entries are dropped before counting: with a limit of 3 and uses at 0s, 10s
                // and 20s, a call at 65s removes the 0s entry and returns 2.
                while (_getTimes.Any() && _getTimes.Peek() < now - _timeInterval)
                {
                    _getTimes.Dequeue();
                }

                return _getTimes.Count;
            }
        }

        public async Task WriteOneUseAsync()
        {
            using (await _asyncLock.LockAsync().ConfigureAwait(false))
            {
                var now = DateTime.Now;

                // Callers must get Available first, because reaching the limit here throws rather
                // than waits.
                if (IsLimitExpiredInternal(now))
                    throw new InvalidOperationException("DownloadTimeLimitHelper is expired");

                while (_getTimes.Any() && _getTimes.Peek() < now - _timeInterval)
                {
                    _getTimes.Dequeue();
                }

                if (_getTimes.Count >= CountInLimit)
                    throw new InvalidOperationException($"Invalid {nameof(_getTimes)} queue in {nameof(DownloadTimeLimitHelper)}");

                _getTimes.Enqueue(now);
            }
        }

        public async Task RestoreOneUseAsync()
        {
            using (await _asyncLock.LockAsync().ConfigureAwait(false))
            {
                if (_getTimes.Any())
                {
                    _getTimes.Dequeue();
                }
            }
        }

        public async Task<LimitState> IsLimitExpiredAsync()
        {
            using (await _asyncLock.LockAsync().ConfigureAwait(false))
            {
                return IsLimitExpiredInternal(DateTime.Now) ? LimitState.LimitReached : LimitState.Available;
            }
        }

        private bool IsLimitExpiredInternal(DateTime now)
        {
            // The limit counts as reached only while the oldest kept use is inside the window. If
            // that use is stale, the next purge frees a slot, so Available is returned.
            return _getTimes.Count >= CountInLimit && _getTimes.Any() && _getTimes.Peek() >= now - _timeInterval;
        }
    }
}
