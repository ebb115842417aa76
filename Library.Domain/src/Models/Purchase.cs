/*
 * Plain record of a purchased item id and when the purchase was created, with no change
 * notification.
 */
namespace Library.Domain.Models
{
    using System;

    public class Purchase
    {
        public string ItemId { get; set; }

        public DateTime CreatedAt { get; set; }
    }
}
