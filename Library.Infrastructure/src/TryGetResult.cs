namespace Library.Infrastructure
{
    /// <summary>
    /// The outcome of a lookup: whether the value was found, and the value.
    /// </summary>
    public readonly struct TryGetResult<T>
    {
        public TryGetResult(bool isFound, T value)
        {
            IsFound = isFound;
            Value = value;
        }

        public bool IsFound { get; }

        public T Value { get; }
    }
}
