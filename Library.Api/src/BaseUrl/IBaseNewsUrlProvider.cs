namespace Library.Api.BaseUrl
{
    /// <summary>
    /// The base URL of the news API.
    /// </summary>
    public interface IBaseNewsUrlProvider : IBaseUrlProviderBase
    {
    }
}
