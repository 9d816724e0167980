/*
 * Wraps a SQLite transaction that starts on the given connection as soon as the object is built;
 * Commit, Rollback and Dispose pass straight through to it.
 */
using System;
using System.Data.SQLite;
using FTM.Data.DF.Utils;

namespace FTM.Data.DF.SQLiteImpl
{
    public class SQLiteDQTransaction : IDQTransaction
    {
        private readonly SQLiteTransaction _transaction;

        public SQLiteDQTransaction(SQLiteConnection conn)
        {
            // A null connection throws before any transaction starts.
            if (conn == null)
            {
                throw new ArgumentNullException("conn");
            }

            this._transaction = conn.BeginTransaction();
        }

        public void Commit()
        {
            this._transaction?.Commit();
        }

        public void Rollback()
        {
            this._transaction.Rollback();
        }

        public void Dispose()
        {
            this._transaction?.Dispose();
        }
    }
}
