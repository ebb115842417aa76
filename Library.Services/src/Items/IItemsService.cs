using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Library.Domain.DTO;
using Library.Domain.Enums;
using Library.Domain.Models;
using Library.Infrastructure;
using Library.Services.Items.Data;

namespace Library.Services.Items
{
    /// <summary>
    /// Предоставляет методы для получения списка артефактов.
    /// </summary>
    public interface IItemsService
    {
        /// <summary>
        /// Получает информацию об артефактах.
        /// </summary>
        /// <param name="token">Токен доступа.</param>
        /// <param name="categoryId">Идентификатор категории артефактов. Если равен null, возвращает информацию о всех артефактах.</param>
        /// <param name="cancellationToken">Токен отмены.</param>
        /// <returns>Информация об артефактах.</returns>
        Task<TryResult<InfoDto>> GetInfoAsync(string token = default, int? categoryId = default, CancellationToken cancellationToken = default);

        /// <summary>
        /// Получает часть списка артефактов.
        /// </summary>
        /// <param name="page">Часть списка.</param>
        /// <param name="token">Токен доступа.</param>
        /// <param name="categoryId">Идентификатор категории артефактов. Если равен null, возвращает все артефакты без фильтрации.</param>
        /// <param name="cancellationToken">Токен отмены.</param>
        /// <returns>Список данных об артефактах.</returns>
        Task<TryResult<IReadOnlyCollection<ItemDto>>> GetPartAsync(int page, string token = default, int? categoryId = default, CancellationToken cancellationToken = default);

        /// <summary>
        /// Получает список артефактов, которые сохранил данный пользователь.
        /// </summary>
        /// <param name="token">Токен доступа.</param>
        /// <param name="categoryId">Идентификатор категории артефактов. Если равен null, то возвращает все артефакты пользователя без фильтрации.</param>
        /// <param name="cancellationToken">Токен отмены.</param>
        /// <returns>Список данных об артефактах.</returns>
        Task<TryResult<IReadOnlyCollection<ItemDto>>> GetOwnedAsync(string token = default, int? categoryId = default, CancellationToken cancellationToken = default);

        /// <summary>
        /// Получает список артефактов, подпадающих под параметры поиска. Поиск ведётся по имени артефакта.
        /// </summary>
        /// <param name="token">Токен доступа.</param>
        /// <param name="categoryId">Идентификатор категории артефактов. Если равен null, возвращает все артефакты без фильтрации по категории.</param>
        /// <param name="searchQuery">Строка поиска.</param>
        /// <param name="colorIndexes">Индексы цветов.</param>
        /// <param name="cancellationToken">Токен отмены.</param>
        /// <returns>Список данных об артефактах.</returns>
        Task<TryResult<IReadOnlyCollection<ItemSearchDto>>> SearchAsync(string token = default, int? categoryId = default, string searchQuery = default, int[] colorIndexes = default, CancellationToken cancellationToken = default);

        /// <summary>
        /// Получает артефакт.
        /// </summary>
        /// <param name="id">Идентификатор артефакта.</param>
        /// <param name="token">Токен доступа.</param>
        /// <param name="cancellationToken">Токен отмены.</param>
        /// <returns>Данные об артефакте.</returns>
        Task<TryResult<ItemDto>> GetItemAsync(string id, string token = default, CancellationToken cancellationToken = default);

        /// <summary>
        /// Получает теги артефакта.
        /// </summary>
        /// <param name="token">Токен доступа.</param>
        /// <param name="id">Идентификатор артефакта.</param>
        /// <param name="cancellationToken">Токен отмены.</param>
        /// <returns>Теги артефакта.</returns>
        Task<TryResult<ItemTagsDto>> GetItemTagsAsync(string id, string token = default, CancellationToken cancellationToken = default);

        /// <summary>
        /// Получает модель артефакта.
        /// </summary>
        /// <param name="id">Идентификатор артефакта.</param>
        /// <param name="token">Токен доступа.</param>
        /// <param name="cancellationToken">Токен отмены.</param>
        /// <returns>Модель артефакта.</returns>
        Task<TryResult<ItemModelDto>> GetItemLinkAsync(string id, string token = default, CancellationToken cancellationToken = default);

        /// <summary>
        /// Проверяет, есть ли в базе артефакт с данным именем и категорией артефактов.
        /// </summary>
        /// <param name="token">Токен доступа.</param>
        /// <param name="name">Имя артефакта.</param>
        /// <param name="categoryId">Идентификатор категории артефактов.</param>
        /// <param name="cancellationToken">Токен отмены.</param>
        /// <returns>Существует ли артефакт с указанных параметрами.</returns>
        Task<TryResult<ItemExistDto>> IsItemExistAsync(string name, int categoryId, string token = default, CancellationToken cancellationToken = default);

        /// <summary>
        /// Загружает артефакт.
        /// </summary>
        /// <param name="item">Объект с данными об отправляемом артефакте.</param>
        /// <param name="token">Токен доступа.</param>
        /// <param name="existedItemId">Идентификатор обновляемого артефакта. Если равен null, то загружает новый артефакт.</param>
        /// <param name="progress">Обработчик хода выполнения операции.</param>
        /// <param name="cancellationToken">Токен отмены.</param>
        /// <returns>Загруженный артефакт.</returns>
        Task<TryResult<ItemDto>> UploadItemAsync(UploaderModelItem item, string token = default, string existedItemId = default, Action<UploadItemProgress> progress = default, CancellationToken cancellationToken = default);

        /// <summary>
        /// Удаляет артефакт.
        /// </summary>
        /// <param name="itemId">Идентификатор артефакта.</param>
        /// <param name="token">Токен доступа.</param>
        /// <param name="cancellationToken">Токен отмены.</param>
        /// <returns>Успех или провал.</returns>
        Task<TryResult> DeleteItemAsync(string itemId, string token = default, CancellationToken cancellationToken = default);

        /// <summary>
        /// Получает статус голосования для артефакта.
        /// </summary>
        /// <param name="itemId">Идентификатор артефакта.</param>
        /// <param name="token">Токен доступа.</param>
        /// <param name="cancellationToken">Токен отмены.</param>
        /// <returns>Голос, отданный пользователем.</returns>
        Task<TryResult<ItemVotingStatusDto>> GetVotingStatusAsync(string itemId, string token = default, CancellationToken cancellationToken = default);

        /// <summary>
        /// Голосует за артефакт.
        /// </summary>
        /// <param name="itemId">Идентификатор артефакта.</param>
        /// <param name="direction">Направление голоса.</param>
        /// <param name="token">Токен доступа.</param>
        /// <param name="cancellationToken">Токен отмены.</param>
        /// <returns>Голос, отданный пользователем.</returns>
        Task<TryResult<ItemVotingStatusDto>> VoteAsync(string itemId, ItemVoteDirection direction, string token = default, CancellationToken cancellationToken = default);
    }
}
