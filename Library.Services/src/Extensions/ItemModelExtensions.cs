/*
 * Copies the Hash and Link of an ItemModelResponse into a new ItemModelDto, unchanged.
 */
using Library.Api.Items.Responses;
using Library.Domain.DTO;

namespace Library.Services.Extensions
{
    public static class ItemModelExtensions
    {
        public static ItemModelDto ToDto(this ItemModelResponse item)
        {
            return new ItemModelDto
            {
                Hash = item.Hash,
                Link = item.Link,
            };
        }
    }
}
