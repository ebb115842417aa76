namespace Library.Logic.LimitHelpers
{
    /// <summary>
    /// The limit of downloads in a minute.
    /// </summary>
    public interface IDownloadTimeLimitHelper : ILimitHelper
    {
    }
}
