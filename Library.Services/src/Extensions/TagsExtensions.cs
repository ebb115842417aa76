/*
 * Maps tag responses to DTOs: one overload copies a single tag's Name and EnglishName, the other
 * applies it across an ItemTagsResponse.
 */
using System.Linq;
using Library.Api.Items.Responses;
using Library.Domain.DTO;

namespace Library.Services.Extensions
{
    public static class TagsExtensions
    {
        public static TagsDto ToDto(this TagsResponse item)
        {
            return new TagsDto()
            {
                Name = item.Name,
                EnglishName = item.EnglishName,
            };
        }

        /// <summary>
        /// Both lists are enumerated without a null check, so each must be present; tags keep their
        /// original order.
        /// </summary>
        public static ItemTagsDto ToDto(this ItemTagsResponse item)
        {
            return new ItemTagsDto()
            {
                ItemTags = item.ItemTags.Select(t => ToDto(t)).ToArray(),
                CategoryTags = item.CategoryTags.Select(t => ToDto(t)).ToArray(),
            };
        }
    }
}
