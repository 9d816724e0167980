/*
 * Describes one database table: its name, its XML group name and its ordered columns. Helpers map
 * between column names and positions and build index names and column lists. The link-table ID is
 * looked up lazily through DbUtil.GetTableID, and a static byte buffer shared by all callers is
 * handed out on request.
 */
using System.Collections.Generic;
using FTM.Data.DF;

namespace FTM.Data.DB
{
  public class DbTable
  {
    private string _tableName;
    private string _xmlGroup;
    private DbColumn[] _columns;
    /// <summary>
    /// -1 means not yet resolved; a name that DbUtil.GetTableID cannot find stays -1 and is
    /// searched again on every read.
    /// </summary>
    private int _linkTableID = -1;
    private IDictionary<string, int> _sortedColumnNames;
    public static byte[] bytes;

    public DbTable(string tableName, string xmlGroup, params DbColumn[] columns)
    {
      _tableName = tableName;
      _columns = columns;
      _xmlGroup = xmlGroup;
      _linkTableID = -1;

      // Setup the structures for fast column look up by name
      _sortedColumnNames = new Dictionary<string, int>(columns.Length);
      // With duplicate names the dictionary keeps the last index, while ColumnIndex returns the
      // first.
      for (int i = 0; i < columns.Length; i++)
        _sortedColumnNames[columns[i].Name] = i;
    }

    public virtual int LinkTableID
    {
      get
      {
        if (_linkTableID == -1)
          _linkTableID = DbUtil.GetTableID(_tableName);
        return _linkTableID;
      }
    }

    public string ColumnName(int columnIndex)
    {
      return _columns[columnIndex].Name;
    }

    public int ColumnIndex(string columnName)
    {
      for (int i = 0; i < _columns.Length; i++)
        if (_columns[i].Name == columnName)
          return i;
      return -1;
    }

    public int ColumnIndexFast(string columnName)
    {
      int index = -1;
      _sortedColumnNames.TryGetValue(columnName, out index);
      return index;
    }

    public string ColumnIndexName(int columnIndex)
    {
      return ColumnIndexName(_columns[columnIndex].Name);
    }

    public string ColumnIndexName(string columnName)
    {
      // For table Task and column UpdateDate this gives Task_UpdateDate_IDX.
      return TableName + "_" + columnName + "_IDX";
    }

    public string TableName
    {
      get { return _tableName; }
    }

    public string XmlGroup
    {
      get { return _xmlGroup; }
    }

    public DbColumn[] Columns
    {
      get { return _columns; }
    }

    public string ColumnList
    {
      get
      {
        string list = _columns[0].Name;
        for (int index = 1; index < _columns.Length; index++)
        {
          list = list + ", " + _columns[index].Name;
        }
        return list;
      }
    }

    public static byte[] ByteBuffer
    {
      get
      {
        // A missing or shorter array is replaced with a new 100000-byte one, and every caller gets
        // that same array.
        if (bytes == null || bytes.Length < 100000)
        {
          bytes = new byte[100000];
        }
        return bytes;
      }
    }
  }
}
