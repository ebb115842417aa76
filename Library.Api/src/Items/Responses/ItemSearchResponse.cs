/*
 * Search hit: an item id with an optional Score, nullable as in CategoryResponse.
 */
using Library.Api.Base;

namespace Library.Api.Items.Responses
{
    public class ItemSearchResponse
    {
        public string Id { get; set; }
        public double? Score { get; set; }
    }
}
