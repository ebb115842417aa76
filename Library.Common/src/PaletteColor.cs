/*
 * An RGB color record for the palettes, with get-only properties. Two internal factories call the
 * private constructor and differ only in the border flag, so code outside this assembly cannot
 * create new instances.
 */
namespace Library.Common
{
    public class PaletteColor
    {
        public byte Red { get; }
        public byte Green { get; }
        public byte Blue { get; }
        public int[] Indexes { get; }
        public bool IsNeedBorder { get; }

        private PaletteColor(byte red, byte green, byte blue, int[] indexes, bool isNeedBorder)
        {
            Red = red;
            Green = green;
            Blue = blue;
            // Stores the caller's array itself rather than a copy, so later writes to that array
            // show through here.
            Indexes = indexes;
            IsNeedBorder = isNeedBorder;
        }

        internal static PaletteColor FromRgb(byte red, byte green, byte blue, params int[] indexes)
        {
            return new PaletteColor(red, green, blue, indexes, false);
        }

        internal static PaletteColor FromRgbWithBorder(byte red, byte green, byte blue, params int[] indexes)
        {
            return new PaletteColor(red, green, blue, indexes, true);
        }
    }
}
