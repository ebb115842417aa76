/*
 * Category contract: listing takes an optional token, category id and search text, all defaulting.
 * Creation needs a name and a category id and returns a string result in the Response envelope.
 */
using Library.Api.Base;
using Library.Api.Categories.Responses;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Library.Api.Categories
{
    public interface ICategoriesApi
    {
        Task<Response<IReadOnlyCollection<CategoryResponse>>> GetCategoriesAsync(string token = default, int? categoryId = default, string searchQuery = default, CancellationToken cancellationToken = default);

        Task<Response<string>> CreateAsync(string name, int categoryId, string token = default, CancellationToken cancellationToken = default);
    }
}
