using System;
using System.Threading;
using System.Threading.Tasks;
using Library.Infrastructure;

namespace Library.Services.Network
{
    /// <summary>
    /// Представляет методы для загрузки файлов на стороне клиента.
    /// </summary>
    public interface IFileDownloader
    {
        /// <summary>
        /// Пытается загрузить файл по данному адресу.
        /// </summary>
        /// <param name="address">Адрес для загрузки файла.</param>
        /// <param name="fileName">Путь и имя файла.</param>
        /// <param name="replaceFile">True, если существующий файл необходимо заменить.</param>
        /// <param name="progressChangedCallback">Обработчик прогресса выполнения.</param>
        /// <param name="cancellationToken">Токен отмены.</param>
        /// <returns>Успех или ошибка.</returns>
        Task<TryResult> TryDownloadFileAsync(string address, string fileName, bool replaceFile = true, IProgress<int> progressChangedCallback = default, CancellationToken cancellationToken = default);
    }
}
