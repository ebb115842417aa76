/*
 * Read-only contract for vendors as VendorItem models, either as the full list or as one vendor by
 * int id.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Library.Domain.DTO;
using Library.Domain.Models;
using Library.Infrastructure;

namespace Library.Data.Providers.Vendors;

public interface IVendorsProvider : IBaseProvider<VendorDto>
{
    Task<TryResult<ICollection<VendorItem>>> GetItemsAsync();
    Task<TryResult<VendorItem>> GetItemByIdAsync(int id);
}
