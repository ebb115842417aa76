/*
 * Registration payload whose five strings are read-only after construction, each marked DataMember
 * for data-contract serialization.
 */
using System.Runtime.Serialization;

namespace Library.Api.Users.Requests
{
    [DataContract]
    public class RegisterRequest
    {
        [DataMember]
        public string Name { get; }

        [DataMember]
        public string Email { get; }

        [DataMember]
        public string Password { get; }

        [DataMember]
        public string HardwareId { get; }

        [DataMember]
        public string ClientLanguage { get; }

        /// <summary>
        /// Email comes before name here, unlike the property order; both are strings, so swapping
        /// the first two arguments compiles and sends the name as the email.
        /// </summary>
        public RegisterRequest(string email, string name, string password, string hardwareId, string clientLanguage)
        {
            Email = email;
            Name = name;
            Password = password;
            HardwareId = hardwareId;
            ClientLanguage = clientLanguage;
        }
    }
}
