/*
 * News listing by last index, destination and news type, passing a UTM source; unlike most APIs
 * here, it takes no token.
 */
using Library.Api.Base;
using Library.Api.News.Responses;
using Library.Domain.DTO;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Library.Api.News
{
    public interface INewsApi
    {
        Task<Response<IReadOnlyCollection<NewsResponse>>> GetNewsAsync(int lastIndex, NewsDestinationType destination, NewsType newsType, string utmSource, CancellationToken cancellationToken = default);
    }
}
