using System.Data;

namespace FTM.Sources.Data
{
    /// <summary>
    /// One source template's record: a text column per field, and the single row the template view
    /// edits.
    /// </summary>
    public class SourceDataTable : DataTable
    {
        public SourceDataTable(string tableName, params string[] columnNames)
            : base(tableName)
        {
            foreach (string columnName in columnNames)
            {
                Columns.Add(columnName, typeof(string));
            }
            Rows.Add(NewRow());
        }

        /// <summary>
        /// The record the template view edits.
        /// </summary>
        public DataRow Record
        {
            get { return Rows[0]; }
        }
    }
}
