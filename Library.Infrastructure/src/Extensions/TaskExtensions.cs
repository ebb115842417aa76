using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Library.Infrastructure.Extensions
{
    public static class TaskExtensions
    {
        /// <summary>
        /// Lets the task run on without waiting for it; its failure or cancellation is observed and dropped.
        /// </summary>
        public static void FireAndForgetSafeAsync(this Task task)
        {
            task.ContinueWith(t => _ = t.Exception, TaskContinuationOptions.OnlyOnFaulted);
        }

        /// <summary>
        /// Runs the function for the items in parts of <paramref name="threadLoading"/> items at once and gives the results in the order of the items.
        /// </summary>
        public static async Task<TResult[]> WaitAllByPartsAsync<TSource, TResult>(
            this IEnumerable<TSource> source,
            Func<TSource, Task<TResult>> function,
            ThreadLoading threadLoading,
            CancellationToken cancellationToken)
        {
            var results = new List<TResult>();
            var items = source.ToArray();
            for (var index = 0; index < items.Length; index += (int)threadLoading)
            {
                cancellationToken.ThrowIfCancellationRequested();
                results.AddRange(await Task.WhenAll(items.Skip(index).Take((int)threadLoading).Select(function)).ConfigureAwait(false));
            }

            return results.ToArray();
        }
    }
}
