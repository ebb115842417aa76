/*
 * Shared constant for the Content-Type header name.
 */
namespace Library.Api.Base
{
    public static class ResponseHeaders
    {
        public const string ContentType = "Content-Type";
    }
}
