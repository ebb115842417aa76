using System.Data.SQLite;
using System.Threading.Tasks;

namespace Library.Data.Database
{
    public interface IDatabase
    {
        bool IsDataBaseInitialized { get; }

        /// <summary>
        /// True when the database file had to be made anew, so what it held (download states among it) is lost.
        /// </summary>
        bool IsDataBaseRecreated { get; }

        /// <summary>
        /// A new connection, not opened; the caller opens and disposes it.
        /// </summary>
        Task<SQLiteConnection> GetConnectionAsync();

        /// <summary>
        /// Stops the use of the database until it is initialised again.
        /// </summary>
        Task DisableDatabaseAsync();

        Task RemoveFileDbAsync();
    }
}
