using Library.Analytics.Logger;
using Library.Data.Database;
using Library.Domain.Entities;
using Library.Infrastructure;

using System.Collections.Generic;
using System.Threading.Tasks;

namespace Library.Data.Repository.Items
{
    public class ItemsRepository : RepositoryBase, IItemsRepository
    {
        private const string Columns = @"Id, Name, EnglishName, Url, VendorId, ItemType, ItemForm, ItemRender, ItemMapping, ItemMaterials, CategoryId, Description,
ForRegistered, IsProfessional, IsActive, IsOnModeration, IsOwned, CreatedAt, CreatedBy, Version, Hash, Price, Size, Dimensions, Grade, TrianglesNumber,
State, Touches, AdditionalImages, CustomProps";

        public ItemsRepository(ILogger logger, IDatabase database)
            : base(logger, database)
        {
        }

        public Task<TryResult<IEnumerable<Item>>> GetItemsAsync() =>
            QueryAsync<Item>($"SELECT {Columns} FROM Items;");

        public Task<TryResult<IEnumerable<Item>>> GetItemsByIdAsync(IEnumerable<string> ids) =>
            QueryAsync<Item>($"SELECT {Columns} FROM Items WHERE Id IN @{nameof(ids)};", new { ids });

        public Task<TryResult> AddItemAsync(Item item) =>
            ExecuteAsync($@"
INSERT INTO Items ({Columns}) VALUES (
@Id, @Name, @EnglishName, @Url, @VendorId, @ItemType, @ItemForm, @ItemRender, @ItemMapping, @ItemMaterials, @CategoryId, @Description,
@ForRegistered, @IsProfessional, @IsActive, @IsOnModeration, @IsOwned, @CreatedAt, @CreatedBy, @Version, @Hash, @Price, @Size, @Dimensions, @Grade, @TrianglesNumber,
@State, @Touches, @AdditionalImages, @CustomProps);", item);

        /// <summary>
        /// The row is chosen by the item's Id.
        /// </summary>
        public Task<TryResult> UpdateItemAsync(Item item) =>
            ExecuteAsync(@"
UPDATE Items
SET Name = @Name, EnglishName = @EnglishName, Url = @Url, VendorId = @VendorId, ItemType = @ItemType, ItemForm = @ItemForm, ItemRender = @ItemRender,
ItemMapping = @ItemMapping, ItemMaterials = @ItemMaterials, CategoryId = @CategoryId, Description = @Description, ForRegistered = @ForRegistered,
IsProfessional = @IsProfessional, IsActive = @IsActive, IsOnModeration = @IsOnModeration, IsOwned = @IsOwned, CreatedAt = @CreatedAt,
CreatedBy = @CreatedBy, Version = @Version, Hash = @Hash, Price = @Price, Size = @Size, Dimensions = @Dimensions, Grade = @Grade,
TrianglesNumber = @TrianglesNumber, State = @State, Touches = @Touches, AdditionalImages = @AdditionalImages, CustomProps = @CustomProps
WHERE Id = @Id;", item);

        public Task<TryResult> DeleteItemAsync(string id) =>
            ExecuteAsync($"DELETE FROM Items WHERE Id = @{nameof(id)};", new { id });
    }
}
