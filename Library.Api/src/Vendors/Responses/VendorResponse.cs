/*
 * Data holder for a vendor: Id, local and English names, Url and Touches count.
 */
namespace Library.Api.Vendors.Responses
{
    public class VendorResponse
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string EnglishName { get; set; }
        public string Url { get; set; }
        public int Touches { get; set; }
    }
}
