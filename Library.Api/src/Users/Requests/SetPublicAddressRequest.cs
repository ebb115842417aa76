/*
 * Settable single-field data holder for the PublicAddress string.
 */
namespace Library.Api.Users.Requests
{
    public class SetPublicAddressRequest
    {
        public string PublicAddress { get; set; }
    }
}
