/*
 * Represents one row of the MasterSource table as a DbRecord whose values live in the inherited
 * _data array, indexed by the Column constants, which follow the column order of the table
 * definition. The interface members read and write that array directly. On read they turn stored
 * nulls into empty strings or zero; on write they turn empty strings or zero into nulls, and they
 * mark the record Modified. Media, repository and associated-source queries are passed to the
 * owning database. Template data is kept as an XML string in one column, turned to and from an
 * object array by the two static helpers at the end, and the parsed array is cached on the record.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Xml.XPath;
using FTM.Data.DF;
using System.IO;

namespace FTM.Data.DB
{
  public class DbMasterSource : DbRecord, IDbMasterSource, IDbMediaCounter
{
    /// <summary>
    /// Positions in _data; each must equal the index of the same column in TableData below, because
    /// the getters and setters index the array with these numbers.
    /// </summary>
    public const int ColumnId = 0;
    public const int ColumnTitle = 1;
    public const int ColumnAuthor = 2;
    public const int ColumnPublisher = 3;
    public const int ColumnPublisherLocation = 4;
    public const int ColumnPublishDate = 5;
    public const int ColumnRepositoryId = 6;
    public const int ColumnCallNumber = 7;
    public const int ColumnComments = 8;
    public const int ColumnPID = 9;
    public const int ColumnSourceType = 10;
    public const int ColumnData = 11;
    public const int ColumnCreateDate = 12;
    public const int ColumnUpdateDate = 13;
    public const int ColumnUID = 14;

    #region Link definition


    /// <summary>
    /// Built on first access rather than in a static initializer: DbUtil creates its MasterSource
    /// prototype before its Source and MediaLink fields are assigned, so an eagerly built array
    /// could capture nulls.
    /// </summary>
    public static DbLink[] Link
    {
      get
      {
        if (LinkData == null)
        {
          // Each entry pairs a referencing table's prototype with a column index and a LinkRemove
          // mode: Cell for Source, Row for MediaLink.
          LinkData = new DbLink[] {
            new DbLink(DbUtil.Source, 1, LinkRemove.Cell),
            new DbLink(DbUtil.MediaLink, 1, LinkRemove.Row)
          };
        }

        return LinkData;
      }
    }
    #endregion

    #region Local structures
    private static DbLink[] LinkData;
    #endregion

    /// <summary>
    /// Builds a blank row with the given ID, an empty title, SourceType 0 (free form, so
    /// TemplateData stays null) and both dates set to the current local time; the other values
    /// start null.
    /// </summary>
    public DbMasterSource(IFtmDatabase db, int id)
      : base(db, new object[] {
        id,
        string.Empty,
        null,
        null,
        null,
        null,
        null,
        null,
        null,
        null,
        (int)0,
        null,
        DateTime.Now,
        DateTime.Now
      })
    {
    }

    /// <summary>
    /// Instantiator for loading denormalized data (e.g. XML/CSV Import)
    /// </summary>
    public DbMasterSource(IFtmDatabase db, XmlNode node) : base(db, node) { }

    /// <summary>
    /// Instantiator for constructing from object array.
    /// </summary>
    public DbMasterSource(IFtmDatabase db, object[] data) : base(db, data) { }

    #region IDbMasterSource members
    string IDbMasterSource.Title
    {
      // Title is the only text field that stores an empty string instead of null; the other text
      // setters store null for empty input, and every getter returns string.Empty for null.
      get { return (string)_data[ColumnTitle] ?? string.Empty; }
      set { _data[ColumnTitle] = value ?? string.Empty; Modified = true; }
    }
    string IDbMasterSource.Author
    {
      get { return (string)_data[ColumnAuthor] ?? string.Empty; }
      set { _data[ColumnAuthor] = string.IsNullOrEmpty(value) ? null : value; Modified = true; }
    }
    string IDbMasterSource.PublisherName
    {
      get { return (string)_data[ColumnPublisher] ?? string.Empty; }
      set { _data[ColumnPublisher] = string.IsNullOrEmpty(value) ? null : value; Modified = true; }
    }
    string IDbMasterSource.PublisherLocation
    {
      get { return (string)_data[ColumnPublisherLocation] ?? string.Empty; }
      set { _data[ColumnPublisherLocation] = string.IsNullOrEmpty(value) ? null : value; Modified = true; }
    }
    string IDbMasterSource.PublishDate
    {
      get { return (string)_data[ColumnPublishDate] ?? string.Empty; }
      set { _data[ColumnPublishDate] = string.IsNullOrEmpty(value) ? null : value; Modified = true; }
    }
    int IDbMasterSource.RepositoryID
    {
      // Zero stands for no repository: a value of 0 is stored as null, and a stored null reads
      // back as 0.
      get { return (int?)_data[ColumnRepositoryId] ?? 0; }
      set { _data[ColumnRepositoryId] = value == 0 ? null : (int?)value; Modified = true; }
    }
    IDbRepository IDbMasterSource.Repository
    {
      // With no repository stored, the database lookup is asked for ID 0.
      get { return Db.GetRepository((int?)_data[ColumnRepositoryId] ?? 0); }
      // Assigning null clears the link; otherwise only the repository's ID is stored, not the
      // object.
      set { _data[ColumnRepositoryId] = value == null ? null : (int?)value.ID; Modified = true; }
    }
    string IDbMasterSource.CallNumber
    {
      get { return (string)_data[ColumnCallNumber] ?? string.Empty; }
      set { _data[ColumnCallNumber] = string.IsNullOrEmpty(value) ? null : value; Modified = true; }
    }
    string IDbMasterSource.Comments
    {
      // Uses the base GetData/SetData helpers instead of indexing _data directly.
      get { return GetData<string>(ColumnComments) ?? string.Empty; }
      set { SetData(ColumnComments, string.IsNullOrEmpty(value) ? null : value); }
    }

    IList<IDbSource> IDbMasterSource.AssociatedSources
    {
      get { return Db.GetAssociatedSources(this); }
    }

    string IDbMasterSource.PID
    {
      get { return (string)_data[ColumnPID] ?? string.Empty; }
      set { _data[ColumnPID] = string.IsNullOrEmpty(value) ? null : value; Modified = true; }
    }

    /// <summary>
    /// Getter/Setter. 0 if source is free form, 1 if source was created from a citation template
    /// </summary>
    int IDbMasterSource.SourceType
    {
      // Unboxes the stored value directly, so the column must hold an int; the blank-row
      // constructor stores 0.
      get { return (int)_data[DbMasterSource.ColumnSourceType]; }
      set { _data[DbMasterSource.ColumnSourceType] = value; Modified = true; }
    }

    /// <summary>
    /// Getter. Serialized source template
    /// </summary>
    string IDbMasterSource.SourceData
    {
      // Returns the raw serialized XML; TemplateData gives the parsed values.
      get { return (string)_data[DbMasterSource.ColumnData] ?? string.Empty; }
    }
    /// <summary>
    /// Cache of the parsed template values. It is null until a template source is first read, and
    /// it is reset whenever TemplateData is assigned.
    /// </summary>
    private object[] _templateData;

    object[] IDbMasterSource.TemplateData
    {
      get
      {
        // Only load template xml and deserialize into object[] if Source template
        if (_templateData == null && (int)_data[ColumnSourceType] > 0)
        {
          var serializedData = GetData<string>(ColumnData) ?? string.Empty;
          var deserializedSource = DeserializeTemplateData(serializedData);
          _templateData = deserializedSource;
        }
        return _templateData;
      }
      set
      {
        // Clearing the cache makes the next read parse the newly stored XML. For example,
        // assigning {"Smith", DBNull.Value} stores Smith and an empty f element, and the next read
        // gives {"Smith", ""}.
        _templateData = null;
        SetData(ColumnData, value == null ? null : SerializeTemplateData(value));
      }
    }

    
    IDbMediaFile IDbMasterSource.CreateMediaFile()
    {
      return Db.CreateMediaFile(this, -1);
    }
    bool IDbMasterSource.AddMediaFile(IDbMediaFile mediaFile)
    {
      return Db.AddMediaFile(this, mediaFile, -1);
    }
    void IDbMasterSource.Remove(IDbMediaFile mediaFile)
    {
      Db.Remove(this, mediaFile);
    }
    IList<IDbMediaFile> IDbMasterSource.MediaFiles
    {
      get { return Db.GetMediaFiles(this); }
    }
    public IList<long> MediaFilesIds(bool includePrivate)
    {
      return new List<long>();
    }

    IDbMediaLink IDbMasterSource.GetMediaLink(int mediaId)
    {
      return Db.GetMediaLink(mediaId, this);
    }
    #endregion

    #region IComparable Members

    /// <summary>
    /// Orders master sources by their ToString text; any other object, including null, raises
    /// ArgumentException.
    /// </summary>
    int IComparable.CompareTo(object obj)
    {
      IDbMasterSource tmp = obj as IDbMasterSource;
      if (tmp != null)
        return this.ToString().CompareTo(tmp.ToString());

      StringBuilder sb = new StringBuilder();
      sb.AppendFormat("Object is not a(n) {0}", this.GetType().Name);
      throw new System.ArgumentException(sb.ToString());
    }

    #endregion

    #region Table definition
    /// <summary>
    /// The column order here fixes the _data indices used by the Column constants. String columns
    /// have size 1001, except PID with 250. ID and UID may not be null, and ID, RepositoryID and
    /// UpdateDate are indexed.
    /// </summary>
    private static DbTable TableData = new DbTable("MasterSource", "MasterSources", new DbColumn[]{
      new DbColumn("ID",                 ColumnType.Integer,     0, IndexType.DoIndex,   LoadType.NoDelay){ AllowDBNull = false },
      new DbColumn("Title",              ColumnType.String,   1001, IndexType.NoIndex,   LoadType.NoDelay),
      new DbColumn("Author",             ColumnType.String,   1001, IndexType.NoIndex,   LoadType.NoDelay),
      new DbColumn("PublisherName",      ColumnType.String,   1001, IndexType.NoIndex,   LoadType.NoDelay),
      new DbColumn("PublisherLocation",  ColumnType.String,   1001, IndexType.NoIndex,   LoadType.NoDelay),
      new DbColumn("PublishDate",        ColumnType.String,   1001, IndexType.NoIndex,   LoadType.NoDelay),
      new DbColumn("RepositoryID",       ColumnType.Integer,     0, IndexType.DoIndex,   LoadType.NoDelay),
      new DbColumn("CallNumber",         ColumnType.String,   1001, IndexType.NoIndex,   LoadType.NoDelay),
      new DbColumn("Comments",           ColumnType.BlobString,  0, IndexType.NoIndex,   LoadType.NoDelay),
      new DbColumn("PID",                ColumnType.String,    250, IndexType.NoIndex,   LoadType.NoDelay),
      new DbColumn("SourceType",         ColumnType.Integer,     0, IndexType.NoIndex,   LoadType.NoDelay),
      new DbColumn("TemplateData",       ColumnType.BlobString,  0, IndexType.NoIndex,   LoadType.NoDelay),
      new DbColumn("CreateDate",         ColumnType.DateTime,    0, IndexType.NoIndex,   LoadType.NoDelay),
      new DbColumn("UpdateDate",         ColumnType.DateTime,    0, IndexType.DoIndex,   LoadType.NoDelay),
      new DbColumn("UID",                ColumnType.String,      0, IndexType.NoIndex,   LoadType.NoDelay) { AllowDBNull = false },
    });


    public static DbTable Table { get { return TableData; } }

    /// <summary>
    /// Overrides through which the base record finds this type's table and link definitions.
    /// </summary>
    protected override DbTable GetTable() { return Table; }
    protected override DbLink[] GetLink() { return Link; }
    #endregion

    #region IDbOrganizedResource Members

    public override DateTime CreateDate
    {
      // Dates are stored as given and returned converted to UTC. A stored value of Local or
      // Unspecified kind is treated as local time and shifted; one already in UTC comes back
      // unchanged.
      get { return ((DateTime)_data[ColumnCreateDate]).ToUniversalTime(); }
      set { _data[ColumnCreateDate] = value; Modified = true; }
    }

    public override DateTime UpdateDate
    {
      get { return ((DateTime)_data[ColumnUpdateDate]).ToUniversalTime(); }
      set { _data[ColumnUpdateDate] = value; Modified = true; }
    }

    /// <summary>
    /// Factory methods let a prototype such as DbUtil.MasterSource build new records of this type
    /// from a row array, an XML node or a bare ID.
    /// </summary>
    public override IDbDataObject NewInstance(IFtmDatabase db, object[] data) { return new DbMasterSource(db, data); }
    public override IDbDataObject NewInstance(IFtmDatabase db, XmlNode node) { return new DbMasterSource(db, node); }
    public override IDbDataObject NewInstance(IFtmDatabase db, int id) { return new DbMasterSource(db, id); }

    #endregion

    #region IDbMediaCounter Members

    IList<IDbMediaCounter> IDbMediaCounter.UpLinkedMediaCounterObjects
    {
      get { return new List<IDbMediaCounter>(); }
    }

    int IDbMediaCounter.MediaDirectlyLinkedCount
    {
      get { return Db.GetDirectlyLinkedMediaCount(this); }
      set { }
    }

    int IDbMediaCounter.MediaIndirectlyLinkedCount
    {
      get { return Db.GetIndirectlyLinkedMediaCount(this); }
      set { }
    }

    int IDbMediaCounter.MediaLinkedCount
    {
      // The total is the sum of the direct and indirect counts, and each count is fetched from the
      // database on every read.
      get { return ((IDbMediaCounter)this).MediaDirectlyLinkedCount + ((IDbMediaCounter)this).MediaIndirectlyLinkedCount; }
    }

    bool IDbMediaCounter.HasLinkedMedia
    {
      get { return Db.HasAssociatedMedia(this); }
    }
    #endregion
    
    /// <summary>
    /// Converts the data in  <paramref name="s"/> to an array of objects
    /// </summary>
    /// <param name="s">Deserializable template data</param>
    public static object [] DeserializeTemplateData(string s)
    {
      // Null input gives null, while an empty string gives an empty array. TemplateData passes
      // string.Empty for a null column, so a template source with no stored data reads as an empty
      // array.
      if (s == null)
        return null;

      List<Object> templateData = new List<Object>();
      if (!string.IsNullOrEmpty(s))
      {
        // Malformed XML makes XPathDocument throw while it loads, before any value is added; the
        // swallowed exception then leaves an empty array.
        try
        {
          XPathNodeIterator iter;

          // DTDs are ignored and no resolver is set, so no external entities or references are
          // fetched while the stored text is parsed.
          XmlReaderSettings settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };

          // Load XML data by XPath
          iter = new XPathDocument(XmlReader.Create(new StringReader(s), settings)).CreateNavigator().Select("//f");

          // Enumerate FACTS element
          while (iter.MoveNext())
          {
            // The selection takes every f element at any depth, in document order. Each element's
            // text becomes one entry, so <f>A</f> gives "A" and an empty f element gives "".
            string v = iter.Current.Value;

            templateData.Add(v);
          }
        }
        catch
        {
        }
      }

      return templateData.ToArray();
    }

    /// <summary>
    /// Converts the data in  <paramref name="data"/> to an xml string
    /// that can be stored in the database
    /// </summary>
    public static string SerializeTemplateData(object[] data)
    {
      // Writes one root s element with one f child per entry in array order, so
      // DeserializeTemplateData returns the entries at the same positions.
      StringBuilder xml = new StringBuilder();
      XmlWriter writer = XmlWriter.Create(xml);

      writer.WriteStartElement("s");

      foreach (var o in data)
      {
        // Each entry must be a string, null or DBNull. Null and DBNull both become an empty f
        // element, which reads back as an empty string; any other type throws
        // InvalidCastException.
        string value = o is DBNull ? null : (string)o;
        writer.WriteElementString("f", value);
      }

      writer.WriteEndElement();//s
      // Close flushes the writer into the StringBuilder; reading xml before this could miss
      // buffered output.
      writer.Close();

      return xml.ToString();
    }
  }
}
