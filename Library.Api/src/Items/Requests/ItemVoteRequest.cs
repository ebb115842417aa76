/*
 * Vote body carrying only the ItemVoteDirection; ItemVotingStatusResponse reports the same enum
 * back.
 */
using Library.Domain.Enums;

namespace Library.Api.Items.Requests
{
    public class ItemVoteRequest
    {
        public ItemVoteDirection Direction { get; set; }
    }
}
