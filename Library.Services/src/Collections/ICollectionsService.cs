using Library.Domain.DTO;
using Library.Infrastructure;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Library.Services.Collections
{
    /// <summary>
    /// Предоставляет методы для получения списка личных коллекций артефактов.
    /// </summary>
    public interface ICollectionsService
    {
        /// <summary>
        /// Получает список коллекций, которые создал данный пользователь.
        /// </summary>
        /// <param name="token">Токен доступа.</param>
        /// <param name="cancellationToken">Токен отмены.</param>
        /// <returns>Список коллекций.</returns>
        Task<TryResult<IReadOnlyCollection<CollectionDto>>> GetCollectionsAsync(string token, CancellationToken cancellationToken = default);

        /// <summary>
        /// Получает коллекцию пользователя.
        /// </summary>
        /// <param name="token">Токен доступа.</param>
        /// <param name="collectionId">Идентификатор коллекции.</param>
        /// <param name="cancellationToken">Токен отмены.</param>
        /// <returns>Коллекция пользователя.</returns>
        Task<TryResult<CollectionDto>> GetCollectionAsync(string token, int collectionId, CancellationToken cancellationToken = default);

        /// <summary>
        /// Получает список информационных данных о коллекциях, которые создал данный пользователь.
        /// </summary>
        /// <param name="token">Токен доступа.</param>
        /// <param name="cancellationToken">Токен отмены.</param>
        /// <returns>Список информационных данных о коллекциях.</returns>
        Task<TryResult<IReadOnlyCollection<CollectionInfoDto>>> GetCollectionsInfoAsync(string token, CancellationToken cancellationToken = default);

        /// <summary>
        /// Получает информационные данные о коллекции.
        /// </summary>
        /// <param name="token">Токен доступа.</param>
        /// <param name="collectionId">Идентификатор коллекции.</param>
        /// <param name="cancellationToken">Токен отмены.</param>
        /// <returns>Информационные данные о коллекции.</returns>
        Task<TryResult<CollectionInfoDto>> GetCollectionInfoAsync(string token, int collectionId, CancellationToken cancellationToken = default);

        /// <summary>
        /// Добавляет новую коллекцию.
        /// </summary>
        /// <param name="token">Токен доступа.</param>
        /// <param name="collectionName">Имя коллекции.</param>
        /// <param name="cancellationToken">Токен отмены.</param>
        /// <returns>Созданная коллекция.</returns>
        Task<TryResult<CollectionDto>> AddCollectionAsync(string token, string collectionName, CancellationToken cancellationToken = default);

        /// <summary>
        /// Редактирует коллекцию.
        /// </summary>
        /// <param name="token">Токен доступа.</param>
        /// <param name="collectionId">Идентификатор коллекции.</param>
        /// <param name="collectionName">Имя коллекции.</param>
        /// <param name="cancellationToken">Токен отмены.</param>
        /// <returns>Отредактированная коллекция.</returns>
        Task<TryResult<CollectionDto>> EditCollectionAsync(string token, int collectionId, string collectionName, CancellationToken cancellationToken = default);

        /// <summary>
        /// Удаляет коллекцию.
        /// </summary>
        /// <param name="token">Токен доступа.</param>
        /// <param name="collectionId">Идентификатор коллекции.</param>
        /// <param name="cancellationToken">Токен отмены.</param>
        /// <returns>Успех или провал.</returns>
        Task<TryResult> DeleteCollectionAsync(string token, int collectionId, CancellationToken cancellationToken = default);

        /// <summary>
        /// Добавляет публичный идентификатор для коллекции.
        /// </summary>
        /// <param name="token">Токен доступа.</param>
        /// <param name="collectionId">Идентификатор коллекции.</param>
        /// <param name="cancellationToken">Токен отмены.</param>
        Task<TryResult<CollectionDto>> AddShareCollectionAsync(string token, int collectionId, CancellationToken cancellationToken = default);

        /// <summary>
        /// Удаляет публичный идентификатор для коллекции.
        /// </summary>
        /// <param name="token">Токен доступа.</param>
        /// <param name="collectionId">Идентификатор коллекции.</param>
        /// <param name="cancellationToken">Токен отмены.</param>
        Task<TryResult<CollectionDto>> DeleteShareCollectionAsync(string token, int collectionId, CancellationToken cancellationToken = default);

        /// <summary>
        /// Добавляет идентификатор доступа для коллекции.
        /// </summary>
        /// <param name="token">Токен доступа.</param>
        /// <param name="collectionId">Идентификатор коллекции.</param>
        /// <param name="cancellationToken">Токен отмены.</param>
        Task<TryResult<CollectionDto>> AddAccessCollectionAsync(string token, int collectionId, CancellationToken cancellationToken = default);

        /// <summary>
        /// Удаляет идентификатор доступа для коллекции.
        /// </summary>
        /// <param name="token">Токен доступа.</param>
        /// <param name="collectionId">Идентификатор коллекции.</param>
        /// <param name="cancellationToken">Токен отмены.</param>
        Task<TryResult> DeleteAccessCollectionAsync(string token, int collectionId, CancellationToken cancellationToken = default);

        /// <summary>
        /// Добавляет идентификатор для копирования коллекции.
        /// </summary>
        /// <param name="token">Токен доступа.</param>
        /// <param name="collectionId">Идентификатор коллекции.</param>
        /// <param name="cancellationToken">Токен отмены.</param>
        /// <returns>Коллекция с измененным идентификатором копирования.</returns>
        Task<TryResult<CollectionDto>> AddCopyCollectionAsync(string token, int collectionId, CancellationToken cancellationToken = default);

        /// <summary>
        /// Добавляет элемент в коллекцию артефактов.
        /// </summary>
        /// <param name="token">Токен доступа.</param>
        /// <param name="collectionId">Идентификатор коллекции артефактов.</param>
        /// <param name="itemId">Идентификатор добавляемого предмета.</param>
        /// <param name="cancellationToken">Токен отмены.</param>
        /// <returns>Данные о добавленном элементе коллекции.</returns>
        Task<TryResult<CollectionItemDto>> AddItemCollectionAsync(string token, int collectionId, string itemId, CancellationToken cancellationToken = default);

        /// <summary>
        /// Удаляет элемент из коллекции артефактов.
        /// </summary>
        /// <param name="token">Токен доступа.</param>
        /// <param name="collectionId">Идентификатор коллекции артефактов.</param>
        /// <param name="itemId">Идентификатор удаляемого предмета.</param>
        /// <param name="cancellationToken">Токен отмены.</param>
        /// <returns>Коллекция артефактов.</returns>
        Task<TryResult<CollectionDto>> DeleteItemCollectionAsync(string token, int collectionId, string itemId, CancellationToken cancellationToken = default);

        /// <summary>
        /// Удаляет все элементы из коллекции артефактов.
        /// </summary>
        /// <param name="token">Токен доступа.</param>
        /// <param name="collectionId">Идентификатор коллекция артефактов.</param>
        /// <param name="cancellationToken">Токен отмены.</param>
        /// <returns>Коллекция артефактов.</returns>
        Task<TryResult<CollectionDto>> DeleteAllItemsCollectionAsync(string token, int collectionId, CancellationToken cancellationToken = default);
    }
}
