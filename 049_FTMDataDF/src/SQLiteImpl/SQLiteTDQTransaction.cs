/*
 * Keeps a SQLite transaction whose begin, commit, rollback and dispose all run inside the queue's
 * ExecuteSync, against the connection the queue supplies. Commit, Rollback and Dispose each clear
 * both fields after use, so the first of them ends the object and any later call finds a null
 * queue and does nothing.
 */
using System;
using System.Data.SQLite;
using FTM.Data.DF.SQLiteImpl;
using FTM.Data.DF.Utils;

namespace FTM.Data.DF.SQLiteImpl
{
    public class SQLiteTDQTransaction : IDQTransaction
    {
        private IDatabaseQueue _dbQueue;
        private SQLiteTransaction _transaction;

        public SQLiteTDQTransaction(IDatabaseQueue dbQueue)
        {
            if (dbQueue == null)
            {
                throw new ArgumentNullException("dbQueue");
            }

            this._dbQueue = dbQueue;
            // The transaction is stored from inside the lambda, because the connection is only
            // available there.
            this._dbQueue.ExecuteSync((conn) =>
            {
                this._transaction = conn.BeginTransaction();
            });
        }

        public void Commit()
        {
            this._dbQueue?.ExecuteSync((conn) =>
            {
                this._transaction.Commit();
                this._transaction = null;
                this._dbQueue = null;
            });
        }

        public void Rollback()
        {
            this._dbQueue?.ExecuteSync((conn) =>
            {
                this._transaction.Rollback();
                this._transaction = null;
                this._dbQueue = null;
            });
        }

        public void Dispose()
        {
            this._dbQueue?.ExecuteSync((conn) =>
            {
                this._transaction.Dispose();
                this._transaction = null;
                this._dbQueue = null;
            });
        }
    }
}
