using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using FTM.Data.DF.SQLiteImpl;
using FTM.Shared;

namespace FTM.Data.DF.Utils
{
	/// <summary>
	/// Предоставляет хранилище для набора ID'ов.
	/// </summary>
	/// <remarks>
	/// По умолчанию таблица созаётся как временная.
	/// Для того, чтобы она стала постоянной, нужно вызвать метод <see cref="ConvertToPersistentTable"/>
	/// </remarks>
	internal class SQLiteIDsTempTable : IDisposable
	{
		private readonly IDatabaseQueue _databaseQueue;
		private string _tempTableName;
		private ISQLitePrivateCommandCache _privateCommandCache;
		private bool _isTableTemporary;

		/// <summary>
		/// The handler is registered weakly, so the queue's event does not keep this object alive.
		/// </summary>
		public SQLiteIDsTempTable(IDatabaseQueue databaseQueue)
		{
			if (databaseQueue == null)
				throw new ArgumentNullException(nameof(databaseQueue));

			_databaseQueue = databaseQueue;

			// по умолчанию таблица создаётся как временная
			_isTableTemporary = true;

			WeakEventManagerHelper.AddHandler<IDatabaseQueue, EventArgs>(_databaseQueue, nameof(_databaseQueue.ConnectionTemporaryClosed), DatabaseQueue_ConnectionTemporaryClosed);
		}

		#region IDisposable Members

		private bool _disposedValue;

		/// <summary>
		/// Dropping the table is best-effort: SQLite errors and an already disposed queue are
		/// swallowed so Dispose never throws for them.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!_disposedValue)
			{
				if (disposing)
				{
					if (_tempTableName != null)
					{
						try
						{
							_databaseQueue.ExecuteSync(conn =>
							{
								using (var drop = new SQLiteCommand(conn))
								{
									drop.CommandText = "DROP TABLE IF EXISTS " + TempTableName;
									drop.ExecuteNonQuery();
								}
							});
						}
						catch (SQLiteException)
						{
							// не парить, если очистка таблицы неуспешна
						}
						catch (ObjectDisposedException)
						{
							// не парить, если очиска таблицы неуспешна
						}
					}

					WeakEventManagerHelper.RemoveHandler<IDatabaseQueue, EventArgs>(_databaseQueue, nameof(_databaseQueue.ConnectionTemporaryClosed), DatabaseQueue_ConnectionTemporaryClosed);

					if (_privateCommandCache != null)
					{
						_privateCommandCache.Dispose();
						_privateCommandCache = null;
					}
				}

				_disposedValue = true;
			}
		}

		/// <summary>
		/// освобождает занимаемые таблицой дисковые ресурсы
		/// </summary>
		public void Dispose()
		{
			// Не изменяйте этот код. Разместите код очистки выше в методе Dispose(bool disposing).
			Dispose(true);
		}

		#endregion IDisposable Members

		/// <summary>
		/// When the connection closes temporarily, the cached commands belong to the old
		/// connection, so the cache is discarded and rebuilt on next use.
		/// </summary>
		private void DatabaseQueue_ConnectionTemporaryClosed(object sender, EventArgs e)
		{
			if (_privateCommandCache == null)
				return;

			_privateCommandCache.Dispose();
			_privateCommandCache = null;
		}

		public string TempTableName
		{
			get
			{
				if (_disposedValue)
					throw new ObjectDisposedException(nameof(SQLiteIDsTempTable));

				return _tempTableName;
			}

			private set
			{
				if (_disposedValue)
					throw new ObjectDisposedException(nameof(SQLiteIDsTempTable));

				_tempTableName = value;
			}
		}

		/// <summary>
		/// Получает набор ID'ов из созданной ранее таблице.
		/// </summary>
		public IList<long> GetIDs()
		{
			if (_disposedValue)
				throw new ObjectDisposedException(nameof(SQLiteIDsTempTable));

			var result = new List<long>();
			if (_tempTableName != null)
			{
				try
				{
					_databaseQueue.ExecuteSync(conn =>
					{
						string selectCmdText = "SELECT ID FROM " + _tempTableName;
						// On SQLiteException the IDs read so far are returned, possibly an empty
						// list instead of an error.
						using (var reader = GetSQLiteCommand(selectCmdText).ExecuteReader())
						{
							while (reader.Read())
							{
								result.Add(reader.GetInt64(0));
							}
						}
					});
				}
				catch (SQLiteException)
				{
					// не парить
				}
			}

			return result;
		}

		/// <summary>
		/// Устанавливает набор ID'ов. Если ID'ы уже бьыли задаваны, то старые ID'ы замещуются новыми.
		/// </summary>
		/// <remarks>
		/// Если новый набор ID'ов отличается от старого, то старая таблица удаляется, и создаётся новая.
		/// Если же наборы ID'ов одинаковы, то таблица не создаётся заново.
		/// </remarks>
		public bool SetIDs(IList<long> ids)
		{
			if (_disposedValue)
				throw new ObjectDisposedException(nameof(SQLiteIDsTempTable));

			bool needToUdate = true;

			var newValue = ids;
			// An empty list is treated like null: the table is dropped and none is created.
			if (newValue != null && newValue.Count == 0)
				newValue = null;

			_databaseQueue.ExecuteSync(conn =>
			{
				if (_tempTableName != null && newValue != null)
				{
					// check if new set of Ids equals present set; if it is so, we don't need to re-create temp table

					// хранить текст запроса, т.к. удаление будет после выполнения этого кода
					string countCmdText = "SELECT COUNT() FROM " + _tempTableName;
					var countCmd = GetSQLiteCommand(countCmdText);

					long count = 0;
					object result = countCmd.ExecuteScalar();
					if (result != null)
					{
						count = IntegralUnboxing.ToInt64(result);
					}

					// Contents are compared only when the row count matches; the int.MaxValue
					// bound keeps the (int) cast for the buffer capacity in range.
					if (count == newValue.Count && count < int.MaxValue)
					{
						// хранить текст запроса, т.к. удаление будет после выполнения этого кода
						string selecCmdText = "SELECT ID FROM " + _tempTableName;
						var selectCmd = GetSQLiteCommand(selecCmdText);

						var buffer = new List<long>((int)count);
						using (var reader = selectCmd.ExecuteReader())
						{
							while (reader.Read())
							{
								buffer.Add(reader.GetInt64(0));
							}
						}

						// The comparison is as sets in both directions, so the order of IDs does
						// not matter.
						var needUpdateDueToNewValuesPresents = newValue.Except(buffer).Any();
						var needUpdateDueToOld = buffer.Except(newValue).Any();
						needToUdate = needUpdateDueToNewValuesPresents || needUpdateDueToOld;

						if (!needToUdate)
							newValue = null;
					}

					if (needToUdate)
					{
						string dropCmdText = "DROP TABLE IF EXISTS " + _tempTableName;
						GetSQLiteCommand(dropCmdText).ExecuteNonQuery();
						// The name is cleared right after the drop, so a failure before the new
						// table is written leaves no stale name.
						_tempTableName = null;
					}
				}
				else
					if (_tempTableName == null && newValue != null)
				{
					// ничего не нужно делать
				}
				else
						if (_tempTableName != null && newValue == null)
				{
					string dropCmdText = "DROP TABLE IF EXISTS " + _tempTableName;
					GetSQLiteCommand(dropCmdText).ExecuteNonQuery();
					_tempTableName = null;
				}
				else
				{
					// прерываем выполнение, т.к. в бока уже чистяк и нету ничего не надо
					needToUdate = false;
				}

				if (newValue != null)
				{
					var newName = "TEMP_IDS_" + Guid.NewGuid().ToString("N");
					// Commands come from the private cache, which is disposed when the connection
					// closes; this stays consistent with the warning on
					// WriteListIntoTemporaryTable only as long as the cache is rebuilt after each
					// close.
					SQLiteHelpers.WriteListIntoTemporaryTable(conn, newValue, newName, createIndex: true, createPrimaryKey: true, commandsProvider: GetSQLiteCommand);
					_tempTableName = newName;
					_isTableTemporary = true;
				}
			});

			return needToUdate;
		}

		/// <summary>
		/// The cache is created lazily and again after each temporary close of the connection.
		/// </summary>
		private SQLiteCommand GetSQLiteCommand(string cmdText)
		{
			if (_privateCommandCache == null)
			{
				_privateCommandCache = (_databaseQueue as ISQLiteCommandCacheManager).CreatePrivateCache();
			}
			return _privateCommandCache.GetCommand(cmdText);
		}

		/// <summary>
		/// Конвертирует временную таблицу в постоянную. <br />
		/// Вызывается uито случай, если нужно создать таблицу, существующую не в рамках одного сеанса соединения.
		/// </summary>
		public void ConvertToPersistentTable()
		{
			// Only a temporary table that exists is converted; otherwise the call does nothing.
			if (!_isTableTemporary || _tempTableName == null)
				return;

			var newName = "PERSISTENT_IDS_" + Guid.NewGuid().ToString("N");
			FTM.Data.DF.SQLiteImpl.DataObjectProvider.SQLiteSortedDataProviderBase.CreatePersistentTableFromTempTable(_databaseQueue, newName, _tempTableName);

			_isTableTemporary = false;
			_tempTableName = newName;
		}

		/// <summary>
		/// Конвертирует постоянную таблицу во временную.
		/// </summary>
		public void ConvertToTempTable()
		{
			if (_isTableTemporary || _tempTableName == null)
				return;

			var newName = "TEMP_IDS_" + Guid.NewGuid().ToString("N");
			FTM.Data.DF.SQLiteImpl.DataObjectProvider.SQLiteSortedDataProviderBase.CreateTempTableFromPersistantTable(_databaseQueue, newName, _tempTableName, "ID");

			_isTableTemporary = true;
			_tempTableName = newName;
		}
	}
}
