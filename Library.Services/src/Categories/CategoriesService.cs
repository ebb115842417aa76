using Library.Api.Categories;
using Library.Domain.DTO;
using Library.Infrastructure;
using Library.Infrastructure.Extensions;
using Library.Services.Exceptions;
using Library.Services.Extensions;
using Library.Services.Network;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Library.Services.Categories
{
    public class CategoriesService : ICategoriesService
    {
        private readonly ICategoriesApi _categoriesApi;
        private readonly INetworkCheckService _networkCheckService;

        public CategoriesService(ICategoriesApi categoriesApi, INetworkCheckService networkCheckService)
        {
            _categoriesApi = categoriesApi;
            _networkCheckService = networkCheckService;
        }

        public async Task<TryResult<IReadOnlyCollection<CategoryDto>>> GetAsync(string token = default, int? categoryId = default, string searchQuery = default, CancellationToken cancellationToken = default)
        {
            if (!await _networkCheckService.GetIsConnectedAsync().ConfigureAwait(false))
                return new CategoriesServiceException("Network connection error.").ToFailedTryResult();
            try
            {
                var response = await _categoriesApi.GetCategoriesAsync(token, categoryId, searchQuery, cancellationToken).ConfigureAwait(false);
                if (response.Status == Api.Base.ResponseStatus.Error || !response.Error.IsNullOrEmpty())
                    return new CategoriesServiceException($"Retrieve categories error: [{response.Status}] {response.Error}").ToFailedTryResult();

                return response.Result.Select(c => c.ToDto()).ToArray();
            }
            catch (Exception e)
            {
                return new CategoriesServiceException("Can't retrieve categories from server", e).ToFailedTryResult();
            }
        }

        public async Task<TryResult> CreateAsync(string name, int categoryId, string token = default, CancellationToken cancellationToken = default)
        {
            if (!await _networkCheckService.GetIsConnectedAsync().ConfigureAwait(false))
                return new CategoriesServiceException("Network connection error.").ToFailedTryResult();
            try
            {
                var response = await _categoriesApi.CreateAsync(name, categoryId, token, cancellationToken).ConfigureAwait(false);
                if (response.Status == Api.Base.ResponseStatus.Error || !response.Error.IsNullOrEmpty())
                    return new CategoriesServiceException($"Create category error: [{response.Status}] {response.Error}").ToFailedTryResult();

                return TryResult.Success;
            }
            catch (Exception e)
            {
                return new CategoriesServiceException("Can't create category on server", e).ToFailedTryResult();
            }
        }
    }
}
