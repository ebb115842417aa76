/*
 * Copies an ImageResponse's id, sort position and small and large extension values into an
 * ImageDto, with no conversion or checks.
 */
using Library.Api.Items.Responses;
using Library.Domain.DTO;

namespace Library.Services.Extensions
{
    public static class ImageExtensions
    {
        public static ImageDto ToDto(this ImageResponse image)
        {
            return new ImageDto
            {
                Id = image.Id,
                Sort = image.Sort,
                SmallExt = image.SmallExt,
                LargeExt = image.LargeExt,
            };
        }
    }
}
