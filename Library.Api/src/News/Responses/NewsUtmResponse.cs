/*
 * Holds one source tag attached to a news item in its Utms list.
 */
namespace Library.Api.News.Responses
{
    public class NewsUtmResponse
    {
        public string Source { get; set; }
    }
}
