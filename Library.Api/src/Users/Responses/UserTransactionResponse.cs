/*
 * Data holder for one entry of UserTransactionsResponse. It holds the amounts and currency, an
 * integer Status, creation and rejection times, and text fields. It also holds the ids of the
 * related items or subscription.
 */
using System;

namespace Library.Api.Users.Responses
{
    public class UserTransactionResponse
    {
        public int Id { get; set; }
        public int Status { get; set; }
        public decimal Amount { get; set; }
        public decimal Commission { get; set; }
        public decimal FullPrice { get; set; }
        public string Currency { get; set; }
        public DateTime CreatedAt { get; set; }
        /// <summary>
        /// Nullable, so it stays null when no rejection time is set.
        /// </summary>
        public DateTime? RejectedAt { get; set; }
        public string Comment { get; set; }
        public string Description { get; set; }
        public string RejectedDescription { get; set; }
        /// <summary>
        /// A single id and an id array exist side by side; as reference types either is null when
        /// not set.
        /// </summary>
        public string ObjectItemId { get; set; }
        public string[] ObjectItemIds { get; set; }
        public int? ObjectSubscriptionId { get; set; }
    }
}
