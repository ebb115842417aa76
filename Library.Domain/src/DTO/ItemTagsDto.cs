/*
 * Keeps an item's own tags apart from its category's tags.
 */
using System.Runtime.CompilerServices;

namespace Library.Domain.DTO
{
    public class ItemTagsDto
    {
        public TagsDto[] ItemTags { get; set; }
        public TagsDto[] CategoryTags { get; set; }
    }
}
