/*
 * Wraps the categories endpoint. Each method hands SendRequestAsync, inherited from ApiBase, a
 * relative path, an HTTP method and an optional token, and where needed a callback that fills the
 * RestSharp request. ApiBase gets the URL provider and the error handler through the constructor.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using Library.Api.BaseUrl;
using Library.Api.Abstract;
using Library.Api.Base;
using Library.Api.Categories.Responses;
using Library.Api.Extensions;

using RestSharp;

namespace Library.Api.Categories
{
    public class CategoriesApi : ApiBase, ICategoriesApi
    {
        public CategoriesApi(
            IBaseUrlProvider baseUrlProvider,
            IRequestErrorHandler requestErrorHandler) :
            base(baseUrlProvider, requestErrorHandler)
        {
        }

        /// <summary>
        /// All arguments are optional. The two filters go through the IfNotNull helpers exactly as
        /// given, and the token defaults to null here, whereas CollectionsApi methods require a
        /// token.
        /// </summary>
        public Task<Response<IReadOnlyCollection<CategoryResponse>>> GetCategoriesAsync(string token = null, int? categoryId = null, string searchQuery = null, CancellationToken cancellationToken = default)
        {
            return SendRequestAsync<Response<IReadOnlyCollection<CategoryResponse>>>(
                "api/v1/categories",
                Method.Get,
                token,
                request =>
                {
                    request
                        .AddQueryParameterIfNotNull("CategoryId", categoryId)
                        .AddQueryParameterIfNotNull("SearchQuery", searchQuery);
                },
                cancellationToken);
        }

        public Task<Response<string>> CreateAsync(string name, int categoryId, string token = null, CancellationToken cancellationToken = default)
        {
            return SendRequestAsync<Response<string>>(
                "api/v1/categories",
                Method.Post,
                token,
                request =>
                {
                    // categoryId is a non-nullable int here, so even 0 is never null when it
                    // reaches the helper; name may still be null.
                    request
                        .AddParameterIfNotNull("Name", name)
                        .AddParameterIfNotNull("CategoryId", categoryId);
                },
                cancellationToken);
        }
    }
}
