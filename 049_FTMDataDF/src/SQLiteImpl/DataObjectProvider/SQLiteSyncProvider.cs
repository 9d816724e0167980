/*
 * Reads and updates the sync tables Sync_Artifact and Sync_ArtifactReference in the SQLite
 * database. Each method writes its SQL with positional ? placeholders and runs it inside the
 * queue's ExecuteSync. The command object is taken from the queue, used as an ISQLiteCommandCache,
 * by its text. Any exception is wrapped in DataIsNotAvailableException with an empty message.
 */
namespace FTM.Data.DF.SQLiteImpl.DataObjectProvider
{
	using System;
	using System.Data.SQLite;
	using DF.DataObjectProvider;
	using Utils;


	internal class SQLiteSyncProvider : ISyncProvider
	{
		private IDatabaseQueue _databaseQueue;

		public SQLiteSyncProvider(IDatabaseQueue databaseQueue)
		{
			if (databaseQueue == null)
			{
				throw new NullReferenceException($"{nameof(databaseQueue)} mustn't be equals to null");
			}
			_databaseQueue = databaseQueue;
		}

		private string SyncArtifactTableName => "Sync_Artifact";
		private string SyncArtifactRefTableName => "Sync_ArtifactReference";

		#region Implementation of ISyncProvider

		public bool IsSyncDataAvailable
		{
			get
			{
				bool bRes = false;
				try
				{
					// The $ escape makes the underscore literal, so only tables whose names begin
					// with Sync_ count. Without it, the underscore would match any single
					// character.
					var cmdText = $"SELECT name FROM sqlite_master WHERE type='table' and name LIKE 'Sync$_%' ESCAPE '$'";


					this._databaseQueue.ExecuteSync
					(
						conn =>
						{
							// The command is fetched from the cache by its text and is not
							// disposed here; only the reader is.
							var sqlCmd = this.GetSQLiteCommand(cmdText);
							using (var dataReader = sqlCmd.ExecuteReader())
							{
								bRes = dataReader.HasRows;
							}
						}
					);
				}
				catch (Exception ex)
				{
					throw new DataIsNotAvailableException(string.Empty, ex);
				}
				return bRes;
			}
		}

		/// <summary>
		/// True when any Sync_Artifact row has the given FtmId.
		/// </summary>
		public bool IsMediaPresentInArtifactMap(long ftmId)
		{
			bool bRes = false;
			try
			{
				var cmdText = $"SELECT ID FROM {SyncArtifactTableName} WHERE FtmId = ?";

				this._databaseQueue.ExecuteSync
				(
					conn =>
					{
						var cmdSel = this.GetSQLiteCommand(cmdText);
						cmdSel.Parameters.Add
						(
							new SQLiteParameter
							{
								Value = ftmId
							}
						);
						using (var dataReader = cmdSel.ExecuteReader())
						{
							bRes = dataReader.HasRows;
						}
					}
				);
			}
			catch (Exception ex)
			{
				throw new DataIsNotAvailableException(string.Empty, ex);
			}
			return bRes;
		}

		/// <summary>
		/// Parameters are added in the order of the ? placeholders: the new FtmId, then ModifyDate
		/// as the current UTC time, then the current FtmId. Returns true when at least one row was
		/// updated.
		/// </summary>
		public bool ChangeFtmIdInArtifactMap(long currentFtmId, long newFtmId)
		{
			bool bRes = false;
			try
			{
				var cmdText = $"UPDATE {SyncArtifactTableName} SET FtmId = ?, ModifyDate = ? WHERE FtmId = ?";

				this._databaseQueue.ExecuteSync
				(
					conn =>
					{
						var cmdUpd = this.GetSQLiteCommand(cmdText);
						cmdUpd.Parameters.Add
						(
							new SQLiteParameter
							{
								Value = newFtmId
							}
						);
						cmdUpd.Parameters.Add
						(
							new SQLiteParameter
							{
								Value = DateTime.UtcNow
							}
						);
						cmdUpd.Parameters.Add
						(
							new SQLiteParameter
							{
								Value = currentFtmId
							}
						);

						var nRes = cmdUpd.ExecuteNonQuery();
						bRes = nRes > 0;
					}
				);
			}
			catch (Exception ex)
			{
				throw new DataIsNotAvailableException(string.Empty, ex);
			}
			return bRes;
		}

		/// <summary>
		/// Casts the queue to ISQLiteCommandCache, although the constructor only requires an
		/// IDatabaseQueue.
		/// </summary>
		protected SQLiteCommand GetSQLiteCommand(string cmdText)
		{
			return (_databaseQueue as ISQLiteCommandCache).GetCommand(cmdText);
		}

		/// <summary>
		/// Returns the AmtId of the first matching row, or null when no row matches.
		/// </summary>
		public string GetArtifactAmtIdByFtmId(int ftmId)
		{
			string amtId = null;
			try
			{
				var cmdText = $"SELECT AmtId FROM {SyncArtifactTableName} WHERE FtmId = ?";

				this._databaseQueue.ExecuteSync
				(
					conn =>
					{
						var cmdSel = this.GetSQLiteCommand(cmdText);
						cmdSel.Parameters.Add
						(
							new SQLiteParameter
							{
								Value = ftmId
							}
						);
						using (var dataReader = cmdSel.ExecuteReader())
						{
							if (dataReader.Read())
							{
								amtId = dataReader.GetString(0);
							}
						}
					}
				);
			}
			catch (Exception ex)
			{
				throw new DataIsNotAvailableException(string.Empty, ex);
			}
			return amtId;
		}

		/// <summary>
		/// Deletes every Sync_ArtifactReference row with the given AmtId and returns no count.
		/// </summary>
		public void RemoveAllReferencesFromArtifactRef(string amtID)
		{
			try
			{
				var cmdText = $"DELETE FROM {SyncArtifactRefTableName} WHERE AmtId = ?";

				this._databaseQueue.ExecuteSync
				(
					conn =>
					{
						var cmdDel = this.GetSQLiteCommand(cmdText);
						cmdDel.Parameters.Add
						(
							new SQLiteParameter
							{
								Value = amtID
							}
						);

						cmdDel.ExecuteNonQuery();
					}
				);
			}
			catch (Exception ex)
			{
				throw new DataIsNotAvailableException(string.Empty, ex);
			}
		}

		#endregion
	}
}
