/*
 * Declares a loading-state view and data update operations. IsLoading, LoadingStep and
 * LoadingMaxStep report progress, and two events carry the loading flag and the step.
 * WaitLoadingAsync lets callers await loading. The update operations return TryResult, and each
 * takes a token that defaults to CancellationToken.None.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Library.Domain.Models;
using Library.Infrastructure;

namespace Library.Logic.UpdateProviders
{
    public interface IUpdateProvidersService
    {
        #region Public properties

        bool IsLoading { get; }

        /// <summary>
        /// Both step values are int?, so a caller turning them into a fraction must handle null
        /// first.
        /// </summary>
        int? LoadingStep { get; }

        int? LoadingMaxStep { get; }

        bool IsAnyLoadingEnded { get; }

        bool IsAnyLoadingStarted { get; }

        /// <summary>
        /// Sits in the properties region but is a method returning a Task.
        /// </summary>
        Task WaitLoadingAsync();

        #endregion

        #region Events

        event EventHandler<IsLoadingEventArgs> IsLoadingChanged;

        event EventHandler<IsLoadingStepEventArgs> IsLoadingStepChanged;

        #endregion

        #region Public methods

        /// <summary>
        /// Takes neither credentials nor a token, unlike every other operation here.
        /// </summary>
        Task<TryResult> InitializeAllAsync();

        Task<TryResult> UpdateAllAsync(string email, string token, CancellationToken cancellationToken = default);

        Task<TryResult> UpdateOwnedItemsAsync(string token, CancellationToken cancellationToken = default);
        
        Task<TryResult> UpdateCollectionsAsync(string token, CancellationToken cancellationToken = default);

        /// <summary>
        /// Takes the ModelItem object itself, not an id.
        /// </summary>
        Task<TryResult> DeleteItemAsync(ModelItem item, string token, CancellationToken cancellationToken = default);

        #endregion
    }
}
