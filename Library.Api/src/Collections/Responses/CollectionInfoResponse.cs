/*
 * Lightweight per-collection record from the info routes, holding only the id and the last update
 * time.
 */
using System;

namespace Library.Api.Collections.Responses
{
    public class CollectionInfoResponse
    {
        public int Id { get; set; }
        public DateTime UpdatedAt { get; set; }
    }
}
