/*
 * Data holder where AccountId is a plain string and Commission is a nullable decimal.
 */
namespace Library.Api.Users.Responses
{
    public class UserPrivatePropertiesResponse
    {
        public string Email { get; set; }
        public string AccountId { get; set; }
        public decimal? Commission { get; set; }
        public string ClientLanguage { get; set; }
    }
}
