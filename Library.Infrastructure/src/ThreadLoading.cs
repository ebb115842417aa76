namespace Library.Infrastructure
{
    /// <summary>
    /// How many tasks run at once; the value is that number.
    /// </summary>
    public enum ThreadLoading
    {
        VeryHigh = 8
    }
}
