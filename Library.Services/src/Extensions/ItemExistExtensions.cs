/*
 * Copies the id and the existence flag from an ItemExistResponse into an ItemExistDto, unchanged.
 */
using Library.Api.Items.Responses;
using Library.Domain.DTO;

namespace Library.Services.Extensions
{
    public static class ItemExistExtensions
    {
        public static ItemExistDto ToDto(this ItemExistResponse response)
        {
            return new ItemExistDto
            {
                Id = response.Id,
                IsItemExist = response.IsItemExist
            };
        }
    }
}
