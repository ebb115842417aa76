/*
 * Builds an image label from an optional texture type and bit depth, where a depth is shown only
 * above 8.
 */
using Library.Domain.Models;

namespace Library.Logic.Helpers
{
    public static class ImageLabelHelper
    {
        public static string GetLabel(
            ItemTextureType? type, 
            int? depth)
        {
            // A null depth fails the lifted comparison, so it behaves like depth 8 or less; type
            // plus depth 16 gives "<type> 16 bit".
            if (type != null && depth > 8)
            {
                return $"{type} {depth} bit";
            }

            if (type != null)
            {
                return $"{type}";
            }

            if (depth > 8)
            {
                return $"{depth} bit";
            }

            // Null when there is no type and no depth above 8.
            return null;
        }
    }
}
