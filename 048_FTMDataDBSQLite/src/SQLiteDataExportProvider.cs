/*
 * Exposes an SQLite database file through IDataExportProvider so it can be pruned and adjusted in
 * place. Open must run before any other member, because each one uses the shared connection
 * directly. Close disposes that connection and clears it, so a later Open builds a fresh one.
 * Media file paths are rewritten to "~\" names, with each new target path recorded in a
 * caller-held mapping.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using System.IO;
using FTM.Shared;

namespace FTM.Data.DB.SQLite
{
	internal class SQLiteDataExportProvider : IDataExportProvider
	{
		string _filename;
		/// <summary>
		/// Created lazily by Open and set back to null by Close.
		/// </summary>
		SQLiteConnection _connection;

		internal SQLiteDataExportProvider(string filename)
		{
			_filename = filename;
		}

		SQLiteConnection CreateConnection(string filename)
		{
			// Foreign keys are enforced, journaling and sync are off, and pooling is disabled, so
			// closing really releases the file. Dates are stored as Unix epoch values.
			return new SQLiteConnection((new SQLiteConnectionStringBuilder { DataSource = FTM.Data.NextDB.NextDbUtil.PrepareDataSourceFilePath(filename), ForeignKeys = true, JournalMode = SQLiteJournalModeEnum.Off, Pooling = false, Password = FTM.Data.NextDB.NextDbUtil.GetB(7), DateTimeFormat = SQLiteDateFormats.UnixEpoch, SyncMode = SynchronizationModes.Off, ["CollateSettings"] = Utils.GetCollateSettingsForConnectionString() }).ConnectionString);
		}

		#region IDataExportProvider Members

		/// <summary>
		/// Reuses an existing connection object and only opens it if it is not already open.
		/// Returns whether it ended up open.
		/// </summary>
		bool IDataExportProvider.Open()
		{
			if (_connection == null)
			{
				_connection = CreateConnection(_filename);
			}
			if (_connection.State != System.Data.ConnectionState.Open)
			{
				_connection.Open();
			}

			return _connection.State == ConnectionState.Open;
		}

		void IDataExportProvider.Close()
		{
			if (_connection != null)
			{
				_connection.Close();
				_connection.Dispose();
				_connection = null;
			}
		}

		long IDataExportProvider.GetRecordCount(string tableName, string filterExpression)
		{
			long count = 0;
			using (var command = _connection.CreateCommand())
			{
				// SQLite returns COUNT(*) as a 64-bit integer, which is why the result is cast to
				// long. An empty or null filter counts every row.
				command.CommandText = string.Format("SELECT COUNT(*) FROM {0}", tableName);
				if (!string.IsNullOrEmpty(filterExpression))
				{
					command.CommandText += " WHERE " + filterExpression;
				}

				count = (long)command.ExecuteScalar();
			}
			return count;
		}

		void IDataExportProvider.DeleteRecords(string tableName, string filterExpression)
		{
			using (var command = _connection.CreateCommand())
			{
				// An empty or null filter deletes every row in the table.
				command.CommandText = string.Format("DELETE FROM {0}", tableName);
				if (!string.IsNullOrEmpty(filterExpression))
				{
					command.CommandText += " WHERE " + filterExpression;
				}
				command.ExecuteNonQuery();
			}
		}

		void IDataExportProvider.ResetMediaCounts()
		{
			using (var command = _connection.CreateCommand())
			{
				command.CommandText = string.Format("UPDATE {0} SET {1} = 0", DbPerson.Table.TableName, DbPerson.Table.ColumnName(DbPerson.ColumnMediaLinkedCounts));
				command.ExecuteNonQuery();
			}
			using (var command = _connection.CreateCommand())
			{
				command.CommandText = string.Format("UPDATE {0} SET {1} = 0", DbFact.Table.TableName, DbFact.Table.ColumnName(DbFact.ColumnMediaLinkedCounts));
				command.ExecuteNonQuery();
			}
			using (var command = _connection.CreateCommand())
			{
				command.CommandText = string.Format("UPDATE {0} SET {1} = 0", DbSource.Table.TableName, DbSource.Table.ColumnName(DbSource.ColumnMediaLinkedCounts));
				command.ExecuteNonQuery();
			}
		}

		void IDataExportProvider.DeleteHiddenPublications()
		{
			using (var command = _connection.CreateCommand())
			{
				// In LIKE, '_' matches any single character and '%' matches any run of characters.
				command.CommandText = "DELETE FROM Publication WHERE Name LIKE '_Last_%_S_Link'";
				command.ExecuteNonQuery();
			}
		}

		void IDataExportProvider.MakeMediaRelative(string originalMediaFolder, string newMediaFolder, ref Dictionary<string, string> mapping)
		{
			var newValues = new Dictionary<int, string>();
			using (var command = _connection.CreateCommand())
			{
				command.CommandText = string.Format("SELECT ID, FileName FROM {0}", DbMediaFile.Table.TableName);
				using (var reader = command.ExecuteReader())
				{
					while (reader.Read())
					{
						int id = reader.GetInt32(0);
						String fileName = reader.GetString(1);
						bool doUpdate = true;
						// A stored "~\x.jpg" is resolved to originalMediaFolder + "\x.jpg". It is
						// already relative, so it is rewritten only if its name has to change.
						if (fileName.IndexOf("~\\").Equals(0))
						{
							fileName = originalMediaFolder + fileName.Substring(1);
							doUpdate = false;
						}

						var filenameOnly = Path.GetFileName(fileName);
						// Files that are missing are not added to the mapping, but a missing
						// absolute path is still rewritten to "~\" plus its file name.
						if (File.Exists(fileName))
						{
							if (mapping == null)
							{
								mapping = new Dictionary<string, string>();
							}
							var newFilename = newMediaFolder + "\\" + filenameOnly;
							var fileExtension = Path.GetExtension(fileName);
							var newFileNamePerfix = Path.GetFileNameWithoutExtension(fileName);

							var i = 0;
							// Avoids collisions on the target path. If "new\a.jpg" is already a
							// key, it tries "a-1.jpg", then "a-2.jpg", and so on. A renamed entry
							// then has to be updated.
							while (mapping.ContainsKey(newFilename))
							{
								filenameOnly = string.Format("{0}-{1}{2}", newFileNamePerfix, ++i, fileExtension);
								newFilename = newMediaFolder + "\\" + filenameOnly;
								doUpdate = true;
							}
							mapping.Add(newFilename, fileName);
						}
						if (doUpdate)
						{
							newValues.Add(id, "~\\" + filenameOnly);
						}
					}
				}
			}

			// Updates are gathered first and applied only after the reader is disposed, so the
			// table is not changed while it is still being read.
			foreach (var kv in newValues)
			{
				using (var command = _connection.CreateCommand())
				{
					command.CommandText = string.Format("UPDATE {0} SET FileName = @fn WHERE ID = @id", DbMediaFile.Table.TableName);
					DbParameter param = command.Parameters.Add("@fn", DbType.String); param.Value = kv.Value;
					param = command.Parameters.Add("@id", DbType.Int32); param.Value = kv.Key;
					command.ExecuteNonQuery();
				}
			}
		}

		#endregion

	}
}
