/*
 * Data holder carrying a single TotalSessionCount integer.
 */
namespace Library.Api.Users.Responses
{
    public class StartSessionResponse
    {
        public int TotalSessionCount { get; set; }
    }
}
