/*
 * Pairs a Balance with the list of transaction entries, which is null if never assigned.
 */
using System.Collections.Generic;

namespace Library.Api.Users.Responses
{
    public class UserTransactionsResponse
    {
        public decimal Balance { get; set; }
        public List<UserTransactionResponse> UserTransactions { get; set; }
    }
}
