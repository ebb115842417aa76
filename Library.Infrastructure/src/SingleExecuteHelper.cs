using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using Library.Infrastructure.Extensions;

namespace Library.Infrastructure
{
    /// <summary>
    /// Runs at most one action per key at a time.
    /// </summary>
    public static class SingleExecuteHelper
    {
        private static readonly ConcurrentDictionary<string, Lazy<Task<TryResult>>> Running = new ConcurrentDictionary<string, Lazy<Task<TryResult>>>();

        /// <summary>
        /// Starts the action, or waits for the run of the same key that is in progress.
        /// </summary>
        public static Task<TryResult> ExecuteOrWaitAsync(string key, Func<Task<TryResult>> action) =>
            Running.GetOrAdd(key, k => new Lazy<Task<TryResult>>(() => RunAsync(k, action))).Value;

        /// <summary>
        /// Starts the action and then <paramref name="after"/>, if given, with its result, unless a run of the same key is in progress.
        /// </summary>
        public static void ExecuteOrSkip(string key, Func<Task<TryResult>> action, Func<TryResult, Task> after)
        {
            var run = new Lazy<Task<TryResult>>(() => RunAsync(key, action));
            if (!Running.TryAdd(key, run)) return;

            run.Value.ContinueWith(task => after?.Invoke(task.Result) ?? Task.CompletedTask, TaskScheduler.Default).Unwrap().FireAndForgetSafeAsync();
        }

        private static async Task<TryResult> RunAsync(string key, Func<Task<TryResult>> action)
        {
            try
            {
                return await action().ConfigureAwait(false);
            }
            catch (Exception e)
            {
                return TryResult.Failed(e);
            }
            finally
            {
                Running.TryRemove(key, out _);
            }
        }
    }
}
