namespace Library.Api.BaseUrl
{
    /// <summary>
    /// The base URL of the main API.
    /// </summary>
    public interface IBaseUrlProvider : IBaseUrlProviderBase
    {
    }
}
