/*
 * Stores sync settings as name/value string rows in the Sync_Setting table and reads them back.
 * Each method hands a lambda to the base class's ExecuteCommandSync, and the lambda does nothing
 * when the connection it gets is null. Any exception that reaches a method's catch is rethrown as
 * DataIsNotAvailableException with the original as its inner exception. SetSettings writes a batch
 * through two commands that share one parameter object, and GetSettings builds a list from every
 * row of the table.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;

using FTM.Data.DF.DataObjectProvider;
using FTM.Data.DF.Sync;
using FTM.Data.DF.Sync.DataObjects;

namespace FTM.Data.DF.SQLiteImpl.Sync
{
    /// <summary>
    /// SyncSettingProvider for SQLite database
    /// </summary>
    internal class SQLSyncSettingsProvider : SQLSyncProvider, ISyncSettingsProvider
    {
        /// <summary>
        /// Creates new instance of SQLite SettingProvider
        /// </summary>
        /// <param name="dbQueue">Database queue to be used by the new provider</param>
        public SQLSyncSettingsProvider(IDatabaseQueue dbQueue) :
            base(dbQueue)
        { }

        /// <see cref="SQLSyncProvider.TableName"/>
        public override string TableName { get { return "Sync_Setting"; } }

        /// <see cref="ISyncSettingsProvider.SetSetting"/>
        public void SetSetting(string settingName, string settingValue)
        {
            //Check required parameters
            if (settingName == null) { throw new ArgumentNullException("'settingName' is null"); }

            try
            {
                this.ExecuteCommandSync((conn) =>
                {
                    if (conn == null) { return; }
                    // Positional ? parameters bind in the order they are added below: the name
                    // first, then the value.
                    string commandText = "INSERT OR REPLACE INTO " + TableName + " (Name, StringValue) Values (?, ?)";
                    SQLiteCommand command = GetSQLiteCommand(commandText);

                    command.Parameters.Add(new SQLiteParameter() { Value = settingName });
                    command.Parameters.Add(new SQLiteParameter() { Value = settingValue });

                    command.ExecuteNonQuery();
                });
            }
            catch (Exception e)
            {
                throw new DataIsNotAvailableException("", e);
            }
        }

        /// <see cref="ISyncSettingsProvider.SetSettings"/>
        public void SetSettings(IEnumerable<Setting> settings)
        {
            //Check required parameters
            if (settings == null) { throw new ArgumentNullException("'settings' is null"); }

            try
            {
                this.ExecuteCommandSync((conn) =>
                {
                    if (conn == null) { return; }
                    string commandText = "INSERT OR REPLACE INTO " + TableName + " (Name, StringValue) Values (@1, @2)";
                    SQLiteCommand command = GetSQLiteCommand(commandText);

                    var param1 = new SQLiteParameter("@1", DbType.String);
                    var param2 = new SQLiteParameter("@2", DbType.String);

                    command.Parameters.Add(param1);
                    command.Parameters.Add(param2);
                    // Name is no unique key of the table, so a setting's rows go before it is written again.
                    SQLiteCommand deleteCommand = GetSQLiteCommand("DELETE FROM " + TableName + " WHERE Name = @1");
                    // param1 is in both commands, so setting its Value once per loop sets the name
                    // for the delete and the insert together.
                    deleteCommand.Parameters.Add(param1);

                    // For each setting the delete runs before the insert. Example: [("A","1"),
                    // ("A","2")] leaves one row, A = "2". An empty sequence writes nothing, and a
                    // null element throws inside the loop and comes out wrapped.
                    foreach (var setting in settings)
                    {
                        param1.Value = setting.Name;
                        param2.Value = setting.StringValue;

                        deleteCommand.ExecuteNonQuery();
                        command.ExecuteNonQuery();
                    }
                });
            }
            catch (Exception e)
            {
                throw new DataIsNotAvailableException("", e);
            }
        }

        /// <see cref="ISyncSettingsProvider.GetSettings"/>
        public List<Setting> GetSettings()
        {
            // Stays null when the table has no rows or the connection is null, so callers get null
            // rather than an empty list.
            List<Setting> settings = null;

            try
            {
                this.ExecuteCommandSync((conn) =>
                {
                    if (conn == null) { return; }
                    string commandText = "SELECT Name, StringValue FROM " + TableName;
                    using (SQLiteDataReader reader = GetSQLiteCommand(commandText).ExecuteReader())
                    {
                        // The first Read decides whether a list is made at all; the do/while then
                        // takes that row before it reads the next one.
                        if (reader.Read())
                        {
                            settings = new List<Setting>();
                            do
                            {
                                // GetValue gives DBNull, not null, for a NULL column, and DBNull's
                                // ToString is an empty string, so a NULL value reads back as ""
                                // here.
                                object objectValue = reader.GetValue(1);
                                settings.Add(new Setting
                                {
                                    Name = reader.GetString(0),
                                    StringValue = objectValue != null ? objectValue.ToString() : null
                                });
                            }
                            while (reader.Read());
                        }
                    }
                });
            }
            catch (Exception e)
            {
                throw new DataIsNotAvailableException("", e);
            }

            return settings;
        }
    }
}
