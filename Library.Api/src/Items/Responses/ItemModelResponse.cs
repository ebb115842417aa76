/*
 * Hash and link strings for an item's model file.
 */
using Library.Api.Base;

namespace Library.Api.Items.Responses
{
    public class ItemModelResponse
    {
        public string Hash { get; set; }
        public string Link { get; set; }
    }
}
