using Library.Analytics.Logger;
using Library.Data.Database;
using Library.Domain.Entities;
using Library.Infrastructure;

using System.Collections.Generic;
using System.Threading.Tasks;

namespace Library.Data.Repository.Categories
{
    public class CategoriesRepository : RepositoryBase, ICategoriesRepository
    {
        private const string Columns = "Id, Name, EnglishName, CategoryId, UserIndex, Type";

        public CategoriesRepository(ILogger logger, IDatabase database)
            : base(logger, database)
        {
        }

        public Task<TryResult<IEnumerable<Category>>> GetCategoriesAsync() =>
            QueryAsync<Category>($"SELECT {Columns} FROM Categories;");

        public Task<TryResult<Category>> GetCategoryByIdAsync(int id) =>
            QueryAndGetFirstAsync<Category>($"SELECT {Columns} FROM Categories WHERE Id = @{nameof(id)};", new { id });

        public Task<TryResult> AddCategoryAsync(Category category) =>
            ExecuteAsync($"INSERT INTO Categories ({Columns}) VALUES (@Id, @Name, @EnglishName, @CategoryId, @UserIndex, @Type);", category);

        /// <summary>
        /// The row is chosen by the id argument; category.Id is not used.
        /// </summary>
        public Task<TryResult> UpdateCategoryAsync(int id, Category category) =>
            ExecuteAsync($@"
UPDATE Categories
SET Name = @Name, EnglishName = @EnglishName, CategoryId = @CategoryId, UserIndex = @UserIndex, Type = @Type
WHERE Id = @{nameof(id)};", new
            {
                id,
                category.Name,
                category.EnglishName,
                category.CategoryId,
                category.UserIndex,
                category.Type
            });

        public Task<TryResult> DeleteCategoryAsync(int id) =>
            ExecuteAsync($"DELETE FROM Categories WHERE Id = @{nameof(id)};", new { id });
    }
}
