using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Library.Domain.DTO;
using Library.Infrastructure;

namespace Library.Services.Vendors
{
    /// <summary>
    /// Представляет методы для получения списка компаний.
    /// </summary>
    public interface IVendorsService
    {
        /// <summary>
        /// Получает список компаний.
        /// </summary>
        /// <param name="token">Токен доступа.</param>
        /// <param name="cancellationToken">Токен отмены.</param>
        /// <returns>Список компаний.</returns>
        Task<TryResult<IReadOnlyCollection<VendorDto>>> GetAsync(string token = default, CancellationToken cancellationToken = default);
    }
}
