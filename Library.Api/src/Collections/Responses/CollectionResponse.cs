/*
 * Full collection read from the collections routes, with owner name, timestamps, lock flags and
 * its item entries. Items uses CollectionItemResponse, which can itself carry a Collection, so a
 * deserialized graph may nest in both directions.
 */
using System;

namespace Library.Api.Collections.Responses
{
    public class CollectionResponse
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public bool IsFixed { get; set; }
        public bool CanBeShared { get; set; }
        public bool IsShareLocked { get; set; }
        public bool IsAddItemLocked { get; set; }
        public bool IsDeleteItemLocked { get; set; }
        public DateTime CreatedAt { get; set; }
        public DateTime UpdatedAt { get; set; }
        public string OwnerName { get; set; }
        public CollectionItemResponse[] Items { get; set; }
    }
}
