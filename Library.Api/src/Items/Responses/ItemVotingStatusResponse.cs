/*
 * Vote tally for one item. JsonProperty pins the JSON names to camelCase for Newtonsoft.Json, so
 * renaming a C# property does not change which field it reads. Direction uses the same enum as
 * ItemVoteRequest.
 */
using Library.Api.Base;

using Newtonsoft.Json;

using Library.Domain.Enums;

namespace Library.Api.Items.Responses
{
    public class ItemVotingStatusResponse
    {
        [JsonProperty("itemId")]
        public string ItemId { get; set; }

        [JsonProperty("likes")]
        public int Likes { get; set; }

        [JsonProperty("dislikes")]
        public int Dislikes { get; set; }

        [JsonProperty("direction")]
        public ItemVoteDirection Direction { get; set; }
    }
}
