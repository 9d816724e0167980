/*
 * Deletes weblink sync rows from the Sync_Weblink table by owner id. The single method runs its
 * delete through ExecuteCommandSync and skips it when the connection is null. OutOfMemoryException
 * passes through unchanged, and every other exception is wrapped in DataIsNotAvailableException
 * with a message that names the method.
 */
using System;
using System.Data.SQLite;
using FTM.Data.DF.DataObjectProvider;
using FTM.Data.DF.Sync;

namespace FTM.Data.DF.SQLiteImpl.Sync
{
    /// <summary>
    /// SyncWeblinkProvider for SQLite database
    /// </summary>
    internal class SQLSyncWeblinkProvider : SQLSyncProvider, ISyncWeblinkProvider
    {
        /// <summary>
        /// Creates new instance of SQLite SyncWeblinkProvider
        /// </summary>
        /// <param name="dbQueue">Database queue to be used by the new provider</param>
        public SQLSyncWeblinkProvider(IDatabaseQueue dbQueue) :
            base(dbQueue)
        { }

        /// <see cref="SQLSyncProvider.TableName"/>
        public override string TableName { get { return "Sync_Weblink"; } }

        /// <see cref="ISyncWeblinkProvider.DeleteItemsByOwner"/>
        public void DeleteItemsByOwner(long ownerId)
        {
            try
            {
                this.ExecuteCommandSync((conn) =>
                {
                    if (conn == null) { return; }
                    // Removes all rows of the owner; an owner with no rows leaves the table
                    // unchanged and raises no error.
                    string commandText = "DELETE FROM " + TableName + " WHERE OwnerId = ?";
                    SQLiteCommand command = GetSQLiteCommand(commandText);
                    command.Parameters.Add(new SQLiteParameter() { Value = ownerId });
                    command.ExecuteNonQuery();
                });
            }
            catch (OutOfMemoryException)
            {
                // OutOfMemoryException is rethrown as it is. Its catch has to come before the
                // general one, which would otherwise wrap it as well.
                throw;
            }
            catch (Exception e)
            {
                throw new DataIsNotAvailableException("SQLSyncWeblinkProvider::DeleteItemsByOwner has been failed", e);
            }
        }
    }
}
