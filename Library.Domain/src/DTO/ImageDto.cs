/*
 * Describes one image by Id and Sort position, with separate file extensions for its small and
 * large sizes.
 */
using System.Runtime.CompilerServices;

namespace Library.Domain.DTO
{
    public class ImageDto
    {
        public int Id { get; set; }

        public int Sort { get; set; }

        public string SmallExt { get; set; }

        public string LargeExt { get; set; }
    }
}
