/*
 * Data holder wrapping one UtmParameters object under the Utm property.
 */
namespace Library.Api.Users.Requests
{
    public class StartSessionRequest
    {
        public UtmParameters Utm { get; set; }
    }
}
