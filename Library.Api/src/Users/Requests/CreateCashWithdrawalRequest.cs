/*
 * Settable data holder for a withdrawal Amount and a Comment string.
 */
namespace Library.Api.Users.Requests
{
    public class CreateCashWithdrawalRequest
    {
        public decimal Amount { get; set; }
        public string Comment { get; set; }
    }
}
