using System;
using System.Collections.Generic;
using Library.Domain.Models;

namespace Library.Logic.Comparers.Models
{
    /// <summary>
    /// Paid and pro items come first unless only free ones are shown; then the order of the sort, then the id.
    /// </summary>
    public class ModelItemComparer : IComparer<ModelItem>
    {
        private readonly SortItemType _sortItemType;
        private readonly bool _isFreeFilterApplied;

        public ModelItemComparer(SortItemType sortItemType, bool isFreeFilterApplied)
        {
            _sortItemType = sortItemType;
            _isFreeFilterApplied = isFreeFilterApplied;
        }

        public int Compare(ModelItem x, ModelItem y)
        {
            var result = _isFreeFilterApplied ? 0 : IsPaidOrPro(y).CompareTo(IsPaidOrPro(x));
            if (result == 0)
            {
                result = _sortItemType switch
                {
                    SortItemType.OldFirst => x.CreatedAt.CompareTo(y.CreatedAt),
                    SortItemType.PopularFirst => y.Touches.CompareTo(x.Touches),
                    _ => y.CreatedAt.CompareTo(x.CreatedAt),
                };
            }

            return result != 0 ? result : string.CompareOrdinal(x.Id, y.Id);
        }

        private static bool IsPaidOrPro(ModelItem item) => (item.Price ?? 0) > 0 || item.IsProfessional;
    }
}
