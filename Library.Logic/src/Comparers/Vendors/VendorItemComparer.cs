/*
 * Orders vendors either by popularity (Touches) or alphabetically, choosing the comparison once in
 * the constructor; nulls sort before any vendor.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Library.Domain.Models;

namespace Library.Logic.Comparers.Vendors
{
    public class VendorItemComparer: IComparer<VendorItem>
    {
        private static readonly CultureInfo CultureInfoRu = CultureInfo.GetCultureInfo("ru");
        private readonly Func<VendorItem, VendorItem, int> _currentComparer;
        
        public VendorItemComparer(SortVendorType sortVendorType, CultureInfo cultureInfo)
        {
            // The sort type picks a delegate up front, so an unknown SortVendorType throws when
            // the comparer is built, not while sorting.
            _currentComparer = sortVendorType switch
                               {
                                   SortVendorType.ByPopularity => (x, y) => x.Touches == y.Touches
                                                                                ? SortByAlphabetically(x, y, cultureInfo)
                                                                                : y.Touches.CompareTo(x.Touches),
                                   SortVendorType.Alphabetically => (x, y) => SortByAlphabetically(x, y, cultureInfo),
                                   _ => throw new ArgumentOutOfRangeException(nameof(sortVendorType), sortVendorType, null)
                               };
        }

        private static int SortByAlphabetically(in VendorItem x, VendorItem y, in CultureInfo cultureInfo)
        {
            // Only the neutral ru culture compares Name; any other culture, including a specific
            // one such as ru-RU, compares EnglishName. Both comparisons are ordinal and ignore
            // case.
            return Equals(cultureInfo, CultureInfoRu)
                       ? string.Compare(x.Name, y.Name, StringComparison.OrdinalIgnoreCase)
                       : string.Compare(x.EnglishName, y.EnglishName, StringComparison.OrdinalIgnoreCase);
        }

        public int Compare(VendorItem x, VendorItem y)
        {
            if (x == null && y == null)
            {
                return 0;
            }

            if (x == null)
            {
                return -1;
            }

            if(y == null)
            {
                return 1;
            }

            return _currentComparer(x, y);
        }
    }
}
