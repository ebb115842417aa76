using Library.Domain.DTO;
using Library.Infrastructure;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Library.Services.Categories
{
    /// <summary>
    /// Предоставляет методы для списков категорий.
    /// </summary>
    public interface ICategoriesService
    {
        /// <summary>
        /// Получает список категорий.
        /// </summary>
        /// <param name="token">Токен доступа.</param>
        /// <param name="categoryId">Идентификатор категории, список дочерних которой будет извлечён. Если равен <see langword="null"/>, будет получен список верхнего уровня.</param>
        /// <param name="searchQuery">Строка поиска.</param>
        /// <param name="cancellationToken">Токен отмены.</param>
        /// <returns>Список категорий.</returns>
        Task<TryResult<IReadOnlyCollection<CategoryDto>>> GetAsync(string token = default, int? categoryId = default, string searchQuery = default, CancellationToken cancellationToken = default);

        /// <summary>
        /// Создаёт новую категорию.
        /// </summary>
        /// <param name="name">Имя категории, которое необходимо создать.</param>
        /// <param name="categoryId">Идентификатор категории.</param>
        /// <param name="token">Токен доступа.</param>
        /// <param name="cancellationToken">Токен отмены.</param>
        /// <returns>Успех или провал.</returns>
        Task<TryResult> CreateAsync(string name, int categoryId, string token = default, CancellationToken cancellationToken = default);
    }
}
