/*
 * Copies the parts count, total count and last update time from an InfoResponse into a new
 * InfoDto, one to one.
 */
using Library.Api.Items.Responses;
using Library.Domain.DTO;

namespace Library.Services.Extensions
{
    public static class InfoExtensions
    {
        public static InfoDto ToDto(this InfoResponse info)
        {
            return new InfoDto
            {
                PartsCount = info.PartsCount,
                TotalCount = info.TotalCount,
                LastUpdateAt = info.LastUpdateAt,
            };
        }
    }
}
