#nullable enable

using Library.Domain.DTO;
using Library.Infrastructure;

using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Library.Logic.UpdateProviders
{
    public partial class UpdateProvidersService
    {
        private Task<TryResult> UpdateVendorsAsync(IReadOnlyCollection<VendorDto> vendors, CancellationToken cancellationToken) =>
            UpdateAsync(vendors, _vendorsProvider.UpdateCacheAsync, cancellationToken);

        private Task<TryResult> UpdateCategoriesAsync(IReadOnlyCollection<CategoryDto> categories, CancellationToken cancellationToken) =>
            UpdateAsync(categories, _categoriesProvider.UpdateCacheAsync, cancellationToken);

        private Task<TryResult> UpdateCollectionsAsync(IReadOnlyCollection<CollectionDto> collections, CancellationToken cancellationToken) =>
            UpdateAsync(collections, _collectionsProvider.UpdateCacheAsync, cancellationToken);
    }
}
