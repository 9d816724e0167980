/*
 * Holds one column's name and whether it sorts descending; the attribute makes settings store it
 * as a string.
 */
using System.Configuration;

namespace FTM.Shared
{
	[SettingsSerializeAs(SettingsSerializeAs.String)]
	public class ColumnSortDescription
	{
		public string ColumnName { get; set; }

		public bool SortDescending { get; set; }


	}
}
