/*
 * Data holder for a user's email, name and AccessToken string.
 */
namespace Library.Api.Users.Responses
{
    public class UserResponse
    {
        public string Email { get; set; }
        public string Name { get; set; }
        public string AccessToken { get; set; }
    }
}
