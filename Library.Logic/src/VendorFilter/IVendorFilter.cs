/*
 * Declares a vendor filter: a read-only collection of MarkVendor entries, get-only
 * IsShowAllVendors and SortVendorType values, and four change events. Because both values are
 * get-only, this interface can change them only through its methods, such as
 * ChangeSortVendorsTypeAsync. The refresh methods narrow vendors by category ids, by category ids
 * plus items, or by a collection id. Every refresh, show and sort method takes an optional token.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Library.Domain.Models;
using Library.Logic.Comparers.Vendors;

namespace Library.Logic.VendorFilter
{
    public interface IVendorFilter
    {
        #region Events

        event EventHandler FilterChanged;

        event EventHandler SortVendorTypeChanged;

        event EventHandler IsShowAllVendorsChanged;

        event EventHandler MarkVendorCollectionChanged;

        #endregion

        #region Public properties

        bool IsShowAllVendors { get; }

        SortVendorType SortVendorType { get; }

        IReadOnlyCollection<Models.MarkVendor> MarkVendorCollection { get; }

        #endregion

        #region Public methods

        /// <summary>
        /// Mirrors IMaterialFilter's check and selection query, but the selection comes back as
        /// VendorItem instead of ItemMaterial.
        /// </summary>
        Task<bool> IsFilterAppliedAsync();

        Task<IReadOnlyCollection<VendorItem>> GetSelectedVendorsAsync();

        void DeselectAllVendors();

        Task RefreshVendorMarksAsync(CancellationToken token = default);

        Task ShowAllVendorMarksAsync(CancellationToken token = default);

        /// <summary>
        /// Paired with ShowAllVendorMarksAsync; both take only an optional token.
        /// </summary>
        Task ShowSavedVendorMarksAsync(CancellationToken token = default);

        Task ChangeSortVendorsTypeAsync(SortVendorType sortVendorType, CancellationToken token = default);

        Task RefreshVendorsByCategoryIdsAsync(IEnumerable<int> categoryIds, CancellationToken token = default);

        /// <summary>
        /// Takes ModelItem objects, not ids, even though the method name says ItemIds.
        /// </summary>
        Task RefreshVendorsByCategoryAndItemIdsAsync(
            IEnumerable<int> categoryIds,
            IEnumerable<ModelItem> items,
            CancellationToken token = default);

        /// <summary>
        /// Takes a single collection id, while the other refresh methods take sequences.
        /// </summary>
        Task RefreshVendorsByCollectionIdAsync(int collectionId, CancellationToken token = default);

        #endregion
    }
}
