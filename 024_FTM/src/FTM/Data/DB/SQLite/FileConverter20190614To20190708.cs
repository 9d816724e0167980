/*
 * Upgrades an SQLite data file from format 20190614 to 20190708, with every command bound to the
 * one transaction the caller passes in. ConvertInternal first runs a schema script. It then
 * converts the Sync_* tables if they exist and are valid, or drops them if they are partial or
 * invalid, and checks the journal. The remaining steps run inside a TriggersJournalContext scope:
 * update scripts, then C# passes that rewrite data in place. These passes re-store PersonGUID
 * values that are not blobs, add mirrored Sync_Relationship rows, renumber tag IDs inside
 * ChangeCommand JSON, and add change-log entries that re-create web links whose source was
 * deleted.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using FTM.Data.CommandDescription;
using FTM.Data.DB.SQLite.Journaling;
using FTM.Data.DF.FilterSettings;
using FTM.Data.DF.Utils;
using FTM.Data.DF.Utils.DbAnalyzer;
using FTM.Data.InternalTables;
using Newtonsoft.Json;

namespace FTM.Data.DB.SQLite
{
	[SuppressMessage("ReSharper", "StringLiteralTypo")]
	public class FileConverter20190614To20190708 : SqLiteSourceFileConverterBase
	{
		/// <summary>
		/// Sync-table count this converter reports to its base class; the reverse converter reports
		/// 16.
		/// </summary>
		protected override int CountOfSyncTables { get; } = 15;

		public FileConverter20190614To20190708()
		{
			OldVersion = 20190614;
			NewVersion = 20190708;
		}

		#region IFileConverter

		/// <summary>
		/// Order matters: the schema script runs first, the journal is checked before the triggers
		/// scope opens, and the base conversion runs last, still inside that scope.
		/// </summary>
		public override void ConvertInternal(SQLiteTransaction transaction, SQLiteConnection connection)
		{
			Convert(transaction, connection);

			bool hasSyncTables = DoSyncTablesExistAndValid(connection);
			// Valid sync tables are converted here and updated later inside the scope; tables that
			// are present but not valid are dropped instead of converted.
			if ( hasSyncTables ) {
				Convert_Sync(transaction, connection);
			} else {
				if ( GetSyncTablesCount(connection) > 0 ) DoDropSyncTables(transaction, connection);
			}

			JournalAnalyzer.ValidateAndFixJournal(connection);

			using ( new TriggersJournalContext(transaction, connection) )
			{
				Update(transaction, connection);
				ConvertTextValuesInPersonGuidColumn(connection, transaction);
				// The MaxID script and Update_Sync run only when sync tables were kept, with MaxID
				// running first.
				if ( hasSyncTables ) {
					using ( SQLiteCommand command = connection.CreateCommand() )
					{
						command.Transaction = transaction;
						command.CommandText = Properties.Resources.SQL20170413To20170505_MaxID;
						command.ExecuteNonQuery();
					}
					Update_Sync(transaction, connection);
				}

				// Macro-command titles and descriptions go from plain strings to node form; the
				// reverse converter passes node-to-string conversions.
				ChangeMacroCommandConverter.Convert(transaction, connection, ConvertHelper.ConvertTitleFromStringToNode, ConvertHelper.ConvertDescriptionFromStringToNode);
				FilterJsonNameFixer.FixDynamicFilterItems(connection, CancellationToken.None, transaction);

				ConvertChangeLogTagCommands(transaction, connection);

				FixLostWebLinksInChangeLog(transaction, connection);

				AfterUpdate(transaction, connection);

				base.ConvertInternal(transaction, connection);
			}
		}

		private void Convert(SQLiteTransaction transaction, SQLiteConnection connection)
		{
			using ( SQLiteCommand command = connection.CreateCommand() )
			{
				command.Transaction = transaction;
				command.CommandText = Properties.Resources.SQL20190614To20190708;
				command.ExecuteNonQuery();
			}
		}

		private void Update(SQLiteTransaction transaction, SQLiteConnection connection)
		{
			using ( SQLiteCommand command = connection.CreateCommand() )
			{
				command.Transaction = transaction;
				command.CommandText = Properties.Resources.SQL20190614To20190708_update;
				command.ExecuteNonQuery();
			}
		}

		private void Convert_Sync(SQLiteTransaction transaction, SQLiteConnection connection)
		{
			using ( SQLiteCommand command = connection.CreateCommand() )
			{
				command.Transaction = transaction;
				command.CommandText = Properties.Resources.SQL20190614To20190708_Sync;
				command.ExecuteNonQuery();
			}
		}

		private void Update_Sync(SQLiteTransaction transaction, SQLiteConnection connection)
		{
			using ( SQLiteCommand command = connection.CreateCommand() )
			{
				command.Transaction = transaction;
				command.CommandText = Properties.Resources.SQL20190614To20190708_Sync_update;
				command.ExecuteNonQuery();
			}

			// Candidates are collected first, and inserts happen only after the reader is
			// disposed, so the duplicate checks and inserts never run while the table is still
			// being enumerated.
			List<RelationToMakeSymetric> relationsToMakeSymetric = new List<RelationToMakeSymetric>();
			using ( SQLiteCommand cmd = connection.CreateCommand() )
			{
				cmd.Transaction = transaction;
				// Keeps type 2 or 4 relations whose other side is a Sync_Person, and only for
				// owners that have exactly one such row; owners that already have both directions
				// are skipped.
				cmd.CommandText = "SELECT * FROM Sync_Relationship WHERE (Type = 4 OR Type = 2) " +
					"AND ( OtherID in (SELECT FtmId FROM Sync_Person) ) " + //some stores have links on system persons
					" GROUP BY OwnerId HAVING Count(*) = 1";
				using ( SQLiteDataReader reader = cmd.ExecuteReader() )
				{
					while ( reader.Read() )
					{
						// Columns are read by position 1 to 6, so column 0 is ignored; NULL person
						// or owner IDs become 0.
						RelationToMakeSymetric rel = new RelationToMakeSymetric
						{
							FtmID = reader.GetString(1),
							AmtID = reader.GetString(2),
							Person1ID = reader.GetInt64(3),
							Person2ID = reader.IsDBNull(4) ? 0 : reader.GetInt64(4),
							OwnerID = reader.IsDBNull(5) ? 0 : reader.GetInt64(5),
							TypeOfRelations = reader.GetInt32(6)
						};
						// Rows with any zero ID, including those that were NULL, get no mirror.
						if ( rel.Person1ID != 0 && rel.Person2ID != 0 && rel.OwnerID != 0 )
						{
							relationsToMakeSymetric.Add(rel);
						}
					}
				}
			}

			foreach ( RelationToMakeSymetric relation in relationsToMakeSymetric )
			{
				// Null means the AmtId did not split into three parts or a mirrored row already
				// exists.
				RelationToMakeSymetric newRelation = relation.MakeSymetric(connection, transaction);
				if ( newRelation == null ) continue;
				using ( SQLiteCommand cmd = connection.CreateCommand() )
				{
					cmd.Transaction = transaction;
					cmd.CommandText = "INSERT INTO Sync_Relationship (FtmId, AmtId, PersonId, OtherId, OwnerId, Type) " +
						"Values (@ftmId,@amtId,@personId,@otherId,@ownerId,@type)";
					cmd.Parameters.Add(new SQLiteParameter("@ftmId", newRelation.FtmID));
					cmd.Parameters.Add(new SQLiteParameter("@amtId", newRelation.AmtID));
					cmd.Parameters.Add(new SQLiteParameter("@personId", newRelation.Person1ID));
					cmd.Parameters.Add(new SQLiteParameter("@otherId", newRelation.Person2ID));
					cmd.Parameters.Add(new SQLiteParameter("@ownerId", newRelation.OwnerID));
					cmd.Parameters.Add(new SQLiteParameter("@type", newRelation.TypeOfRelations));
					cmd.ExecuteScalar();
				}
			}
		}

		/// <summary>
		/// Holds one Sync_Relationship row and builds its reverse-direction counterpart.
		/// </summary>
		private class RelationToMakeSymetric
		{
			public string FtmID { get; set; }
			public string AmtID { get; set; }
			public long Person1ID { get; set; }
			public long Person2ID { get; set; }
			public long OwnerID { get; set; }
			public long TypeOfRelations { get; set; }

			/// <summary>
			/// Example: Person1 10, Person2 20, Owner 5, type 4 gives Person1 20, Person2 10, Owner
			/// 5, type 2; any type other than 4 becomes 4.
			/// </summary>
			public RelationToMakeSymetric MakeSymetric(SQLiteConnection connection, SQLiteTransaction transaction)
			{
				RelationToMakeSymetric result = new RelationToMakeSymetric
				{
					Person1ID = Person2ID,
					Person2ID = Person1ID,
					OwnerID = OwnerID,
					TypeOfRelations = TypeOfRelations == 4 ? 2 : 4
				};
				// For the example above this yields "20_H_10_5"; type 4 results use "W".
				result.FtmID = $"{result.Person1ID}_{(result.TypeOfRelations == 4 ? "W" : "H")}_{result.Person2ID}_{result.OwnerID}";

				string[] amtIDParts = AmtID.Split('_');
				if ( amtIDParts == null || amtIDParts.Length != 3 ) return null; //ignore
				// Swaps the first two parts and flips the third, e.g. "a_b_8" becomes "b_a_4"; any
				// third part other than "8" becomes "8".
				result.AmtID = $"{amtIDParts[1]}_{amtIDParts[0]}_{(amtIDParts[2] == "8" ? "4" : "8")}";

				using ( SQLiteCommand cmd = connection.CreateCommand() )
				{
					cmd.Transaction = transaction;
					// If a row already has either the new FtmId or the new AmtId, no mirror is
					// returned, so running this again inserts nothing twice.
					cmd.CommandText = "SELECT count(*) FROM Sync_Relationship WHERE FtmId = @ftmId OR AmtId = @amtId";
					cmd.Parameters.Add(new SQLiteParameter("@ftmId", result.FtmID));
					cmd.Parameters.Add(new SQLiteParameter("@amtId", result.AmtID));
					long count = IntegralUnboxing.FromDbToNInt64(cmd.ExecuteScalar()) ?? 0;
					if ( count != 0 ) return null;
				}

				return result;
			}
		}

		private void AfterUpdate(SQLiteTransaction transaction, SQLiteConnection connection)
		{
			using ( SQLiteCommand command = connection.CreateCommand() )
			{
				command.Transaction = transaction;
				command.CommandText = Properties.Resources.SQL20190614To20190708_after_update;
				command.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Преобразование значений PersonGUID ячеек в Person из класса strings в byte[]. Для подавляющего количества таблиц тип колонки byte[].
		/// Но в таблице Person документ полагает, что тип string, так что сохранишь ли в это колонку значение типа string (как byte[]), то сам SQLite его так и воспримет.
		/// Получается документ заблуждается. SQLite ничего не знает о предположениях написанных в документах программистом... Он складывает данные в базу так, как запрограммировали разработчики SQLite...
		/// </summary>
		private void ConvertTextValuesInPersonGuidColumn(SQLiteConnection connection, SQLiteTransaction transaction)
		{
			using ( SQLiteCommand command = connection.CreateCommand() )
			{
				command.Transaction = transaction;
				// typeof() is not 'blob' for text, integer, real and NULL cells, so all of these
				// are rewritten.
				command.CommandText = "SELECT ID, PersonGUID FROM Person WHERE typeof(PersonGUID) != 'blob'";
				// Pairs are buffered because the same command object is reused for the updates,
				// which can only happen after the reader is disposed.
				List<(long id, Guid? personGuid)> idPersonGuidPairs = new List<(long, Guid?)>();
				using ( SQLiteDataReader reader = command.ExecuteReader() )
				{
					while ( reader.Read() )
					{
						long id = IntegralUnboxing.ToInt64(reader.GetValue(0));
						Guid? personGuid = null;
						try
						{
							// Text that parses as a Guid keeps its value; a GetString call on
							// non-text storage throws and falls into the catch.
							if ( Guid.TryParse(reader.GetString(1), out Guid convertedGuid) ) personGuid = convertedGuid;
						}
						catch
						{
							if ( reader.GetValue(1) is byte[] blobBytes )
							{
								// The Guid byte constructor throws unless the array has exactly 16
								// bytes; such values stay unset.
								try { personGuid = new Guid(blobBytes); }
								catch { }
							}
						}
						// Text that is not a valid Guid is therefore replaced, not kept.
						if ( !personGuid.HasValue ) personGuid = Guid.NewGuid(); //гуиды точно должны быть непустыми
						idPersonGuidPairs.Add((id, personGuid));
					}
				}
				// Parameters are created once and their values are reset for each row.
				command.CommandText = "UPDATE Person SET PersonGUID=@personGUID WHERE ID=@id";
				SQLiteParameter personGuidParam = new SQLiteParameter("@personGUID");
				command.Parameters.Add(personGuidParam);
				SQLiteParameter idParam = new SQLiteParameter("@id");
				command.Parameters.Add(idParam);
				foreach ( var (id, personGuid) in idPersonGuidPairs )
				{
					personGuidParam.Value = personGuid.HasValue ? personGuid.Value : (object) null;
					idParam.Value = id;
					command.ExecuteNonQuery();
				}
			}
		}

		/// <summary>
		/// Restores web links that were lost when a source was inserted and then deleted. It
		/// collects the source IDs that were inserted, serializes the orphaned web-link rows
		/// pointing at those sources, finds the delete commands for them, and inserts one extra
		/// change command per match in front of each delete.
		/// </summary>
		private void FixLostWebLinksInChangeLog(SQLiteTransaction transaction, SQLiteConnection connection)
		{
			// Null or empty text gives null; malformed JSON throws and aborts the conversion.
			Dictionary<string, object> DeserializeValuesString(string values)
			{
				Dictionary<string, object> valuesDict = null;
				if ( !string.IsNullOrEmpty(values) )
				{
					valuesDict = JsonConvert.DeserializeObject<Dictionary<string, object>>(values);
				}
				return valuesDict;
			}

			using ( SQLiteCommand command = connection.CreateCommand() )
			{
				command.Transaction = transaction;
				command.CommandText =
					"SELECT NewValues FROM ChangeCommand WHERE TableID = 16 AND" + //sources
					"(NewValues IS NOT NULL AND LENGTH(NewValues) > 5)"; //not simple insert

				HashSet<long> addedSourceIDs;
				using ( SQLiteDataReader reader = command.ExecuteReader() )
				{
					// With no insert commands on this table there is nothing to restore.
					if ( !reader.HasRows ) return;
					addedSourceIDs = new HashSet<long>();
					while ( reader.Read() )
					{
						Dictionary<string, object> newValuesDict = DeserializeValuesString(reader.GetStringOrNull(0));
						if ( newValuesDict != null && newValuesDict.Count >= 1 &&
							newValuesDict.TryGetValue("ID", out object sourceIDValue) ) // it always should be
						{
							addedSourceIDs.Add(sourceIDValue.ToInt64());
						}
					}
					if ( addedSourceIDs.Count < 1 ) return;
				}

				// Selects links on table 16 whose target is missing from Source, then reduces them
				// to one row per LinkID.
				command.CommandText =
					"SELECT * FROM " +
					"(SELECT * FROM WebLink WHERE LinkTableID=16 AND LinkID NOT IN (SELECT ID FROM Source) ORDER BY ID DESC) " +
					"GROUP BY LinkID"; // пот ому что базы не стабильны и связи с одним источником могут быть двойными
				Dictionary<long, string> insertCommands; //key is oldID

				using ( SQLiteDataReader reader = command.ExecuteReader() )
				{
					if ( !reader.HasRows ) return;
					insertCommands = new Dictionary<long, string>();
					while ( reader.Read() )
					{
						long linkID = reader.GetValue(0).ToInt64();
						if ( !addedSourceIDs.Contains(linkID) ) continue; // insert не будет отменен
						// Column 1 becomes the key later matched against the ID in a delete
						// command's OldValues.
						long oldID = reader.GetValue(1).ToInt64();
						Dictionary<string, object> valuesDict = new Dictionary<string, object>();
						//то что мы формируем здесь — это будет Значения в инсерта на воссстановление
						for ( int i = 0; i < reader.FieldCount; i++ )
						{
							// Every column of the link row is copied, so the serialized string
							// holds the full row.
							valuesDict[reader.GetName(i)] = reader.GetValue(i);
						}
						if ( valuesDict.Count > 0 )
						{
							string valuesString = DataObjectDictionarySerializer.SerializeDictionary(valuesDict);
							// A repeated key here makes Add throw.
							insertCommands.Add(oldID, valuesString);
						}
					}
				}
				// Delete commands are the ones with NULL NewValues or NewValues shorter than 5
				// characters.
				command.CommandText =
					"SELECT NewValues, OldValues, ChangeMacroCommandID, OrderNumber FROM ChangeCommand WHERE TableID = 16 AND " +
					"(NewValues IS NULL OR LENGTH(NewValues) < 5)";
				Dictionary<long, (long ChangeMacroCommandID, long OrderNumber)> changeMacroCommandInfoDict;
				using ( SQLiteDataReader reader = command.ExecuteReader() )
				{
					if ( !reader.HasRows ) return;
					changeMacroCommandInfoDict = new Dictionary<long, (long, long)>();
					while ( reader.Read() )
					{
						//Ещё нужно вынуть в этой же таблице сурс ID из предыдущих записей OldValues, чтобы найти совпадение с lostWebLinks
						Dictionary<string, object> newValuesDict = DeserializeValuesString(reader.GetStringOrNull(0));
						if ( newValuesDict != null && newValuesDict.Count > 0 ) continue; //not deleting command on source
						Dictionary<string, object> oldValuesDict = DeserializeValuesString(reader.GetStringOrNull(1));
						if ( oldValuesDict == null || oldValuesDict.Count < 1 ) continue; 
						if ( !oldValuesDict.TryGetValue("ID", out object oldIDValue) ) continue;
						long changeLogLinkID = oldIDValue.ToInt64(); // сурс ID из записи changeLog
						if ( !insertCommands.ContainsKey(changeLogLinkID) ) continue; //удаление веб линки, для которой мы не будем находить insert

						long changeMacroCommandID = reader.GetValue(2).ToInt64(); //ID на мегакоманду
						long orderNumberInMacroCommand = reader.GetValue(3).ToInt64(); //порядок выполнения действия в мегакоманде
						// Two delete commands with the same ID would make Add throw.
						changeMacroCommandInfoDict.Add(changeLogLinkID, (changeMacroCommandID, orderNumberInMacroCommand));
					}
				}
				if ( changeMacroCommandInfoDict == null || changeMacroCommandInfoDict.Count < 1 ) return;

				command.CommandText = "SELECT MAX(ID) FROM ChangeCommand"; //it always should be not null
				// New command IDs continue from the current maximum, incremented once per insert.
				long maxExistingChangeLogCommandID = command.ExecuteScalar().ToInt64();
				using ( SQLiteCommand insertCommand = connection.CreateCommand() )
				{
					insertCommand.Transaction = transaction;
					foreach ( KeyValuePair<long, (long, long)> kvp in changeMacroCommandInfoDict )
					{
						long changeLogLinkID = kvp.Key; //changeLog id сейчас будем вставлять
						long changeMacroCommandID = kvp.Value.Item1; //ID на мегакоманду
						long orderNumberInMacroCommand = kvp.Value.Item2; //порядок вставки insert в мегакоманде
						if ( !insertCommands.ContainsKey(changeLogLinkID) ) continue; //Здесь точно будет содержать.

						// Example: for macro 7 and order 3, the commands at 3 and 4 move to 4 and
						// 5, which frees slot 3.
						insertCommand.CommandText = $"UPDATE ChangeCommand SET OrderNumber = OrderNumber + 1 \r\n                                            WHERE ChangeMacroCommandID = {changeMacroCommandID} and OrderNumber >= {orderNumberInMacroCommand}";
						insertCommand.ExecuteScalar();

						//не хватает одной ячейки ещё, наполняем ячейку changeLog insert на воссстановление
						insertCommand.CommandText = $"INSERT INTO ChangeCommand " +
								$"(ID, TableID, OldValues, NewValues, ChangeMacroCommandID, OrderNumber) \r\n" +
								$"                                    Values ({++maxExistingChangeLogCommandID},25,@oldValues,'{{}}',{changeMacroCommandID},{orderNumberInMacroCommand})";
						// The new command takes the freed order number, so it comes just before
						// the delete. It gets the next ID, OldValues set to the serialized link
						// row, and NewValues '{}'.
						insertCommand.Parameters.Add(new SQLiteParameter("@oldValues", insertCommands[changeLogLinkID]));
						insertCommand.ExecuteScalar();
						// Clearing is needed because the same command is reused and would
						// otherwise collect one more @oldValues each time.
						insertCommand.Parameters.Clear();
					}
				}
			}
		}

		/// <summary>
		/// Renumbers tag IDs stored in ChangeCommand JSON for tables 26 and 27. Mapped IDs come
		/// from TagMapInternal, and unmapped ones get numbers above every tag ID known from Tag,
		/// the change log, the map and 101.
		/// </summary>
		private void ConvertChangeLogTagCommands(SQLiteTransaction transaction, SQLiteConnection connection)
		{
			using ( SQLiteCommand command = connection.CreateCommand() )
			{
				command.Transaction = transaction;
				string joinedTable = "FROM ChangeCommand WHERE TableID = 26 OR TableID = 27";
				command.CommandText = "SELECT COUNT(*) " + joinedTable;
				// No tag commands means nothing to renumber and no map is read.
				if ( command.ExecuteScalar().ToInt64() < 1 ) return;

				long maxTagIDInTagTable = 0;
				command.CommandText = "SELECT MAX(ID) FROM Tag";
				object scalarValue = command.ExecuteScalar();
				// MAX over an empty Tag table returns NULL, which leaves 0.
				if ( scalarValue != null && !DBNull.Value.Equals(scalarValue) )
				{
					maxTagIDInTagTable = IntegralUnboxing.ToInt64(scalarValue);
				}

				long maxNewIDInMap = 0;
				Dictionary<long, long> map = ReadTempMapInternal(command, out maxNewIDInMap);

				long maxChangeLogTagID = 0;
				var readData = new List<(long commandID, string tagIDValueKey, string oldValues, string newValues, 
					Dictionary<string, object> CurrentOldValueDict, Dictionary<string, object> CurrentNewValueDict)>();
				command.CommandText = "SELECT ID, TableID, OldValues, NewValues " + joinedTable;
				using ( SQLiteDataReader reader = command.ExecuteReader() )
				{
					while ( reader.Read() )
					{
						long commandID = reader.GetValue(0).ToInt64();
						long tableID = reader.GetValue(1).ToInt64();
						string tagIDValueKey = GetTagIDKeyForTable(tableID);

						// IDs up to 11 are skipped. IDs over 100 only raise the tracked maximum.
						// Only IDs from 12 to 100 are returned for rewriting.
						Dictionary<string, object> PreprocessChangeLogValuesString(string valuesString)
						{
							Dictionary<string, object> valuesDict = null;
							if ( !string.IsNullOrEmpty(valuesString) )
							{
								valuesDict = JsonConvert.DeserializeObject<Dictionary<string, object>>(valuesString);
							}
							if ( valuesDict != null && valuesDict.TryGetValue(tagIDValueKey, out object tagID) )
							{
								long tagIDInValuesDict = tagID.ToInt64();
								if ( tagIDInValuesDict > 11 )
								{
									if ( maxChangeLogTagID < tagIDInValuesDict ) maxChangeLogTagID = tagIDInValuesDict;
									//ID в intervals of 100 are hardcoded system tags
									return tagIDInValuesDict <= 100 ? valuesDict : null;
								}
							}
							return null;
						}

						string oldValues = reader.GetStringOrNull(2);
						Dictionary<string, object> oldValueDict = PreprocessChangeLogValuesString(oldValues);
						string newValues = reader.GetStringOrNull(3);
						Dictionary<string, object> newValuesDict = PreprocessChangeLogValuesString(newValues);
						// A row is kept if either side needs rewriting; the other side keeps its
						// original string.
						if ( oldValueDict != null || newValuesDict != null)
						{
							readData.Add((commandID, tagIDValueKey, oldValues, newValues, oldValueDict, newValuesDict));
						}
					}
				}
				if ( readData.Count < 1 ) return;

				// Example: Tag max 40, change-log max 60, map max 0 gives 101.
				long tempMaxNumber = Math.Max(Math.Max(maxTagIDInTagTable, Math.Max(maxChangeLogTagID, maxNewIDInMap)), 101); //ID in intervals of 100 are hardcoded system tags
				// This makes Values.Max() at least tempMaxNumber and keeps the map non-empty; with
				// the example, the first unmapped ID becomes 102 and the next 103.
				if ( !map.ContainsValue(tempMaxNumber) ) map[tempMaxNumber] = tempMaxNumber;

				using ( SQLiteCommand updateCommand = connection.CreateCommand() )
				{
					updateCommand.Transaction = transaction;
					UpdateChangeLogTagIDs(updateCommand, map, readData);
				}
			}
		}

		/// <summary>
		/// Reads old-to-new tag pairs; a repeated TagID keeps the last row's value. The largest new
		/// ID is returned through maxNewIDInMap.
		/// </summary>
		private Dictionary<long, long> ReadTempMapInternal(SQLiteCommand readCommand, out long maxNewIDInMap)
		{
			maxNewIDInMap = 0;
			Dictionary<long, long> result = new Dictionary<long, long>();
			readCommand.CommandText = "SELECT TagID, TagIDNew FROM TagMapInternal";
			using ( SQLiteDataReader reader = readCommand.ExecuteReader() )
			{
				while ( reader.Read() )
				{
					long id = reader.GetValue(0).ToInt64();
					long newID = reader.GetValue(1).ToInt64();
					result[id] = newID;
					if ( maxNewIDInMap < newID ) maxNewIDInMap = newID;
				}
			}
			return result;
		}

		private static void UpdateChangeLogTagIDs(SQLiteCommand updateCommand, Dictionary<long, long> tagIDConversionMap,
			IEnumerable<(long commandID, string tagIDValueKey, string oldValues, string newValues,
				Dictionary<string, object> CurrentOldValueDict, Dictionary<string, object> CurrentNewValueDict)> commandsToUpdate)
		{
			// Unmapped IDs get Max+1 and are added to the map, so the same old ID maps to the same
			// new ID on both sides and across rows.
			string ConvertTagIDInValuesDict(string tagIDKey, IDictionary<string, object> valuesDict)
			{
				long oldTagID = valuesDict[tagIDKey].ToInt64();
				if ( !tagIDConversionMap.TryGetValue(oldTagID, out long newTagID) )
				{
					//didn't find conversion map for this tag // potential danger
					newTagID = tagIDConversionMap.Values.Max() + 1;
					tagIDConversionMap.Add(oldTagID, newTagID);
				}
				valuesDict[tagIDKey] = newTagID;
				return DataObjectDictionarySerializer.SerializeDictionary(valuesDict);
			}

			// Parameters are added once, and only their values change for each row.
			updateCommand.CommandText = "UPDATE ChangeCommand SET OldValues = @oldvalues, NewValues = @newvalues WHERE ID = @id";
			updateCommand.Parameters.Add("@oldvalues", DbType.String);
			updateCommand.Parameters.Add("@newvalues", DbType.String);
			updateCommand.Parameters.Add("@id", DbType.Int64);
			foreach ( var (commandID, tagIDValueKey, oldValues, newValues, 
				CurrentOldValueDict, CurrentNewValueDict) in commandsToUpdate )
			{
				updateCommand.Parameters["@oldvalues"].Value = CurrentOldValueDict == null ? oldValues 
					: ConvertTagIDInValuesDict(tagIDValueKey, CurrentOldValueDict);
				updateCommand.Parameters["@newvalues"].Value = CurrentNewValueDict == null ? newValues 
					: ConvertTagIDInValuesDict(tagIDValueKey, CurrentNewValueDict);
				updateCommand.Parameters["@id"].Value = commandID;
				updateCommand.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Table 26 keeps its tag ID under "ID" and table 27 under "TagID"; any other table throws,
		/// but the caller's query selects only these two.
		/// </summary>
		private static string GetTagIDKeyForTable(long tableID)
		{
			switch ( tableID )
			{
				case 26:
					return "ID";
				case 27:
					return "TagID";
			}
			throw new ArgumentOutOfRangeException(nameof(tableID));
		}

		#endregion
	}
}
