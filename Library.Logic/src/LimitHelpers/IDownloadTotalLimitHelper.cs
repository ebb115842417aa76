namespace Library.Logic.LimitHelpers
{
    /// <summary>
    /// The limit of downloads in a day.
    /// </summary>
    public interface IDownloadTotalLimitHelper : ILimitHelper
    {
    }
}
