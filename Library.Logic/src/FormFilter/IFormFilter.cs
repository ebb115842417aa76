/*
 * Contract for filtering by item form. It exposes the collection of form marks with its own change
 * event, and offers async queries for whether the filter is applied and which forms are selected.
 */
using Library.Domain.Models;
using Library.Logic.FormFilter.Models;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Library.Logic.FormFilter
{
    public interface IFormFilter
    {
        event EventHandler FilterChanged;

        /// <summary>
        /// Raised separately from FilterChanged, when the set of marks itself changes.
        /// </summary>
        event EventHandler MarkFormCollectionChanged;

        IReadOnlyCollection<MarkForm> MarkFormCollection { get; }

        Task<bool> IsFilterAppliedAsync();

        Task<IReadOnlyCollection<ItemForm>> GetSelectedFormsAsync();

        void DeselectAllForms();

        Task RefreshFormMarksAsync(CancellationToken token = default);

        Task ShowFormMarksAsync(CancellationToken token = default);
    }
}
