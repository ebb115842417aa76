/*
 * Storage contract for Vendor entities: list, fetch by id, add, update and delete. Unlike the
 * category repository, updating takes only the entity, with no separate id.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Library.Domain.Entities;
using Library.Infrastructure;

namespace Library.Data.Repository.Vendors;

public interface IVendorsRepository
{
    Task<TryResult<IEnumerable<Vendor>>> GetVendorsAsync();
    Task<TryResult<Vendor>> GetVendorByIdAsync(int id);
    Task<TryResult> AddVendorAsync(Vendor vendor);
    Task<TryResult> UpdateVendorAsync(Vendor vendor);
    Task<TryResult> DeleteVendorAsync(int id);
}
