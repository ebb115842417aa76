/*
 * Orders Google beacon parameter keys for the request body. Keys from Ordered come first, in
 * reverse list order (v, tid, cid, t). Other keys follow in ordinal order, and z comes last. For
 * example, the keys t, an, z and v sort to v, t, an, z.
 */
using System.Collections.Generic;

namespace Library.Analytics.Impl.Google
{
    internal class BeaconComparer : IComparer<string>
    {
        private static readonly List<string> Ordered = new List<string> { "t", "cid", "tid", "v" };
        private static readonly List<string> LastOrdered = new List<string> { "z" };

        public int Compare(string x, string y)
        {
            var xIndex = Ordered.IndexOf(x);
            var yIndex = Ordered.IndexOf(y);
            // A missing key has index -1, so any listed key wins over an unlisted one. A higher
            // index sorts earlier, which is why v precedes t.
            if (xIndex > yIndex)
            {
                return -1;
            }
            else if (xIndex < yIndex)
            {
                return 1;
            }

            xIndex = LastOrdered.IndexOf(x);
            yIndex = LastOrdered.IndexOf(y);
            if (xIndex > yIndex)
            {
                return 1;
            }
            else if (xIndex < yIndex)
            {
                return -1;
            }

            return string.CompareOrdinal(x, y);
        }
    }
}
