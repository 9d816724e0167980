/*
 * Checks whether a file is a database of this kind by comparing its first 18 bytes with a fixed
 * signature, and reads its version, revision and project ID from the "Setting" table through
 * VistaDB. GetFileDescriptor and GetProjectID each open their own exclusive connection with
 * ConnectEx, read-only when the file has the read-only attribute, and close it before returning.
 * GetFileVersion needs a connection that is already open and leaves closing it to the caller. The
 * provider-creation methods throw NotImplementedException.
 */
using FTM.Data.NextDB;
using System;
using System.IO;
using System.Linq;
using System.Security;
using System.Security.AccessControl;
using VistaDB;

namespace FTM.Data.DB.DDA
{
    public class DdaProviderFactory: DbProviderFactory
    {
        /// <summary>
        /// Opens the file with FileShare.None and an 18-byte buffer. I/O, access, security and
        /// unsupported-path errors return false instead of propagating.
        /// </summary>
        public override bool CanOpen(string filename)
		{
			byte[] firstBytes1 = { 4, 0, 3, 0, 0, 0, 0, 0, 0, 0, 4, 0, 0, 0, 0, 0, 0, 128 };
			byte[] firstBytes = new byte[18];
			try
			{
				using (FileStream fs = new FileStream(filename, FileMode.Open, FileSystemRights.ReadData, FileShare.None, 18, FileOptions.SequentialScan))
				{
					fs.Read(firstBytes, 0, 18);
					fs.Close();
				}
				// SequenceEqual compares the arrays byte by byte in order, so one differing byte
				// gives false.
				return firstBytes1.SequenceEqual(firstBytes);
			}
			catch (IOException)
			{
				return false;
			}
			catch(System.UnauthorizedAccessException)
			{
				return false;
			}
			catch (SecurityException)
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
			throw new NotImplementedException();
		}

        public override IFtmFileDatabase CreateStorageProvider(string filename)
        {
            throw new NotImplementedException();
        }

        public override IDbAnalyzer CreateAnalyzer(bool extended)
        {
            throw new NotImplementedException();
        }

        public override IDataExportProvider CreateDataExportProvider(string filename)
        {
            throw new NotImplementedException();
        }

        public override FileDescriptor GetFileDescriptor(string filename)
        {
            // Passing the file's read-only attribute to the connection means a read-only file is
            // opened read-only.
            var readonly1 = (File.GetAttributes(filename) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly;
            VistaDBDatabase vista = new VistaDBDatabase
            {
                DatabaseName = filename,
                Exclusive = true,
                ReadOnly = readonly1
            };
            vista.ConnectEx();
            // GetFileVersion reads through this connection, so Close must come after it.
            GetFileVersion(vista, out int version, out int revision);
			vista.Close();
			return new FileDescriptor(version, revision);
        }

		public override Guid GetProjectID(string filename)
		{
            var readonly1 = (File.GetAttributes(filename) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly;
            VistaDBDatabase vista = new VistaDBDatabase
			{
				DatabaseName = filename,
				Exclusive = true,
				ReadOnly = readonly1
            };
			vista.ConnectEx();
            Guid pid = Guid.Empty;
			VistaDBTable table = new VistaDBTable(vista, "Setting");
			table.Open();
			// Column 1 holds the setting name for filtering and column 2 its value.
			string filter = String.Format("{0}='ProjectID'", table.ColumnName(1));
			// If the filter fails or matches no row, pid stays Guid.Empty. A value that TryParse
			// cannot parse also leaves Guid.Empty, because TryParse sets its output to the default
			// on failure.
			if (table.SetFilter(filter))
			{
				if(!table.EndOfSet())
				{
					Guid.TryParse(table.GetString(2), out pid);
				}
			}
			table.ClearFilter();
			vista.Close();
			return pid;
		}

		private void GetFileVersion(VistaDBDatabase vista, out int version, out int revision)
        {
			// This fixed default stays only when the Find below matches no row. If a row is found
			// but its value is not an integer, TryParse overwrites version with 0.
			version = 20070723;
			revision = 0;
			VistaDBTable table = new VistaDBTable(vista, "Setting");
			table.Open();
            // Looks up the key "ID:1" in the Setting_ID_IDX index and reads column 2 of the row it
            // finds.
            if (table.Find("ID:1", "Setting_ID_IDX"))
			{
				int.TryParse(table.GetString(2), out version);
			}
			string filter = String.Format("{0}='FileRevision'", table.ColumnName(1));
			if (table.SetFilter(filter))
			{
				if (!table.EndOfSet())
				{
					int.TryParse(table.GetString(2), out revision);
				}
			}
			// Only the filter is cleared here. The connection stays open for the caller to close.
			table.ClearFilter();
		}

        public override IFtmFileDatabase CreateReadonlyFastStorageProvider(string filename, bool singleThreadMode = true)
        {
            throw new NotImplementedException();
        }
    }
}
