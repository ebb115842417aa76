/*
 * Request carrying email, old password and new password. The constructor fixes the values, which
 * are read-only afterwards, and DataMember marks all three for data-contract serialization.
 */
using System.Runtime.Serialization;

namespace Library.Api.Users.Requests
{
    [DataContract]
    public class ChangePasswordRequest
    {
        [DataMember]
        public string Email { get; }

        [DataMember]
        public string OldPassword { get; }

        [DataMember]
        public string Password { get; }

        public ChangePasswordRequest(string email, string oldPassword, string password)
        {
            Email = email;
            OldPassword = oldPassword;
            Password = password;
        }
    }
}
