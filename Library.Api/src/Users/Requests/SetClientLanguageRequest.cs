/*
 * Request carrying one ClientLanguage string fixed in the constructor.
 */
namespace Library.Api.Users.Requests
{
    public class SetClientLanguageRequest
    {
        public string ClientLanguage { get; }

        public SetClientLanguageRequest(string clientLanguage)
        {
            ClientLanguage = clientLanguage;
        }
    }
}
