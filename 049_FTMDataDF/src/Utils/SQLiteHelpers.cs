/*
 * Loads lists of values into SQLite temporary tables, drops those tables, and reads a table's
 * creation SQL to find the collation of a column. WriteListIntoTemporaryTable creates a one-column
 * ID table and fills it through InsertBunchOfItems, which groups values into multi-row INSERT
 * statements. CreateIDsTempTable and DeleteIDsTempTable wrap that pair under a generated
 * "TempIDs_" name and rethrow failures as DataIsNotAvailableException. GetColumnsTextDescription
 * reads the table definition through GetCreationStatement and splits it into column texts, which
 * GetCollateFunctionNameForColumn then searches. When a commandsProvider is passed, the commands
 * it returns are reused and not disposed; otherwise each method creates and disposes its own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.SQLite;
using FTM.Data.DF.DataObjectProvider;

namespace FTM.Data.DF.Utils
{
	internal static class SQLiteHelpers
	{
		/// <summary>
		/// Поочередно заменяет знаки вопросов в строке запроса значениями параметров
		/// </summary>        
		/// <param name="query">Строка запроса</param>
		/// <param name="parameters">Параметры</param>
		/// <returns>Строка запроса, где знаки вопросов заменены значениями параметров</returns>
		[Obsolete("jsmith: Using of this method should be reworked to using SQLiteParameters")]
		public static string SetParamsToQuery(string query, params object[] parameters)
		{
			// Each parameter fills the leftmost remaining '?'; once no '?' is left the rest are
			// ignored. Example: "a=? AND b=?" with 1 and "x" gives "a=1 AND b=x", with values
			// inserted as raw text and not quoted.
			foreach (object i in parameters)
			{
				int index = query.IndexOf('?');
				if (index == -1)
					break;

				query = query.Remove(index, 1).Insert(index, i.ToString());
			}

			return query;
		}

		/// <summary>
		/// Записывает все значения из списка itemsToWrite во временную таблицу tempTableName.
		/// Можно указать использовать ли кеширование комманд с помщью параметра commandsProvider.
		/// </summary>
		/// <remarks>
		/// Если в случае, если таблица временная (то есть по требованию SQLite она удаляется),
		/// то указывать commandsProvider <b>категорически нельга</b>, так как предварительно созданные комманды
		/// <b>должны быть проиницилизированны, а при удалении таблицы они очищаются</b>. После очистки комманды <b>невалидны</b>.
		/// </remarks>
		public static void WriteListIntoTemporaryTable<T>(this SQLiteConnection conn,
			IList<T> itemsToWrite,
			string tempTableName,
			Func<string, SQLiteCommand> commandsProvider = null,
			bool createIndex = false,
			bool createPrimaryKey = false,
			bool writeNullIfEmpty = false)
		{
			using (SQLiteCommand createTable = new SQLiteCommand(conn))
			{
				// The table has one ID column, declared INTEGER PRIMARY KEY when createPrimaryKey
				// is set. IF NOT EXISTS means a second call with the same name adds rows to the
				// existing table.
				createTable.CommandText = string.Format("CREATE TEMPORARY TABLE IF NOT EXISTS {0} (ID INTEGER {1})",
					tempTableName, createPrimaryKey ? "PRIMARY KEY" : string.Empty);
				createTable.ExecuteNonQuery();
			}

			InsertBunchOfItems(conn, itemsToWrite, tempTableName, "ID", commandsProvider);
			// An empty list may leave one NULL row, so the table is never read as "no filter".
			if (writeNullIfEmpty && (itemsToWrite == null || itemsToWrite.Count == 0))
			{
				using (SQLiteCommand insertNull = new SQLiteCommand(string.Format("INSERT INTO {0} (ID) VALUES (NULL)", tempTableName), conn))
				{
					insertNull.ExecuteNonQuery();
				}
			}

			SQLiteCommand createIndexCommand = null;
			try
			{
				if (createIndex)
				{
					string commandText = string.Format("CREATE INDEX IF NOT EXISTS IX_{0}_ID ON {0} (ID ASC);",
						tempTableName);

					// A provided command belongs to the caller's cache, so the finally block
					// disposes the command only when this method created it.
					createIndexCommand = commandsProvider != null ? commandsProvider(commandText) : new SQLiteCommand(commandText, conn);
					createIndexCommand.ExecuteNonQuery();
				}
			}
			finally
			{
				if (commandsProvider == null && createIndexCommand != null)
					createIndexCommand.Dispose();
			}
		}

		/// <remarks>
		/// conn должен быть залочен!
		/// </remarks>
		public static string CreateIDsTempTable(SQLiteConnection conn, IList<int> ids,
			Func<string, SQLiteCommand> commandsProvider = null,
			bool createIndex = false,
			bool createPrimaryKey = false)
		{
			// An empty list creates no table and returns an empty name, which DeleteIDsTempTable
			// then ignores because it lacks the prefix.
			if (!ids.Any())
			{
				return string.Empty;
			}

			try
			{
				string tempTableName = string.Empty;
				// The "N" format gives 32 hex digits without dashes, so each call gets its own
				// name that works as an unquoted SQL identifier.
				tempTableName = "TempIDs_" + Guid.NewGuid().ToString("N");
				WriteListIntoTemporaryTable(conn, ids, tempTableName, commandsProvider, createIndex, createPrimaryKey);

				return tempTableName;
			}
			catch (Exception ex)
			{
				throw new DataObjectProvider.DataIsNotAvailableException("", ex);
			}
		}

		public static void DeleteIDsTempTable(SQLiteConnection conn, string tempTableName)
		{
			// Only names that carry the prefix from CreateIDsTempTable are dropped; any other
			// name, including an empty string, returns without touching the database.
			if (!tempTableName.StartsWith("TempIDs_"))
				return;

			try
			{
				using (SQLiteCommand dropTable = new SQLiteCommand(conn))
				{
					dropTable.CommandText = string.Format("DROP TABLE {0}", tempTableName);
					dropTable.ExecuteNonQuery();
				}
			}
			catch (Exception ex)
			{
				throw new DataObjectProvider.DataIsNotAvailableException("", ex);
			}
		}

		#region Internal Members

		internal static string[] GetColumnsTextDescription(this SQLiteConnection conn, string tableName)
		{
			string tableCreationStmt = GetCreationStatement(conn, tableName);

			// Keeps only the text between the first '(' and the last ')'. Example: "CREATE TABLE T
			// (A INTEGER, B TEXT COLLATE NOCASE)" becomes "A INTEGER, B TEXT COLLATE NOCASE".
			int bracketIndex = tableCreationStmt.IndexOf('(');
			if (bracketIndex != -1)
				tableCreationStmt = tableCreationStmt.Remove(0, bracketIndex + 1);
			bracketIndex = tableCreationStmt.LastIndexOf(')');
			if (bracketIndex != -1)
				tableCreationStmt = tableCreationStmt.Remove(bracketIndex, tableCreationStmt.Length - bracketIndex);

			//Убираем комментарии
			int commentIndex = -1;
			while ((commentIndex = tableCreationStmt.IndexOf("/*")) != -1)
			{
				int commentIndex2 = tableCreationStmt.IndexOf("*/", commentIndex);
				if (commentIndex2 == -1)
					break;
				tableCreationStmt = tableCreationStmt.Remove(commentIndex, commentIndex2 - commentIndex + 2);
			}

			// Splitting on commas gives one entry per column or constraint with its leading spaces
			// kept, so the example yields "A INTEGER" and " B TEXT COLLATE NOCASE".
			return tableCreationStmt.Split(',');
		}

		internal static string GetCollateFunctionNameForColumn(string[] columnsTextDescription, string columnToFind)
		{
			if (columnsTextDescription == null)
				return null;

			string nameFunc = null;
			var columns = columnsTextDescription.Where(colmnDescript =>
						colmnDescript.IndexOf(columnToFind + " ", StringComparison.OrdinalIgnoreCase) != -1)
						.Take(1);
			if (columns.Count() == 1)
			{
				string columnTextDescription = columns.First();
				// COLLATE is matched case-sensitively, and the first non-blank token after it is
				// returned. In the example, column "B" gives "NOCASE", while "A" has no COLLATE
				// and gives null.
				if (columnTextDescription.IndexOf("COLLATE") != -1)
				{
					string[] colTxtDescrSplitted = columnTextDescription.Split(' ');
					for (int i = Array.IndexOf(colTxtDescrSplitted, "COLLATE") + 1; i < colTxtDescrSplitted.Length; i++)
					{
						if (!string.IsNullOrWhiteSpace(colTxtDescrSplitted[i]))
						{
							nameFunc = colTxtDescrSplitted[i];
							break;
						}
					}
				}
			}

			return nameFunc;
		}

		internal static string GetCreationStatement(SQLiteConnection conn, string tableName)
		{
			string result = null;
			// Requiring name and tbl_name to be equal selects the table's own row in sqlite_master
			// and not the rows of its indexes.
			string commandText = "SELECT * FROM sqlite_master WHERE name = @tableName" +
								 " AND tbl_name = @tableName";
			using (SQLiteCommand getStmtCommand = new SQLiteCommand(conn))
			{
				getStmtCommand.CommandText = commandText;
				getStmtCommand.Parameters.AddWithValue("@tableName", tableName);
				using (SQLiteDataReader getStmtReader = getStmtCommand.ExecuteReader())
				{
					if (getStmtReader.Read())
					{
						// Column 4 of sqlite_master is the sql column, which holds the CREATE
						// statement.
						result = getStmtReader.GetString(4);

						if (string.IsNullOrWhiteSpace(result))
						{
							throw new DataObjectProvider.DataIsNotAvailableException("creation statement is empty");
						}
					}
				}
			}

			if (result == null)
			{
				throw new DataObjectProvider.DataIsNotAvailableException("creation statement doesn't find");
			}

			return result;
		}

		/// <summary>
		/// Вставляет значения перечисления itemsToWrite в таблицу tableName, значения которой вставляются в колонке columnName
		/// </summary>       
		internal static void InsertBunchOfItems<T>(this SQLiteConnection conn,
			IList<T> itemsToWrite,
			string tableName,
			string columnName,
			Func<string, SQLiteCommand> commandsProvider = null)
		{
			// The three statement shapes insert 20, 10 or 1 rows per execution, so long lists need
			// far fewer executions than one insert per value.
			string cmdInsert20 = "INSERT INTO " + tableName + " (" + columnName + ") VALUES(?),(?),(?),(?),(?),(?),(?),(?),(?),(?),(?),(?),(?),(?),(?),(?),(?),(?),(?),(?)";
			string cmdInsert10 = "INSERT INTO " + tableName + " (" + columnName + ") VALUES(?),(?),(?),(?),(?),(?),(?),(?),(?),(?)";
			string cmdInsert1 = "INSERT INTO " + tableName + " (" + columnName + ") VALUES(?)";

			SQLiteCommand insert20 = null;
			if (commandsProvider != null)
			{
				insert20 = commandsProvider(cmdInsert20);
			}
			else
				insert20 = new SQLiteCommand(cmdInsert20, conn);

			SQLiteCommand insert10 = null;
			if (commandsProvider != null)
			{
				insert10 = commandsProvider(cmdInsert10);
			}
			else
				insert10 = new SQLiteCommand(cmdInsert10, conn);

			SQLiteCommand insert1 = null;
			if (commandsProvider != null)
			{
				insert1 = commandsProvider(cmdInsert1);
			}
			else
				insert1 = new SQLiteCommand(cmdInsert1, conn);

			// The three commands share twenty parameter objects. Each command clears its
			// collection before refilling it, so it binds only the current batch.
			SQLiteParameter[] parametersToInsert = new SQLiteParameter[20];
			for (int i = 0; i < 20; i++)
			{
				parametersToInsert[i] = new SQLiteParameter();
			}

			try
			{
				// Items are read from the end of the list backwards, so rows are written in
				// reverse order. Example: 37 items give one 20-row insert (indices 36 to 17), one
				// 10-row insert (16 to 7), then seven single inserts, nine executions in all.
				int cycleCounter = itemsToWrite.Count;
				while (cycleCounter > 0)
				{
					SQLiteCommand commandToExecute = null;
					if (cycleCounter >= 20)
					{
						insert20.Parameters.Clear();
						for (int i = 0; i < 20; i++)
						{
							cycleCounter--;
							SQLiteParameter sqliteParameter = parametersToInsert[i];
							sqliteParameter.Value = itemsToWrite[cycleCounter];
							insert20.Parameters.Add(sqliteParameter);
						}
						commandToExecute = insert20;
					}
					else if (cycleCounter >= 10)
					{
						insert10.Parameters.Clear();
						for (int i = 0; i < 10; i++)
						{
							cycleCounter--;
							SQLiteParameter sqliteParameter = parametersToInsert[i];
							sqliteParameter.Value = itemsToWrite[cycleCounter];
							insert10.Parameters.Add(sqliteParameter);
						}
						commandToExecute = insert10;
					}
					else
					{
						insert1.Parameters.Clear();
						cycleCounter--;
						SQLiteParameter sqliteParameter = parametersToInsert[0];
						sqliteParameter.Value = itemsToWrite[cycleCounter];
						insert1.Parameters.Add(sqliteParameter);
						commandToExecute = insert1;
					}

					commandToExecute.ExecuteNonQuery();
				}//end while
			}
			finally
			{
				// Commands from the provider must stay usable in its cache, so only the commands
				// created here are disposed.
				if (commandsProvider == null)
				{
					insert1.Dispose();
					insert10.Dispose();
					insert20.Dispose();
				}
			}
		}
		#endregion
	}
}
