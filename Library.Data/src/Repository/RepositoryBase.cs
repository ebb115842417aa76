/*
 * Shared base for the SQLite repositories: every helper runs through QueryInternalAsync. That
 * method checks the initialized flag, opens a new connection per call, runs the Dapper delegate,
 * disposes the connection, and turns any exception into a logged failed TryResult. ExecuteAsync
 * drops the row count, QueryAsync passes the rows through unchanged, and QueryAndGetFirstAsync
 * keeps only the first row.
 */
using Library.Analytics.Logger;
using Library.Data.Database;
using Library.Infrastructure;
using Library.Infrastructure.Extensions;

using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using System.Threading.Tasks;

using Dapper;

namespace Library.Data.Repository
{
    public abstract class RepositoryBase
    {
        /// <summary>
        /// Used only by LogWithTrack.
        /// </summary>
        private readonly ILogger _logger;

        protected readonly IDatabase Database;

        protected RepositoryBase(ILogger logger, IDatabase database)
        {
            _logger = logger;
            Database = database;
        }

        #region - 実行 -

        protected async Task<TryResult> ExecuteAsync(string query, object param = null)
        {
            var result = await QueryInternalAsync((con) =>
            {
                // Dapper's ExecuteAsync yields the affected-row count as an int.
                return con.ExecuteAsync(query, param);

            }).ConfigureAwait(false);

            // 影響した行数は無視する
            return result.ChangePayload();
        }

        protected async Task<TryResult<IEnumerable<TValue>>> QueryAsync<TValue>(string query, object param = null)
        {
            var result = await QueryInternalAsync((con) =>
            {
                return con.QueryAsync<TValue>(query, param);

            }).ConfigureAwait(false);

            // ハンドリングはしない
            return result;
        }

        protected async Task<TryResult<TValue>> QueryAndGetFirstAsync<TValue>(string query, object param = null)
        {
            var result = await QueryInternalAsync((con) =>
            {
                return con.QueryAsync<TValue>(query, param);

            }).ConfigureAwait(false);

            // An empty result gives default(TValue), for example null for a reference type.
            return result.ChangePayload(v => v.FirstOrDefault());
        }

        private async Task<TryResult<TValue>> QueryInternalAsync<TValue>(Func<SQLiteConnection, Task<TValue>> query)
        {
            // Checked before any connection is requested: it returns the default TryResult<TValue>
            // rather than a failure, and nothing is logged.
            if (!Database.IsDataBaseInitialized) return default(TryResult<TValue>);

            try
            {
                using (var con = await Database.GetConnectionAsync().ConfigureAwait(false))
                {
                    // The delegate always receives an open connection; the using block disposes it
                    // only after the awaited query finishes.
                    await con.OpenAsync().ConfigureAwait(false);
                    // The TValue result becomes a TryResult<TValue> through a conversion defined
                    // on that type.
                    return await query(con).ConfigureAwait(false);
                }
            }
            catch (Exception ex)
            {
                // Every exception from connecting, opening or querying is logged here before it
                // becomes a failed result.
                LogWithTrack(ex);
                return ex.ToFailedTryResult();
            }
        }

        #endregion

        #region - ロガー -

        protected void LogWithTrack(Exception exception)
        {
            _logger.LogWithTrack(exception, ExceptionType.SQLiteDB, true);
        }

        #endregion
    }
}
