using System;
using System.Collections.Generic;
using System.Linq;

namespace Library.Infrastructure.Extensions
{
    public static class TryResultExtensions
    {
        public static TryResult ToFailedTryResult(this Exception exception) => TryResult.Failed(exception);

        public static TryResult<T> ToFailedTryResult<T>(this Exception exception) => TryResult.Failed(exception);

        public static TryResult<T> ToTryResult<T>(this T value) => TryResult<T>.Success(value);

        public static TryResult<IReadOnlyCollection<T>> ToTryResult<T>(this T[] values) => TryResult<IReadOnlyCollection<T>>.Success(values);

        /// <summary>
        /// Keeps the outcome and drops the value.
        /// </summary>
        public static TryResult ChangePayload<T>(this TryResult<T> result) => result;

        public static TryResult ChangePayload(this TryResult result) => result;

        /// <summary>
        /// Maps the value of a success; a failure keeps its exception.
        /// </summary>
        public static TryResult<TNew> ChangePayload<T, TNew>(this TryResult<T> result, Func<T, TNew> selector) =>
            result.IsFaulted ? TryResult.Failed(result.Exception) : TryResult<TNew>.Success(selector(result.Value));

        /// <summary>
        /// The first failed result, or a success when none failed.
        /// </summary>
        public static TryResult GetFirstFailedOrSuccess(this IEnumerable<TryResult> results)
        {
            foreach (var result in results)
                if (result.IsFaulted) return result;

            return TryResult.Success;
        }

        public static TryResult GetFirstFailedOrSuccess<T>(this IEnumerable<TryResult<T>> results) =>
            results.Select(result => (TryResult)result).GetFirstFailedOrSuccess();
    }
}
