/*
 * Holds the label and target URI of one button on a news item.
 */
namespace Library.Api.News.Responses
{
    public class NewsButtonResponse
    {
        public string Text { get; set; }
        public string Uri { get; set; }
    }
}
