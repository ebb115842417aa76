/*
 * Settable single-field data holder for the PublicStatus string.
 */
namespace Library.Api.Users.Requests
{
    public class SetPublicStatusRequest
    {
        public string PublicStatus { get; set; }
    }
}
