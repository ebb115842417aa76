/*
 * Holds one active purchase: the item id and its creation time.
 */
using System;

namespace Library.Api.Purchases.Responses
{
    public class PurchaseResponse
    {
        public string ItemId { get; set; }

        public DateTime CreatedAt { get; set; }
    }
}
