/*
 * Represents one row of the Task table, a task attached to another record, stored in the inherited
 * _data array and indexed by the Column constants. The attached record is identified by a link ID
 * plus a table ID, the table's position in DbUtil.DataObjects. Attach fills both and saves at
 * once, while the other setters only write the array and mark the record Modified. Creation and
 * due dates are stored as integers packed by DbUtil.EncodeDateTime, so they keep whole minutes
 * only.
 */
using System;
using System.Xml;
using System.Text;
using FTM.Data.DF;

namespace FTM.Data.DB
{
  /// Represents a data row in the Task database table.
  public sealed class DbTask : DbRecord, IDbTask
  {
    /// <summary>
    /// Indices into _data that match TableData's column order; index 3, the Category column, has no
    /// constant here.
    /// </summary>
    public const int ColumnId = 0;
    public const int ColumnLinkID = 1;
    public const int ColumnLinkTableID = 2;
    public const int ColumnTaskPriority = 4;
    public const int ColumnCreateDate = 5;
    public const int ColumnDueDate = 6;
    public const int ColumnComplete = 7;
    public const int ColumnSystemTask = 8;
    public const int ColumnTaskText = 9;
    public const int ColumnUpdateDate = 10;
    public const int ColumnUID = 11;

    #region Set Up Constructors
    /// Structured instantiator.
    public DbTask(IFtmDatabase db, int id, int linkId, int linkTableId)
      : base(db, new object[]{
        id, 
        linkId,
        linkTableId,
        (int)0, 
        (int)0, 
        DbUtil.EncodeDateTime(DateTime.Now), 
        (int)0,
        false,
        false,
        string.Empty,
        System.DateTime.Now,
      })
    {
    }

    /// Instantiator for loading denormalized data (e.g. XML/CSV Import)
    public DbTask(IFtmDatabase db, XmlNode node) : base(db, node) { }

    /// Instantiator for constructing from object array.
    public DbTask(IFtmDatabase db, object[] data) : base(db, data) { }
    #endregion

    #region Table definitions
    /// <summary>
    /// The order of these columns fixes the _data indices. CreateDate and DueDate are Integer
    /// columns holding DbUtil-encoded values, while UpdateDate holds a DateTime.
    /// </summary>
    private static DbTable TableData = new DbTable("Task", "Tasks", new DbColumn[]{
      new DbColumn("ID", ColumnType.Integer, 0, IndexType.DoIndex, LoadType.NoDelay) { AllowDBNull = false },
      new DbColumn("LinkID", ColumnType.Integer, 0, IndexType.NoIndex, LoadType.NoDelay),
      new DbColumn("LinkTableID", ColumnType.Integer, 0, IndexType.NoIndex, LoadType.NoDelay),
      new DbColumn("Category", ColumnType.Integer, 0, IndexType.NoIndex, LoadType.NoDelay),
      new DbColumn("TaskPriority", ColumnType.Integer, 0, IndexType.NoIndex, LoadType.NoDelay),
      new DbColumn("CreateDate", ColumnType.Integer, 0, IndexType.NoIndex, LoadType.NoDelay),
      new DbColumn("DueDate", ColumnType.Integer, 0, IndexType.NoIndex, LoadType.NoDelay),
      new DbColumn("Complete", ColumnType.Boolean, 0, IndexType.NoIndex, LoadType.NoDelay),
      new DbColumn("SystemTask", ColumnType.Boolean, 0, IndexType.NoIndex, LoadType.NoDelay),
      new DbColumn("TaskText", ColumnType.String, 1001, IndexType.NoIndex, LoadType.NoDelay),
      new DbColumn("UpdateDate", ColumnType.DateTime, 0, IndexType.DoIndex, LoadType.NoDelay),
      new DbColumn("UID", ColumnType.String, 0, IndexType.NoIndex, LoadType.NoDelay) { AllowDBNull = false },
    });

    /// Gets Task Table Definition
    public static DbTable Table { get { return TableData; } }

    protected override DbTable GetTable() { return Table; }
    #endregion

    #region Link Definitions
    private static DbLink[] LinkData;

    public static DbLink[] Link
    {
      get
      {
        if (LinkData == null)
        {
          // Built on first access, because DbUtil creates its Task prototype before its TagLink
          // field is assigned. The entry lists TagLink rows that refer to a task through their
          // column 2, with LinkRemove.Row.
          LinkData = new DbLink[]{
            new DbLink(DbUtil.TagLink, 2, LinkRemove.Row)
          };
        }
        return LinkData;
      }
    }

    protected override DbLink[] GetLink() { return Link; }

    public override DateTime CreateDate
    {
      // Decodes the packed value as local time and converts it to UTC. The setter converts to
      // local time before encoding, so a UTC value round-trips to the minute.
      get { return DbUtil.DecodeDateTime((int)_data[ColumnCreateDate]).ToUniversalTime(); }
      set { _data[ColumnCreateDate] = DbUtil.EncodeDateTime(value.ToLocalTime()); Modified = true; }
    }

    public override DateTime UpdateDate
    {
      get { return ((DateTime)_data[ColumnUpdateDate]).ToUniversalTime(); }
      set { _data[ColumnUpdateDate] = value; Modified = true; }
    }

    public override IDbDataObject NewInstance(IFtmDatabase db, object[] data) { return new DbTask(db, data); }
    public override IDbDataObject NewInstance(IFtmDatabase db, XmlNode node) { return new DbTask(db, node); }
    /// <summary>
    /// A task made from a bare ID is attached to nothing: its link ID and link table ID are both 0.
    /// </summary>
    public override IDbDataObject NewInstance(IFtmDatabase db, int id) { return new DbTask(db, id, 0, 0); }
    #endregion

    #region IDbLinkObject Object Implementation


    /// <summary>
    /// Getter: Get or set the object this task is attached to
    /// </summary>
    int IDbLinkObject.LinkId
    {
      get { return (int)_data[ColumnLinkID]; }
      set { _data[ColumnLinkID] = value; Modified = true; }
    }

    /// <summary>
    /// Getter: Get or set the table of the object this task is attached to
    /// </summary>
    int IDbLinkObject.TableId
    {
      // The value is a position in DbUtil.DataObjects, as Attach sets it from the target table's
      // LinkTableID.
      get { return (int)_data[ColumnLinkTableID]; }
      set { _data[ColumnLinkTableID] = value; Modified = true; }
    }

    IDbDataObject IDbLinkObject.LinkedDataObject
    {
      get { return Db.GetLinkedObject(this); }
      // Setting the linked object goes through Attach, so the record is saved immediately.
      set { (this as IDbTask).Attach(value); }
    }
    #endregion

    #region IDbTask Object Implementation

    int IDbTask.Priority
    {
      get { return (int)_data[ColumnTaskPriority]; }
      set { _data[ColumnTaskPriority] = value; Modified = true; }
    }

    DateTime IDbTask.CreateDate
    {
      get { return CreateDate; }
      // Like the CreateDate override, this converts the value to local time before encoding.
      set { _data[ColumnCreateDate] = DbUtil.EncodeDateTime(value.ToLocalTime()); Modified = true; }
    }

    DateTime IDbTask.DueDate
    {
      // Due dates are encoded and decoded without any time-zone conversion, unlike CreateDate.
      get { return DbUtil.DecodeDateTime((int)_data[ColumnDueDate]); }
      set { _data[ColumnDueDate] = DbUtil.EncodeDateTime(value); Modified = true; }
    }

    bool IDbTask.HasDueDate
    {
      // 0 marks no due date; a due date of exactly 2000-01-01 00:00 also encodes to 0 and reads as
      // none.
      get { return (int)_data[ColumnDueDate] != 0; }
      set 
      { 
        // Only false has an effect, clearing the due date; to set one, assign DueDate.
        if (!value) 
        { 
          _data[ColumnDueDate] = 0; 
          Modified = true; 
        }
      }
    }
    
    bool IDbTask.Complete
    {
      get { return (bool)_data[ColumnComplete]; }
      set { _data[ColumnComplete] = value; Modified = true; }
    }

    string IDbTask.Text
    {
      get { return (string)_data[ColumnTaskText] ?? string.Empty; }
      set { _data[ColumnTaskText] = value ?? string.Empty; Modified = true; }

    }

    bool IDbTask.SystemTask
    {
      get { return (bool)_data[ColumnSystemTask]; }
      set { _data[ColumnSystemTask] = value; Modified = true; }
    }

    void IDbTask.Attach(IDbDataObject dataObject)
    {
      // dataObject must not be null. Its ID and its table's LinkTableID identify the target, and
      // Save writes the change at once.
      _data[ColumnLinkID] = dataObject.ID;
      _data[ColumnLinkTableID] = dataObject.Table.LinkTableID;
      Modified = true;

      Save();
    }

    #endregion

    #region IComparable Members

    /// <summary>
    /// Orders tasks by their ToString text; any other object, including null, raises
    /// ArgumentException.
    /// </summary>
    int IComparable.CompareTo(object obj)
    {
      IDbTask rel = obj as IDbTask;
      if (rel != null)
        return this.ToString().CompareTo(rel.ToString());

      StringBuilder sb = new StringBuilder();
      sb.AppendFormat("Object is not a(n) {0}", this.GetType().Name);
      throw new System.ArgumentException(sb.ToString());
    }

    #endregion
  }
}
