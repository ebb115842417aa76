/*
 * Settable single-field data holder for the PublicName string.
 */
namespace Library.Api.Users.Requests
{
    public class SetPublicNameRequest
    {
        public string PublicName { get; set; }
    }
}
