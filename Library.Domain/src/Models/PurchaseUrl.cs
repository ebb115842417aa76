/*
 * Plain pair of a paid flag and a return URL string, without change notification.
 */
namespace Library.Domain.Models
{
    public class PurchaseUrl
    {
        public bool Paid { get; set; }

        public string ReturnUrl { get; set; }
    }
}
