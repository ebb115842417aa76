/*
 * Converts a CollectionResponse into a CollectionDto, copying flags, timestamps and owner name as
 * they are and rebuilding the item list as an array.
 */
using System.Linq;
using Library.Api.Collections.Responses;
using Library.Domain.DTO;
using Library.Infrastructure.Extensions;

namespace Library.Services.Extensions
{
    public static class CollectionExtensions
    {
        /// <summary>
        /// Items go through EmptyIfNull, then each is mapped by CollectionItemExtensions.ToDto,
        /// which maps an item's own Collection back through this method, so nested collections
        /// convert as deeply as the response nests them.
        /// </summary>
        public static CollectionDto ToDto(this CollectionResponse collection)
        {
            return new CollectionDto
            {
                Id = collection.Id,
                Name = collection.Name,
                IsFixed = collection.IsFixed,
                IsShareLocked = collection.IsShareLocked,
                IsAddItemLocked = collection.IsAddItemLocked,
                IsDeleteItemLocked = collection.IsDeleteItemLocked,
                CanBeShared = collection.CanBeShared,
                CreatedAt = collection.CreatedAt,
                UpdatedAt = collection.UpdatedAt,
                OwnerName = collection.OwnerName,
                Items = collection.Items
                    .EmptyIfNull()
                    .Select(i => i.ToDto())
                    .ToArray(),
            };
        }
    }
}
