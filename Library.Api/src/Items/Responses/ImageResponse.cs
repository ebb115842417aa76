/*
 * Image record of an item, with a Sort value and separate SmallExt and LargeExt strings for its
 * two sizes.
 */
using Library.Api.Base;

namespace Library.Api.Items.Responses
{
    public class ImageResponse
    {
        public int Id { get; set; }
        public int Sort { get; set; }
        public string SmallExt { get; set; }
        public string LargeExt { get; set; }
    }
}
