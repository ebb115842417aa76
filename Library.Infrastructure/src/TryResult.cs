using System;

namespace Library.Infrastructure
{
    /// <summary>
    /// The outcome of an operation that gives no value: a success, or a failure with its exception.
    /// A default value was never set by an operation, so it counts as failed.
    /// </summary>
    public readonly struct TryResult
    {
        private readonly bool _isSuccess;

        private TryResult(bool isSuccess, Exception exception)
        {
            _isSuccess = isSuccess;
            Exception = exception;
        }

        public static TryResult Success { get; } = new TryResult(true, null);

        public bool IsFaulted => !_isSuccess;

        public Exception Exception { get; }

        public static TryResult Failed(Exception exception) => new TryResult(false, exception);
    }

    /// <summary>
    /// The outcome of an operation that gives a value. It is not derived from <see cref="TryResult"/>,
    /// so that a value, a failed <see cref="TryResult"/> and the result itself convert to each other.
    /// </summary>
    public readonly struct TryResult<T>
    {
        private readonly bool _isSuccess;

        private TryResult(bool isSuccess, T value, Exception exception)
        {
            _isSuccess = isSuccess;
            Value = value;
            Exception = exception;
        }

        public bool IsFaulted => !_isSuccess;

        public T Value { get; }

        public Exception Exception { get; }

        public static TryResult<T> Success(T value) => new TryResult<T>(true, value, null);

        /// <summary>
        /// Carries the outcome of a result without a value over; a success gives the default value.
        /// </summary>
        public static TryResult<T> Failed(TryResult result) => new TryResult<T>(!result.IsFaulted, default, result.Exception);

        public static implicit operator TryResult<T>(T value) => Success(value);

        public static implicit operator TryResult<T>(TryResult result) => Failed(result);

        public static implicit operator TryResult(TryResult<T> result) =>
            result.IsFaulted ? TryResult.Failed(result.Exception) : TryResult.Success;
    }
}
