/*
 * Base for an in-memory cache that runs every load and update one at a time behind a single async
 * lock, and holds reads back behind a manual reset event. Readers call the
 * WaitReadyAndGetValueAsync overloads, which wait until the event is set, then run their lookup
 * and turn any exception into a logged failed result. A full load through InitializeCacheAsync
 * resets the event and sets it again as soon as the load ends. An update through
 * ExecuteWithUpdateLockAsync resets the event and sets it only after a short delay, which a
 * following update or load cancels. Subclasses supply the full load and the incremental update.
 */
using Library.Analytics.Logger;
using Library.Infrastructure;
using Library.Infrastructure.Extensions;
using Nito.AsyncEx;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Library.Data.Providers
{
    public abstract class BaseProvider<TValueDto> : IBaseProvider<TValueDto>
    {
        /// <summary>
        /// How long readers stay blocked after an update finishes; when updates follow each other
        /// inside this window, readers stay blocked until this delay has passed after the last one.
        /// </summary>
        private const int ValuesReadySetDelayInMilliseconds = 100;

        private readonly ILogger _logger;
        /// <summary>
        /// Makes loads and updates run one at a time; reads never take this lock.
        /// </summary>
        private readonly AsyncLock _updateAsyncLock;
        /// <summary>
        /// Starts unset, so readers wait until the first load or update completes.
        /// </summary>
        private readonly AsyncManualResetEvent _valuesReady;

        /// <summary>
        /// Token for the pending delayed ready signal; each update replaces it so that a newer
        /// update or load can cancel the older signal.
        /// </summary>
        private CancellationTokenSource _valuesReadySetTokenSource;

        /// <summary>
        /// Raised on every set and every reset, even when the state does not change.
        /// </summary>
        public event EventHandler ReadyChanged;

        public bool IsReady => _valuesReady.IsSet;

        protected BaseProvider(ILogger logger)
        {
            _logger = logger;

            _updateAsyncLock = new AsyncLock();
            _valuesReady = new AsyncManualResetEvent();
        }

        public Task WaitReadyAsync() => _valuesReady.WaitAsync();

        public async Task<TryResult> InitializeCacheAsync()
        {
            using (await _updateAsyncLock.LockAsync())
            {
                // A pending delayed ready signal of an earlier update must not release readers
                // during the load.
                _valuesReadySetTokenSource?.Cancel();
                SetValuesReady(false);
                try
                {
                    return await InitializeCacheInternalAsync().ConfigureAwait(false);
                }
                catch (Exception e)
                {
                    LogWithTrack(e);
                    return e.ToFailedTryResult();
                }
                finally
                {
                    // Set at once, whether the load succeeded or failed, so readers are released
                    // when the load ends.
                    SetValuesReady(true);
                }
            }
        }

        private void SetValuesReady(bool value)
        {
            if (value)
            {
                _valuesReady.Set();
            }
            else
            {
                _valuesReady.Reset();
            }
            ReadyChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Waits for the ready event without taking the update lock, then runs the lookup;
        /// exceptions from either step are logged and returned as a failed result instead of being
        /// thrown.
        /// </summary>
        protected async Task<TryResult> WaitReadyAndGetValueAsync(Func<Task<TryResult>> action)
        {
            try
            {
                await _valuesReady.WaitAsync().ConfigureAwait(false);
                return await action().ConfigureAwait(false);
            }
            catch (Exception e)
            {
                LogWithTrack(e);
                return e.ToFailedTryResult();
            }
        }

        /// <summary>
        /// Wraps a plain value through ToTryResult so that synchronous lookups share the async
        /// path.
        /// </summary>
        protected Task<TryResult<TResult>> WaitReadyAndGetValueAsync<TResult>(Func<TResult> action) =>
            WaitReadyAndGetValueAsync(() => Task.FromResult(action().ToTryResult()));

        /// <summary>
        /// For synchronous lookups that already produce a TryResult, such as a not-found failure.
        /// </summary>
        protected Task<TryResult<TResult>> WaitReadyAndGetValueAsync<TResult>(Func<TryResult<TResult>> action) =>
            WaitReadyAndGetValueAsync(() => Task.FromResult(action()));

        protected async Task<TryResult<TResult>> WaitReadyAndGetValueAsync<TResult>(Func<Task<TryResult<TResult>>> action)
        {
            try
            {
                await _valuesReady.WaitAsync().ConfigureAwait(false);
                return await action().ConfigureAwait(false);
            }
            catch (Exception e)
            {
                LogWithTrack(e);
                return e.ToFailedTryResult();
            }
        }

        /// <summary>
        /// Runs the subclass update under the lock; the result is success unless the update throws.
        /// </summary>
        public Task<TryResult> UpdateCacheAsync(IEnumerable<TValueDto> values) =>
            ExecuteWithUpdateLockAsync(() => UpdateCacheInternalAsync(values));

        protected Task<TryResult> ExecuteWithUpdateLockAsync(Func<Task> updateAction) =>
            ExecuteWithUpdateLockAsync(async () =>
            {
                await updateAction().ConfigureAwait(false);
                return TryResult.Success;
            });

        protected async Task<TryResult> ExecuteWithUpdateLockAsync(Func<Task<TryResult>> updateAction)
        {
            using (await _updateAsyncLock.LockAsync())
            {
                // Cancelling the previous token stops its ready signal if it has not fired yet, so
                // an earlier update cannot mark the values ready while this one runs.
                _valuesReadySetTokenSource?.Cancel();
                _valuesReadySetTokenSource = new CancellationTokenSource();
                SetValuesReady(false);
                try
                {
                    return await updateAction().ConfigureAwait(false);
                }
                catch (Exception e)
                {
                    LogWithTrack(e);
                    return e.ToFailedTryResult();
                }
                finally
                {
                    // The signal is scheduled rather than awaited, so the lock is released at once
                    // while readers wait about 100 ms more. Example: an update ends at t=0 and
                    // another starts at t=50; the second cancels the first token, so readers stay
                    // blocked until 100 ms after the second one ends.
                    var valuesReadyToken = _valuesReadySetTokenSource.Token;
                    Task.Delay(ValuesReadySetDelayInMilliseconds, valuesReadyToken)
                        .ContinueWith(
                            _ => SetValuesReady(true),
                            valuesReadyToken)
                        .FireAndForgetSafeAsync();
                }
            }
        }

        /// <summary>
        /// Same locking and delayed ready signal as the overload above, for updates that return a
        /// typed result.
        /// </summary>
        protected async Task<TryResult<TResult>> ExecuteWithUpdateLockAsync<TResult>(Func<Task<TryResult<TResult>>> updateAction)
        {
            using (await _updateAsyncLock.LockAsync())
            {
                _valuesReadySetTokenSource?.Cancel();
                _valuesReadySetTokenSource = new CancellationTokenSource();
                SetValuesReady(false);
                try
                {
                    return await updateAction().ConfigureAwait(false);
                }
                catch (Exception e)
                {
                    LogWithTrack(e);
                    return e.ToFailedTryResult();
                }
                finally
                {
                    var valuesReadyToken = _valuesReadySetTokenSource.Token;
                    Task.Delay(ValuesReadySetDelayInMilliseconds, valuesReadyToken)
                        .ContinueWith(
                            _ => SetValuesReady(true),
                            valuesReadyToken)
                        .FireAndForgetSafeAsync();
                }
            }
        }

        protected void LogWithTrack(Exception exception) => _logger.LogWithTrack(exception);

        /// <summary>
        /// Must fill the cache from scratch; it runs with readers blocked and the update lock held.
        /// </summary>
        protected abstract Task<TryResult> InitializeCacheInternalAsync();
        /// <summary>
        /// Applies a new set of values to the cache; it runs under the update lock.
        /// </summary>
        protected abstract Task UpdateCacheInternalAsync(IEnumerable<TValueDto> values);
    }
}
