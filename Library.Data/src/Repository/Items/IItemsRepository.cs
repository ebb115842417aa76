using Library.Domain.Entities;
using Library.Infrastructure;

using System.Collections.Generic;
using System.Threading.Tasks;

namespace Library.Data.Repository.Items;

public interface IItemsRepository
{
    Task<TryResult<IEnumerable<Item>>> GetItemsAsync();
    Task<TryResult<IEnumerable<Item>>> GetItemsByIdAsync(IEnumerable<string> ids);
    Task<TryResult> AddItemAsync(Item item);
    Task<TryResult> UpdateItemAsync(Item item);
    Task<TryResult> DeleteItemAsync(string id);
}
