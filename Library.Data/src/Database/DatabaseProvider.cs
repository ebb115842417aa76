using Library.Infrastructure.Extensions;
using System;
using System.Data.SQLite;
using System.IO;
using System.Threading.Tasks;

namespace Library.Data.Database
{
    /// <summary>
    /// The SQLite file of the library under the local application data folder of the given name.
    /// </summary>
    public class DatabaseProvider : IDatabase
    {
        private const string FileName = "library.db";

        /// <summary>
        /// Raised when the tables change; a file of another version is made anew.
        /// </summary>
        private const int SchemaVersion = 1;

        private const string Schema = @"
CREATE TABLE Vendors (Id INTEGER PRIMARY KEY, Name TEXT, EnglishName TEXT, Url TEXT, Touches INTEGER NOT NULL);
CREATE TABLE Categories (Id INTEGER PRIMARY KEY, Name TEXT, EnglishName TEXT, CategoryId INTEGER, UserIndex INTEGER, Type INTEGER NOT NULL);
CREATE TABLE Items (Id TEXT PRIMARY KEY, Name TEXT, EnglishName TEXT, Url TEXT, VendorId INTEGER NOT NULL, ItemType INTEGER NOT NULL,
    ItemForm INTEGER NOT NULL, ItemRender INTEGER NOT NULL, ItemMapping INTEGER NOT NULL, ItemMaterials TEXT, CategoryId INTEGER NOT NULL,
    Description TEXT, ForRegistered INTEGER NOT NULL, IsProfessional INTEGER NOT NULL, IsActive INTEGER NOT NULL, IsOnModeration INTEGER NOT NULL,
    IsOwned INTEGER NOT NULL, CreatedAt DATETIME NOT NULL, CreatedBy TEXT, Version INTEGER NOT NULL, Hash TEXT, Price NUMERIC, Size INTEGER NOT NULL,
    Dimensions TEXT, Grade INTEGER NOT NULL, TrianglesNumber INTEGER NOT NULL, State INTEGER NOT NULL, Touches INTEGER NOT NULL,
    AdditionalImages TEXT, CustomProps TEXT);
CREATE TABLE Collections (Id INTEGER PRIMARY KEY, Name TEXT, IsFixed INTEGER NOT NULL, IsShareLocked INTEGER NOT NULL, IsAddItemLocked INTEGER NOT NULL,
    IsDeleteItemLocked INTEGER NOT NULL, CanBeShared INTEGER NOT NULL, CreatedAt DATETIME NOT NULL, UpdatedAt DATETIME NOT NULL, OwnerName TEXT);
CREATE TABLE CollectionItems (ItemId TEXT NOT NULL, CollectionId INTEGER NOT NULL, CreatedAt TEXT, PRIMARY KEY (CollectionId, ItemId));";

        private readonly string _filePath;

        public DatabaseProvider(string appDataFolderName)
        {
            var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), appDataFolderName);
            _filePath = Path.Combine(folder, FileName);
        }

        public bool IsDataBaseInitialized { get; private set; }

        public bool IsDataBaseRecreated { get; private set; }

        /// <summary>
        /// Opens the file, or makes it anew with the tables when it is missing, of another version or unreadable.
        /// </summary>
        public async Task InitializeDatabaseAsync()
        {
            Path.GetDirectoryName(_filePath).CreateDirectoryIfMissing();
            if (await GetSchemaVersionAsync().ConfigureAwait(false) != SchemaVersion)
            {
                await RemoveFileDbAsync().ConfigureAwait(false);
                using (var connection = await OpenAsync().ConfigureAwait(false))
                using (var command = new SQLiteCommand(Schema + $"PRAGMA user_version = {SchemaVersion};", connection))
                {
                    await command.ExecuteNonQueryAsync().ConfigureAwait(false);
                }

                IsDataBaseRecreated = true;
            }

            IsDataBaseInitialized = true;
        }

        public Task<SQLiteConnection> GetConnectionAsync() =>
            Task.FromResult(new SQLiteConnection($"Data Source={_filePath};Pooling=False;Default Timeout=30"));

        public Task DisableDatabaseAsync()
        {
            IsDataBaseInitialized = false;
            return Task.CompletedTask;
        }

        public Task RemoveFileDbAsync()
        {
            _filePath.RemoveFileSafe();
            return Task.CompletedTask;
        }

        private async Task<long?> GetSchemaVersionAsync()
        {
            if (!File.Exists(_filePath)) return null;

            try
            {
                using (var connection = await OpenAsync().ConfigureAwait(false))
                using (var command = new SQLiteCommand("PRAGMA user_version;", connection))
                {
                    return (long)await command.ExecuteScalarAsync().ConfigureAwait(false);
                }
            }
            catch (SQLiteException)
            {
                return null;
            }
        }

        private async Task<SQLiteConnection> OpenAsync()
        {
            var connection = await GetConnectionAsync().ConfigureAwait(false);
            await connection.OpenAsync().ConfigureAwait(false);
            return connection;
        }
    }
}
