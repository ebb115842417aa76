/*
 * Settable shape of a stored complaint, pairing the Type and Description that were sent with its
 * id and the ItemId and UserId strings.
 */
namespace Library.Api.Complaints.Responses
{
    public class ComplaintResponse
    {
        public int Id { get; set; }
        public string ItemId { get; set; }
        public string UserId { get; set; }
        public int Type { get; set; }
        public string Description { get; set; }
    }
}
