/*
 * Maps a table index, given as a TableIndexes value or a raw int, to its table name by position in
 * a static array. Positions with no table name hold null.
 */
namespace FTM.Data.DF.DataObjectProvider
{
  public class TableAndIndexAssociativity
  {
    /// <summary>
    /// Each position must match the numeric value of its index. For example, index 5 returns
    /// "Person": 0 is null, 1 ChildRelationship, 2 Fact, 3 FactType, 4 Note, 5 Person. The array
    /// has 32 entries, so valid indexes run from 0 to 31.
    /// </summary>
    static readonly string[] TablesNames = { 
		null, 
		"ChildRelationship",  // TableIndexes.TablesIndexChild 
		"Fact",               // TableIndexes.TablesIndexFacts  
    "FactType",           // TableIndexes.TablesIndexFactType
    "Note",               // TableIndexes.TablesIndexNote   
    "Person",             // TableIndexes.TablesIndexPerson 
    "Place",              // TableIndexes.TablesIndexPlace  
    "Relationship",       // TableIndexes.TablesIndexRelationship
    "Setting",            // TableIndexes.TablesIndexSetting
    "Task",               // TableIndexes.TablesIndexTask
    "MasterSource",       // TableIndexes.TablesIndexMasterSource
    null,                 // TableIndexes.TablesIndexSourceCitation
    "Repository",         // TableIndexes.TablesIndexRepository
    "MediaFile",          // TableIndexes.TablesIndexMediaFile
    "MediaLink",          // TableIndexes.TablesIndexMediaLink
    null,
    "Source",             // TableIndexes.TablesIndexSource 
    "SourceLink",         // TableIndexes.TablesIndexSourceLink     
    null,                 // TableIndexes.TablesIndexMediaFileBookmark
    null,
    null,
    "Publication",        // TableIndexes.TablesIndexPublication
    "HistoryList",        // TableIndexes.TablesIndexHistoryList
    "Deleted",            // TableIndexes.TablesIndexDeleted
    null,
    "WebLink",            // TableIndexes.TablesIndexWebLink
    "Tag",                // TableIndexes.TablesIndexTag
    "TagLink",            // TableIndexes.TablesIndexTagLink
    null,
    null,
    null,
    "PersonExternal"      // TableIndexes.TablesIndexPersonExternal
    };

    /// <summary>
    /// The class exposes only static lookups, so it is never instantiated.
    /// </summary>
    private TableAndIndexAssociativity() {}

    public static string GetTableName(TableIndexes index)
    {
      // An index below 0 or above 31 throws IndexOutOfRangeException. A valid index can still
      // return null, and callers must handle that.
      return TablesNames[(int)index];
    }

    public static string GetTableName(int index)
    {
      return TablesNames[index];
    }
  }
}
