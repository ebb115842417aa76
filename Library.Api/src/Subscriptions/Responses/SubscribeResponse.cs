/*
 * Holds a subscribe result: whether it was paid, whether it is the first, and a return URL.
 */
namespace Library.Api.Subscriptions.Responses
{
    public class SubscribeResponse
    {
        public bool Paid { get; set; }
        public bool IsFirst { get; set; }
        public string ReturnUrl { get; set; }
    }
}
