/*
 * One item entry in a collection. It refers to a CollectionResponse, whose Items array holds these
 * entries, so the two types can nest.
 */
using System;

namespace Library.Api.Collections.Responses
{
    public class CollectionItemResponse
    {
        public string Id { get; set; }
        public DateTime CreatedAt { get; set; }
        public CollectionResponse Collection { get; set; }
    }
}
