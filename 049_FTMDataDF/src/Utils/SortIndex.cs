/*
 * Creates a uniquely named SQLite index over the columns of a set of sort descriptors and later
 * drops it on a given connection, ignoring SQLite errors on the drop.
 */
using FTM.Data.DF.DataObjectProvider;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using System.Text;

namespace FTM.Data.DF.Utils
{
	class SortIndex : ISQLDisposable
	{
		public static SortIndex Create(SQLiteConnection conn, string targetTable, IEnumerable<SortDescriptor> descriptions)
		{
			StringBuilder sb = new StringBuilder("IX_SORTDESC");
			foreach (var desc in descriptions)
			{
				sb.Append('_').Append(desc.ColumnName);
			}
			// A random Guid without dashes is appended directly, so repeated indexes over the same
			// columns get distinct names, such as IX_SORTDESC_Name_Age followed by 32 hex digits.
			sb.Append(Guid.NewGuid().ToString("N"));
			// The index columns reuse the ORDER BY text, so collation and ASC/DESC carry into the
			// index definition.
			var orderByClause = SortDescriptorHelper.GetSQLClauseRepresentation(descriptions);
			using (var command = conn.CreateCommand())
			{
				var cmdText = string.Format("CREATE INDEX {0} ON {1} ({2})", sb.ToString(), targetTable, orderByClause);
				command.CommandText = cmdText;
				command.ExecuteScalar();
			}
			return new SortIndex(sb.ToString(), descriptions);
		}

		private SortIndex(string indexName, IEnumerable<SortDescriptor> descriptors)
		{
			IndexName = indexName;
			SortDescriptors = descriptors;
		}
		public void Dispose(SQLiteConnection conn)
		{
			try
			{
				using (var command = conn.CreateCommand())
				{
					var cmdText = "DROP INDEX IF EXISTS " + IndexName;
					command.CommandText = cmdText;
					command.ExecuteScalar();
				}
			}
			catch (SQLiteException)
			{
				// Ignore!
			}
			GC.SuppressFinalize(this);
		}
		public IEnumerable<SortDescriptor> SortDescriptors { get; private set; }
		public string IndexName { get; private set; }
	}
}
