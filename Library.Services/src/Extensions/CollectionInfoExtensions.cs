/*
 * Copies only Id and UpdatedAt from a CollectionInfoResponse into a CollectionInfoDto, with
 * nullable reference annotations enabled for this file.
 */
#nullable enable
using Library.Api.Collections.Responses;
using Library.Domain.DTO;

namespace Library.Services.Extensions
{
    public static class CollectionInfoExtensions
    {
        public static CollectionInfoDto ToDto(this CollectionInfoResponse collection)
        {
            return new CollectionInfoDto
            {
                Id = collection.Id,
                UpdatedAt = collection.UpdatedAt
            };
        }
    }
}
