/*
 * Copies an ItemSearchResponse's Id and Score into an ItemSearchDto, leaving the score exactly as
 * received.
 */
using Library.Api.Items.Responses;
using Library.Domain.DTO;

namespace Library.Services.Extensions
{
    public static class ItemSearchExtension
    {
        public static ItemSearchDto ToDto(this ItemSearchResponse item)
        {
            return new ItemSearchDto
            {
                Id = item.Id,
                Score = item.Score
            };
        }
    }
}
