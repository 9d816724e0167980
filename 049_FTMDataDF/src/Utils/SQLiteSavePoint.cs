/*
 * Wraps an SQLite savepoint. The constructor opens it and Commit releases it. Dispose without a
 * prior Commit rolls back every change made since the savepoint opened, then releases it.
 */
using System;
using System.Data.SQLite;

namespace FTM.Data.DF.Utils
{
	public class SQLiteSavePoint : IDisposable
	{
		private SQLiteConnection _conn;
		private string _name;
		private bool _isReleased;

		public SQLiteSavePoint(SQLiteConnection conn)
		{
			_conn = conn;

			// A fresh GUID name keeps nested savepoints on one connection apart.
			_name = Guid.NewGuid().ToString("N");
			using (var tranCommand = _conn.CreateCommand())
			{
				tranCommand.CommandText = "SAVEPOINT SP_" + _name;
				tranCommand.ExecuteNonQuery();
			}
		}

		public void Commit()
		{
			// A second Commit does nothing, and a Commit after a Dispose that rolled back throws.
			if (_isReleased)
				return;
			if (_disposedValue)
				throw new ObjectDisposedException(nameof(SQLiteSavePoint));

			using (var tranCommit = _conn.CreateCommand())
			{
				tranCommit.CommandText = "RELEASE SP_" + _name;
				tranCommit.ExecuteNonQuery();
			}

			_isReleased = true;
		}

		#region IDisposable Support

		private bool _disposedValue;

		protected virtual void Dispose(bool disposing)
		{
			lock (_name)
			{
				if (!_disposedValue)
				{
					// A committed savepoint needs no rollback, so disposing after Commit runs no
					// SQL.
					if (disposing && !_isReleased)
					{
						using (var tranRollback = _conn.CreateCommand())
						{
							tranRollback.CommandText = "ROLLBACK TO SAVEPOINT SP_" + _name;
							tranRollback.ExecuteNonQuery();
							// RELEASE then removes it from the stack.
							tranRollback.CommandText = "RELEASE SP_" + _name;
							tranRollback.ExecuteNonQuery();
						}
					}

					_disposedValue = true;
				}
			}
		}

		public void Dispose()
		{
			Dispose(true);
		}

		#endregion IDisposable Support
	}

	public static class SQLiteSavePointExtension
	{
		public static SQLiteSavePoint CreateSavePoint(this SQLiteConnection conn)
		{
			return new SQLiteSavePoint(conn);
		}
	}
}
