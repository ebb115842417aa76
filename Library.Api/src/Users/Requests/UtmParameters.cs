/*
 * Five settable UTM strings, reused by StartSessionRequest and by UserPropertiesResponse.
 */
namespace Library.Api.Users.Requests
{
    public class UtmParameters
    {
        public string Source { get; set; }

        public string Medium { get; set; }

        public string Campaign { get; set; }

        public string Content { get; set; }

        public string Term { get; set; }
    }
}
