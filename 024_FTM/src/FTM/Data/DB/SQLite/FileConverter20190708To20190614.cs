/*
 * Downgrades an SQLite data file from format 20190708 back to 20190614. It runs the reverse SQL
 * script, converts macro-command titles and descriptions from node form back to strings, and then
 * hands off to the base conversion.
 */
using System.Data.SQLite;
using FTM.Data.CommandDescription;
using FTM.Data.DF.FilterSettings;
using FTM.Data.InternalTables;

namespace FTM.Data.DB.SQLite
{
	public class FileConverter20190708To20190614 : SqLiteSourceFileConverterBase
	{
		protected override int CountOfSyncTables { get; } = 16;

		public FileConverter20190708To20190614()
		{
			OldVersion = 20190708;
			NewVersion = 20190614;
		}

		#region IFileConverter

		public override void ConvertInternal(SQLiteTransaction transaction, SQLiteConnection connection)
		{
			using ( SQLiteCommand command = connection.CreateCommand() )
			{
				command.Transaction = transaction;
				command.CommandText = Properties.Resources.SQL20190708To20190614;
				command.ExecuteNonQuery();
			}

			// Titles and descriptions both use the same node-to-string conversion.
			ChangeMacroCommandConverter.Convert(transaction, connection, ConvertHelper.ConvertFromNodeToString, ConvertHelper.ConvertFromNodeToString);

			base.ConvertInternal(transaction, connection);
		}

		#endregion
	}
}
