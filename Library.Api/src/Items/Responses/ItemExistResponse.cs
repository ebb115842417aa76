/*
 * Existence-check result pairing an item id with a flag for whether that item exists.
 */
using Library.Api.Base;

namespace Library.Api.Items.Responses
{
    public class ItemExistResponse
    {
        public string Id { get; set; }
        public bool IsItemExist { get; set; }
    }
}
