using Library.Domain.DTO;
using Library.Domain.Models;

namespace Library.Data.Extensions
{
    public static class ItemVotingStatusExtensions
    {
        public static ItemVotingStatusModel ToModel(this ItemVotingStatusDto dto)
        {
            return new ItemVotingStatusModel(dto.ItemId)
            {
                Likes = dto.Likes,
                Dislikes = dto.Dislikes,
                Direction = dto.Direction
            };
        }
    }
}
