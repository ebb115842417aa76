using Library.Domain.DTO;
using Library.Infrastructure;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Library.Services.News
{
    /// <summary>
    /// Предоставляет методы для получения новостей.
    /// </summary>
    public interface INewsService
    {
        /// <summary>
        /// Загружает новости из API.
        /// </summary>
        /// <param name="lastIndex">Индекс последней загруженной новости. Используется для пагинации.</param>
        /// <param name="destination">Назначение новости.</param>
        /// <param name="newsType">Тип новости.</param>
        /// <param name="utmSource">Источник URL.</param>
        /// <param name="cancellationToken">Токен отмены.</param>
        /// <returns>Список новостей.</returns>
        Task<TryResult<IReadOnlyCollection<NewsDto>>> GetAsync(int lastIndex, NewsDestinationType destination, NewsType newsType, string utmSource, CancellationToken cancellationToken = default);
    }
}
