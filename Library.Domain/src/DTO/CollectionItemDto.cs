/*
 * Holds an item's string Id, a CreatedAt time and a back reference to its CollectionDto.
 */
using System;
using System.Runtime.CompilerServices;

namespace Library.Domain.DTO
{
    public class CollectionItemDto
    {
        public string Id { get; set; }

        public DateTime CreatedAt { get; set; }

        public CollectionDto Collection { get; set; }
    }
}
