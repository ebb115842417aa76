/*
 * Tags for an item, returned as two TagsResponse arrays, ItemTags and CategoryTags.
 */
using Library.Api.Base;

namespace Library.Api.Items.Responses
{
    public class ItemTagsResponse
    {
        public TagsResponse[] ItemTags { get; set; }
        public TagsResponse[] CategoryTags { get; set; }
    }
}
