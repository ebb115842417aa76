/*
 * Login payload of email, password, hardware id and client language, set once through the
 * constructor in that argument order and read-only afterwards.
 */
namespace Library.Api.Users.Requests
{
    public class LoginRequest
    {
        public string Email { get; }
        public string Password { get; }
        public string HardwareId { get; }
        public string ClientLanguage { get; }

        public LoginRequest(string email, string password, string hardwareId, string clientLanguage)
        {
            this.Email = email;
            this.Password = password;
            HardwareId = hardwareId;
            ClientLanguage = clientLanguage;
        }
    }
}
