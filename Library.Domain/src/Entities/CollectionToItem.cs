/*
 * Links an item Id to a collection Id; CreatedAt is stored as a string, not a DateTime.
 */
using System.Runtime.CompilerServices;

namespace Library.Domain.Entities
{
    public class CollectionToItem
    {
        public string ItemId { get; set; }

        public int CollectionId { get; set; }

        public string CreatedAt { get; set; }
    }
}
