using Library.Analytics.Logger;
using Library.Data.Database;
using Library.Domain.Entities;
using Library.Infrastructure;

using System.Collections.Generic;
using System.Threading.Tasks;

namespace Library.Data.Repository.Vendors
{
    public class VendorsRepository : RepositoryBase, IVendorsRepository
    {
        private const string Columns = "Id, Name, EnglishName, Url, Touches";

        public VendorsRepository(ILogger logger, IDatabase database)
            : base(logger, database)
        {
        }

        public Task<TryResult<IEnumerable<Vendor>>> GetVendorsAsync() =>
            QueryAsync<Vendor>($"SELECT {Columns} FROM Vendors;");

        public Task<TryResult<Vendor>> GetVendorByIdAsync(int id) =>
            QueryAndGetFirstAsync<Vendor>($"SELECT {Columns} FROM Vendors WHERE Id = @{nameof(id)};", new { id });

        public Task<TryResult> AddVendorAsync(Vendor vendor) =>
            ExecuteAsync($"INSERT INTO Vendors ({Columns}) VALUES (@Id, @Name, @EnglishName, @Url, @Touches);", vendor);

        /// <summary>
        /// The row is chosen by the vendor's Id.
        /// </summary>
        public Task<TryResult> UpdateVendorAsync(Vendor vendor) =>
            ExecuteAsync("UPDATE Vendors SET Name = @Name, EnglishName = @EnglishName, Url = @Url, Touches = @Touches WHERE Id = @Id;", vendor);

        public Task<TryResult> DeleteVendorAsync(int id) =>
            ExecuteAsync($"DELETE FROM Vendors WHERE Id = @{nameof(id)};", new { id });
    }
}
