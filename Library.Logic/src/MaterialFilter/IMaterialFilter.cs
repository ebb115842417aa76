/*
 * Contract for a material filter: a read-only collection of mark materials, two change events, and
 * async methods to check, read, clear and reload the selection. The refresh and show methods take
 * an optional token that defaults to CancellationToken.None.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Library.Logic.MaterialFilter
{
    public interface IMaterialFilter
    {
        #region Events

        event EventHandler FilterChanged;

        event EventHandler MarkMaterialCollectionChanged;

        #endregion

        #region Public properties

        IReadOnlyCollection<Models.MarkMaterial> MarkMaterialCollection { get; }

        #endregion

        #region Public methods

        Task<bool> IsFilterAppliedAsync();

        /// <summary>
        /// Marks are Models.MarkMaterial, but the selection comes back as
        /// Domain.Models.ItemMaterial, so callers receive domain materials rather than marks.
        /// </summary>
        Task<IReadOnlyCollection<Domain.Models.ItemMaterial>> GetSelectedMaterialsAsync();

        /// <summary>
        /// The only synchronous member; it returns nothing.
        /// </summary>
        void DeselectAllMaterials();

        Task RefreshMaterialMarksAsync(CancellationToken token = default);

        Task ShowMaterialMarksAsync(CancellationToken token = default);

        #endregion
    }
}
