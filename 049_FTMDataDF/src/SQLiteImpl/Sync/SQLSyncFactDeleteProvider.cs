/*
 * Records facts queued for deletion in Sync_FactDelete, one row per FtmId and AmtId pair together
 * with its owner, and lets callers read back or clear the AmtIds per owner. Writes and deletes run
 * inside ExecuteCommandSync. The AmtId lookup has a synchronous and an awaitable entry point, and
 * both delegate to GetAmtIdByOwnerAsyncImpl, so the query and its null-on-empty result are
 * identical. Failures inside each try are rethrown as DataIsNotAvailableException.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Threading.Tasks;
using FTM.Data.DF.DataObjectProvider;
using FTM.Data.DF.Sync;

namespace FTM.Data.DF.SQLiteImpl.Sync
{
    internal class SQLSyncFactDeleteProvider : SQLSyncProvider, ISyncFactDeleteProvider
    {
        public SQLSyncFactDeleteProvider(IDatabaseQueue dbQueue) : base(dbQueue)
        {
        }

        public override string TableName => "Sync_FactDelete";

        /// <summary>
        /// Uses SQLite's INSERT OR REPLACE, so a row that would break a uniqueness constraint of
        /// the table replaces the conflicting row instead of failing. Unlike the citation
        /// providers, the ids are not checked for blank values and no dates are stored.
        /// </summary>
        public void AddFact(string ftmId, string amtId, long ownerId)
        {
            try
            {
                this.ExecuteCommandSync(conn =>
                {
                    if (conn == null)
                    {
                        return;
                    }

                    var sql = $"INSERT OR REPLACE INTO {this.TableName} (FtmId, AmtId, OwnerId) values (?, ?, ?)";
                    var sqlCommand = this.GetSQLiteCommand(sql);

                    sqlCommand.Parameters.Add(new SQLiteParameter {Value = ftmId});
                    sqlCommand.Parameters.Add(new SQLiteParameter {Value = amtId});
                    sqlCommand.Parameters.Add(new SQLiteParameter {Value = ownerId});

                    sqlCommand.ExecuteNonQuery();
                });
            }
            catch (Exception ex)
            {
                throw new DataIsNotAvailableException("", ex);
            }
        }


        public List<string> GetAmtIdByOwner(long ownerId)
        {
            try
            {
                List<string> res = null;
                this.ExecuteCommandSync(conn =>
                {
                    if (conn == null)
                    {
                        return;
                    }

                    // res is read after ExecuteCommandSync returns and stays null when there is no
                    // connection or the owner has no rows.
                    res = this.GetAmtIdByOwnerAsyncImpl(conn, ownerId);
                });
                return res;
            }
            catch (Exception ex)
            {
                throw new DataIsNotAvailableException("", ex);
            }
        }

        /// <summary>
        /// Awaitable counterpart of GetAmtIdByOwner; exceptions surfacing from the awaited call are
        /// caught here and wrapped the same way.
        /// </summary>
        public async Task<List<string>> GetAmtIdByOwnerAsync(long ownerId)
        {
            try
            {
                List<string> res = null;
                await ExecuteCommandAsync(conn =>
                {
                    if (conn == null)
                    {
                        return;
                    }

                    res = this.GetAmtIdByOwnerAsyncImpl(conn, ownerId);
                });
                return res;
            }
            catch (Exception ex)
            {
                throw new DataIsNotAvailableException("", ex);
            }
        }

        /// <summary>
        /// Builds the query with GetSQLiteCommand and returns all AmtIds for the owner, or null
        /// when there are none. It runs synchronously, and both the sync and async entry points
        /// call it from inside their command lambda.
        /// </summary>
        private List<string> GetAmtIdByOwnerAsyncImpl(SQLiteConnection conn, long ownerId)
        {
            List<string> ret = null;

            var sql = $"SELECT AmtId FROM {this.TableName} WHERE OwnerId = ?";
            var sqlCommand = this.GetSQLiteCommand(sql);

            var param = new SQLiteParameter {Value = ownerId};
            sqlCommand.Parameters.Add(param);

            using (var sqlReader = sqlCommand.ExecuteReader())
            {
                if (sqlReader.Read())
                {
                    ret = new List<string>();
                    do
                    {
                        ret.Add(sqlReader.GetString(0));
                    } while (sqlReader.Read());
                }
            }
            return ret;
        }

        /// <summary>
        /// Removes every row in the table, with no owner filter.
        /// </summary>
        public void DeleteAll()
        {
            try
            {
                this.ExecuteCommandSync(conn =>
                {
                    if (conn == null)
                    {
                        return;
                    }

                    var sql = $"DELETE FROM {this.TableName}";
                    var sqlCommand = this.GetSQLiteCommand(sql);
                    sqlCommand.ExecuteNonQuery();
                });
            }
            catch (Exception ex)
            {
                throw new DataIsNotAvailableException("", ex);
            }
        }

        /// <summary>
        /// Clears the rows of one owner only; rows queued for other owners remain.
        /// </summary>
        public void DeleteItemsByOwner(long ownerId)
        {
            try
            {
                this.ExecuteCommandSync(conn =>
                {
                    if (conn == null)
                    {
                        return;
                    }

                    var sql = $"DELETE FROM {this.TableName} WHERE OwnerId = ?";
                    var sqlCommand = this.GetSQLiteCommand(sql);

                    sqlCommand.Parameters.Add(new SQLiteParameter {Value = ownerId});
                    sqlCommand.ExecuteNonQuery();
                });
            }
            catch (Exception ex)
            {
                throw new DataIsNotAvailableException("", ex);
            }
        }
    }
}
