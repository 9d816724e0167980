using System;

namespace FTM.Shared
{
    /// <summary>
    /// Wraps a process in a transaction wherein all database operations are
    /// grouped together and can be committed, or rolled back in case of an error.
    /// The transaction itself is created by the action set through
    /// SetTransactionInitiationAction.
    /// </summary>
    public class FtmTransactionScope : IDisposable
    {
        private static Func<bool, bool, int?, dynamic> sBeginTransactionAction;

        private dynamic _transaction;

        private bool _disposedValue;

        public static void SetTransactionInitiationAction(Func<bool, bool, int?, dynamic> action)
        {
            sBeginTransactionAction = action;
        }

        public FtmTransactionScope()
            :this(true)
        {
        }

        public FtmTransactionScope(bool openBoundary)
            :this(openBoundary, false, null)
        {
        }

        public FtmTransactionScope(bool openBoundary, bool checkForeignKeysBeforeCommit, int? scopeTableId)
        {
            // SetTransactionInitiationAction must be called before any scope is built. Otherwise
            // the null delegate throws here.
            _transaction = sBeginTransactionAction(openBoundary, checkForeignKeysBeforeCommit, scopeTableId);
        }

        public void Complete()
        {
            // Clearing the field makes later Complete, Rollback or Dispose calls do nothing. Only
            // the first Complete or Rollback reaches the transaction.
            _transaction?.Commit();
            _transaction = null;
        }

        public void Rollback()
        {
            _transaction?.Rollback();
            _transaction = null;
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                // A scope disposed without Complete or Rollback disposes the still-open
                // transaction. The outcome is then up to that object.
                if (disposing && _transaction != null)
                {
                    _transaction.Dispose();
                    _transaction = null;
                }

                _disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
    }
}
