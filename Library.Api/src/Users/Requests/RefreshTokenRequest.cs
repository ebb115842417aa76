/*
 * Request holding only a HardwareId, fixed at construction.
 */
namespace Library.Api.Users.Requests
{
    public class RefreshTokenRequest
    {
        public string HardwareId { get; }

        public RefreshTokenRequest(string hardwareId)
        {
            HardwareId = hardwareId;
        }
    }
}
