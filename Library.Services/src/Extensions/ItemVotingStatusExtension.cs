/*
 * Copies an item's voting status, its id, like and dislike counts and Direction, from the response
 * into an ItemVotingStatusDto without converting any value.
 */
using Library.Api.Items.Responses;
using Library.Domain.DTO;

namespace Library.Services.Extensions
{
    public static class ItemVotingStatusExtension
    {
        public static ItemVotingStatusDto ToDto(this ItemVotingStatusResponse votingStatus)
        {
            return new ItemVotingStatusDto
            {
                ItemId = votingStatus.ItemId,
                Likes = votingStatus.Likes,
                Dislikes = votingStatus.Dislikes,
                Direction = votingStatus.Direction,
            };
        }
    }
}
