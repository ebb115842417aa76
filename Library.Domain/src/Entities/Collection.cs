/*
 * Stores a collection's name, lock flags, timestamps and owner name without its items;
 * CollectionToItem rows link items to it, and CollectionDto adds them as an array.
 */
using System;
using System.Runtime.CompilerServices;

namespace Library.Domain.Entities
{
    public class Collection
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public bool IsFixed { get; set; }

        public bool IsShareLocked { get; set; }

        public bool IsAddItemLocked { get; set; }

        public bool IsDeleteItemLocked { get; set; }

        public bool CanBeShared { get; set; }

        public DateTime CreatedAt { get; set; }

        public DateTime UpdatedAt { get; set; }

        public string OwnerName { get; set; }
    }
}
