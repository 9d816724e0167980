using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using FTM.Data.DB;
using FTM.Data.DB.SQLite;
using FTM.Shared;
using System.Data.SQLite;
using System.Data.Common;

namespace FTM.Import
{
    /// <summary>
    /// Moves every table of an in-memory SQLite database into a new file database through ATTACH,
    /// then indexes the file.
    /// </summary>
    public class MemoryToDisk
    {
        public event EventHandler<EventArgs<int>> RecordsCounted;
        public event EventHandler<EventArgs<int>> TablesCounted;
        public event EventHandler<EventArgs<Tuple<string, int>>> TableCopied;

        public event EventHandler<System.EventArgs> DiskDatabaseClosing;

        /// <summary>
        /// Copies all tables into a file-database, and empties the tables of the memory-database.
        /// 
        /// Has been written because IFtmDatabase inherits from IFtmFileDatabase, thus can be used 
        /// to copy a memory-database to a file-database.
        /// </summary>
        /// <param name="memDatabase">The database the should be copied to file</param>
        /// <param name="filePath">The path of the file-database to create</param>
        /// <returns></returns>
        /// <remarks>Using SQLite Attach command</remarks>
        public bool CopyDataFromMemoryToFile(IFtmFileDatabase memDatabase, string filePath)
        {
            // Only SQLite storage can be copied; any other database returns false at once.
            SQLiteStorageProvider sqlProvider = memDatabase as SQLiteStorageProvider;

            if (sqlProvider == null)
            {
                return false;
            }

            bool result = false;
            SQLiteConnection con = sqlProvider.Connection as SQLiteConnection;
            if (con != null)
            {
                //  remove the file-database (if it exists already)...
                File.Delete(filePath);

                //  ...and create empty tables from our current database in 
                //     the newly created file-database.

                // crate the file-database
                SQLiteStorageProvider fileDB = new SQLiteStorageProvider(filePath);
                // Created with its schema and then closed, so the memory connection can attach the
                // file without a second open connection to it.
                IFtmFileDatabase fileDatabase = fileDB;
                fileDatabase.Create(false, false, true, false, false);

                // close the file-database, as the tables should be removed
                // from the memory-database, and placed into the file-database
                fileDatabase.Close();

                using (SQLiteCommand cmd = con.CreateCommand())
                {
                    List<string> tableList = new List<string>();

                    //  get list of tables
                    cmd.CommandText = "SELECT name FROM sqlite_master WHERE type = 'table' ORDER BY 1";
                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        // With no tables the loops below do nothing, but the attach, detach, open
                        // and index steps still run.
                        if ((reader != null) && (reader.HasRows))
                        {
                            while (reader.Read())
                            {
                                 tableList.Add(reader.GetString(0));
                            }
                            reader.Close();
                        }
                    }
                    // Unlike the other events this one is raised through Raise, which may handle a
                    // missing subscriber itself.
                    this.TablesCounted.Raise(this, new EventArgs<int>(tableList.Count));

                    Dictionary<string, int> recordCountPerTable = new Dictionary<string, int>();
                    
                    // Rows are only counted when someone listens, because counting means a full
                    // query per table; otherwise TableCopied reports 0 rows.
                    if (RecordsCounted != null)
                    {
                        int maxCount = 0;

                        //  count number of rows
                        foreach (string tableName in tableList)
                        {
                            // Table names come from sqlite_master but are still quoted, because
                            // names with spaces or quotes cannot be inserted as they are.
                            cmd.CommandText = string.Format("select count(*) from {0}", QuoteIdentifier(tableName));
                            int recordCount = Convert.ToInt32(cmd.ExecuteScalar());
                            maxCount += recordCount;
                            recordCountPerTable.Add(tableName, recordCount);
                        }

                        RecordsCounted(this, new EventArgs<int>(maxCount));
                    }

                    // The path is passed as a parameter, and the parameter is cleared afterwards
                    // so it does not remain on the later commands that reuse this cmd.
                    cmd.CommandText = "ATTACH DATABASE @filePath AS fileDb";
                    cmd.Parameters.AddWithValue("@filePath", filePath);
                    cmd.ExecuteNonQuery();
                    cmd.Parameters.Clear();

                    //  insert data into the attached file-database, and when done with
                    //  a table do a delete from the memory-database
                    foreach (string tableName in tableList)
                    {
                        //  http://www.sqlite.org/c3ref/step.html :-
                        //  Note that SQLITE_BUSY is a "permanent" failure and should NOT be 
                        //  retried, but SQLITE_IOERR_BLOCKED, despite having an identical "error code", 
                        //  is actually a temporary error.
                        try
                        {
                            // The column order must match, because the file tables were created
                            // from the same schema and select * copies columns by position.
                            cmd.CommandText = string.Format("INSERT into fileDb.{0} select * FROM main.{0}", QuoteIdentifier(tableName));
                            cmd.ExecuteNonQuery();
                        }
                        catch (SQLiteException)  
                        {
                            // this is a good place to know that it can fail when the file-system 
                            // becomes slow.
                            throw;
                        }

                        // delete from memory database
                        cmd.CommandText = string.Format("DELETE from main.{0}", QuoteIdentifier(tableName));
                        // Each table is emptied right after it is copied, so the memory in use
                        // does not stay doubled; if a copy throws, the tables already copied are
                        // empty in memory.
                        cmd.ExecuteNonQuery();

                        // notify of completed table
                        if (TableCopied != null)
                        {
                            int numberOfRecords = 0;
                            recordCountPerTable.TryGetValue(tableName, out numberOfRecords);
                            TableCopied(this, new EventArgs<Tuple<string, int>>(Tuple.Create<string, int>(tableName, numberOfRecords)));
                        }
                    }

                    // The file must be detached before this code opens it again with its own
                    // connection.
                    cmd.CommandText = "DETACH DATABASE 'fileDb'";
                    cmd.ExecuteNonQuery();

                    // open the database again, in order for the caller to 
                    // be able to continue using the database with its contents (creating more)
                    fileDB.Open();
                    // Raised after the file has been opened again but before indexing and closing.
                    DiskDatabaseClosing.Raise(this, System.EventArgs.Empty);

                    // index tables
                    fileDatabase.IndexTables();

                    // close the database again
                    fileDatabase.Close();
                    result = true;
                }
            }

            // result is only set to true after a full copy; every other path returns false.
            return result;
        }

        private static string QuoteIdentifier(string name)
        {
            // An identifier is quoted by doubling each embedded double quote, e.g. a"b becomes
            // "a""b".
            return "\"" + name.Replace("\"", "\"\"") + "\"";
        }
    }
}
