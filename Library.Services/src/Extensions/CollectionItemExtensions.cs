/*
 * Converts a CollectionItemResponse into a CollectionItemDto, mapping the parent collection only
 * when it is present.
 */
using System;
using Library.Api.Collections.Responses;
using Library.Domain.DTO;

namespace Library.Services.Extensions
{
    public static class CollectionItemExtensions
    {
        public static CollectionItemDto ToDto(this CollectionItemResponse collectionItem)
        {
            // SpecifyKind relabels CreatedAt as UTC without shifting it: 10:00 Unspecified stays
            // 10:00, now marked Utc.
            return new CollectionItemDto
            {
                Id = collectionItem.Id,
                CreatedAt = DateTime.SpecifyKind(collectionItem.CreatedAt, DateTimeKind.Utc),
                Collection = collectionItem.Collection?.ToDto()
            };
        }
    }
}
