/*
 * Column kinds stored as short values, numbered explicitly from zero to four.
 */
namespace FTM.Shared.Controls
{
	public enum ColumnType : short
	{
		Name = 0,
		Color = 1,
		Hint = 2,
		FamilySearchID = 3,
		Date = 4
	}
}
