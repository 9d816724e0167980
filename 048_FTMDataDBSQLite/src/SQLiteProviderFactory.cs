using System;

using System.IO;
using System.Data.SQLite;

using FTM.Data.NextDB;
using FTM.Data.DF.SQLiteImpl;

namespace FTM.Data.DB.SQLite
{
    public class SQLiteProviderFactory : DbProviderFactory
    {
       public override bool CanOpen(string filename)
        {
            // Reads the first 21 bytes and accepts the file only when the byte at offset 20 is 12.
            const int headerSize = 21;
            const int skipCounters = 20;
            byte[] binaryArray = new byte[headerSize];
            try
            {
                // FileShare.None makes the open fail with IOException, and so return false, while
                // another handle holds the file.
                using (FileStream stream = new FileStream(filename, FileMode.Open, System.Security.AccessControl.FileSystemRights.ReadData, System.IO.FileShare.None, 
                            headerSize, FileOptions.SequentialScan))
                {
                    // A file shorter than 21 bytes leaves the rest of the array zero, so the test
                    // fails rather than throwing.
                    stream.Read(binaryArray, 0, headerSize);
                    stream.Close();
                }
                  return binaryArray[skipCounters] == 12;
             }
            catch (IOException)
            {
                 return false;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
            catch (System.Security.SecurityException )
            {
                return false;
            }
            catch (NotSupportedException)
            {
                 return false;
            }
            }

        public override IFtmDatabaseNext CreateDataProvider(IFtmFileDatabase storage, bool open)
        {
            // The cast requires storage to implement ISQLiteStorageProviderNext; any other
            // IFtmFileDatabase throws InvalidCastException.
            return new SQLiteDataProviderNext((ISQLiteStorageProviderNext)storage, open);
        }

        public override  IFtmFileDatabase CreateStorageProvider(string filename)
        {

            return new SQLiteStorageProviderNext(filename);
        }

        public override IFtmFileDatabase CreateReadonlyFastStorageProvider(string filename, bool singleThreadMode = true)
        {
            // Passing false for saveInMemDBIntoFile keeps changes in memory only; they are never
            // written back to the file.
            return new SQLiteInMemStorageProviderNext(filename, singleThreadMode, false);
        }

        public  override IDataExportProvider CreateDataExportProvider(string filename)
        {
            return new SQLiteDataExportProvider(filename);
        }

        /// <summary>
        /// The version the tree file's data manager writes into new files and requires of a file
        /// it opens for writing.
        /// </summary>
        public override FileDescriptor FileDescriptor
        {
            // A new descriptor is built on each read, with the manager's version constant and 0 as
            // the second value.
            get { return new FileDescriptor(FTM.Data.DF.SQLiteImpl.SQLiteDatabaseManager.cDatabaseVersion, 0); }
        }

        public override FileDescriptor GetFileDescriptor(string filename)
        {
            try
            {

                int userVersion;
                SQLiteConnection connection = null;
                try
                {
                    try
                    {
                        try
                        {
                            try
                            {
                                try
                                {
                                    // Each SQLiteException moves on to the next key, from GetB(7)
                                    // down to GetB(3); a failure with the last key reaches the
                                    // outer catch.
                                    connection = this.CreateConnection(filename, NextDbUtil.GetB(7));
                                    connection.Open();
                                }
                                catch (SQLiteException)
                                {
                                    connection = this.CreateConnection(filename, NextDbUtil.GetB(6));
                                    connection.Open();
                                }
                            }
                            catch (SQLiteException)
                            {
                                connection = this.CreateConnection(filename, NextDbUtil.GetB(5));
                                connection.Open();
                            }
                        }
                        catch (SQLiteException)
                        {
                            connection = this.CreateConnection(filename, NextDbUtil.GetB(4));
                            connection.Open();
                        }
                    }
                    catch (SQLiteException)
                    {
                        connection = this.CreateConnection(filename, NextDbUtil.GetB(3));
                        connection.Open();
                    }

                    using (var cmd = connection.CreateCommand())
                    {
                        cmd.CommandText = "PRAGMA user_version";
                        userVersion = Convert.ToInt32(cmd.ExecuteScalar());
                    }
                }
                finally
                {
                    // Closes whatever connection the variable last held, whether or not reading
                    // the version succeeded.
                    if (connection != null)
                    {
                        connection.Close();

                        connection = null;
                    }
                }

               return new FileDescriptor(userVersion, 0);
            }
            catch (SQLiteException error)
            {
                // A NotADb error becomes a FileFormatException; any other SQLite error is wrapped
                // in an FtmDbException.
                if (error.ErrorCode == (int)SQLiteErrorCode.NotADb)
                {
                    throw new FileFormatException(Properties.Resources.DBErrorInvalidFileFormat, error);
                }

                throw new FtmDbException(Properties.Resources.DBErrorUnknown, error);
            }
        }
        private SQLiteConnection CreateConnection(string filename, string password)
        {

            // Pooling is off, so Close releases the file instead of parking the connection in a
            // pool; synchronous writes are off and the journal is kept in memory.
            SQLiteConnectionStringBuilder sd = new SQLiteConnectionStringBuilder();
            sd.DataSource = NextDbUtil.PrepareDataSourceFilePath(filename);
            sd.SyncMode = SynchronizationModes.Off;
            sd.Pooling = false;
            sd.JournalMode = SQLiteJournalModeEnum.Memory;
            sd.Password = password;
            sd["CollateSettings"] = FTM.Shared.Utils.GetCollateSettingsForConnectionString();

            return new SQLiteConnection(sd.ConnectionString);
        }
    }
}
