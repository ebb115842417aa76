/*
 * Storage contract for Category entities: list them, fetch one by int id, add, update by id, or
 * delete by id, with each outcome wrapped in TryResult.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Library.Domain.Entities;
using Library.Infrastructure;

namespace Library.Data.Repository.Categories;

public interface ICategoriesRepository
{
    Task<TryResult<IEnumerable<Category>>> GetCategoriesAsync();
    Task<TryResult<Category>> GetCategoryByIdAsync(int id);
    Task<TryResult> AddCategoryAsync(Category category);
    Task<TryResult> UpdateCategoryAsync(int id, Category category);
    Task<TryResult> DeleteCategoryAsync(int id);
}
