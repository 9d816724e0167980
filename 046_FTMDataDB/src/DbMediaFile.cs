using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Xml;
using FTM.Data.DF;
using FTM.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.Data.DB
{
  /// <summary>
  /// Data object class for media
  /// </summary>
  public class DbMediaFile : DbRecord, IDbMediaFile
  {
    #region Column Indexes

    /// <summary>
    /// Column index for the ID.
    /// </summary>
    public const int ColumnId = 0;
    /// <summary>
    /// Column index for the file name.
    /// </summary>
    public const int ColumnFileName = 1;
    /// <summary>
    /// Column index for the caption.
    /// </summary>
    public const int ColumnCaption = 2;
    /// <summary>
    /// Column index for the description.
    /// </summary>
    public const int ColumnDescription = 3;
    /// <summary>
    /// Column index for the file date.
    /// </summary>
    public const int ColumnFileDate = 4;
    /// <summary>
    /// Column index for the thumbnail.
    /// </summary>
    public const int ColumnThumbnail = 5;
    /// <summary>
    /// Column index for the filetime.
    /// </summary>
    public const int ColumnModifiedTime = 6;
    /// <summary>
    /// Column index for the GUID.
    /// </summary>
    public const int ColumnGUID = 7;
    /// <summary>
    /// Column index for the PID.
    /// </summary>
    public const int ColumnPID = 8;
    /// <summary>
    /// Column index for the create date.
    /// </summary>
    public const int ColumnCreateDate = 9;
    /// <summary>
    /// Column index for the update date.
    /// </summary>
    public const int ColumnUpdateDate = 10;
    /// <summary>
    /// Column index for the isPrivate flag.
    /// </summary>
    public const int ColumnIsPrivate = 11;

    /// <summary>
    /// Column index for the folder holding the item (0 or null: the top of the collection).
    /// </summary>
    public const int ColumnParentID = 13;

    /// <summary>
    /// Column index for the folder flag (the row is a media folder, not a file).
    /// </summary>
    public const int ColumnIsFolder = 14;

    /// <summary>
    /// Column index for the UID.
    /// </summary>
    public const int ColumnUID = 12;

    #endregion

    #region Metadata

    /// <summary>
    /// Metadata for media links
    /// </summary>
    private static DbLink[] LinkData;

    /// <summary>
    /// Get link metadata
    /// </summary>
    public static DbLink[] Link
    {
      get
      {
        // The link metadata array is built on first access and shared by all instances afterwards.
        if (LinkData == null)
        {
          LinkData = new DbLink[]
          {
            new DbLink(DbUtil.MediaLink, 3, LinkRemove.Row),
            new DbLink(DbUtil.Person, 19, LinkRemove.Cell),
            new DbLink(DbUtil.TagLink, 2, LinkRemove.Row),
          };
        }
        return LinkData;
      }
    }

    #endregion

    #region Triggers

    private static DbTrigger[] _triggers;

    private static DbTrigger[] Triggers
    {
      get
      {
        if (_triggers == null)
        {
          // The trigger runs on an update only when the caption, description or privacy flag
          // changes. It applies to MediaLink rows picked out by the filter.
          _triggers = new DbTrigger[]
          {
            new DbTrigger
            {
              DataObject = DbUtil.MediaLink,
              Condition = c => (string) c.Old[ColumnCaption] != (string) c.New[ColumnCaption] ||
                               (string) c.Old[ColumnDescription] != (string) c.New[ColumnDescription] ||
                               (bool?) c.Old[ColumnIsPrivate] != (bool?) c.New[ColumnIsPrivate],
              Operation = TriggerOperation.Update,
              Filter = new TriggerFilter
              {
                Criteria = new[]
                {
                  new Tuple<int, int, TriggerDataOption>(3, ColumnId,
                    TriggerDataOption.Current)
                },
              },
              Behaviors = new[]
              {
                new TriggerBehavior
                {
                  SourceColumn = 0, // not used
                  DestinationColumn = ColumnGUID,

                  Transform = (c, d) => DateTime.Now,
                },
              },
            }
          };
        }
        return _triggers;
      }
    }

    /// <summary>
    /// Get triggers
    /// </summary>
    /// <returns></returns>
    protected override DbTrigger[] GetTriggers()
    {
      return Triggers;
    }

    #endregion

    /// <summary>
    /// Thumbnail size
    /// </summary>
    private Size _szThumbnail = new Size(-1, -1);

    // Object created from database
    public DbMediaFile(IFtmDatabase db, int id)
      : base(db,
        id, String.Empty, String.Empty, String.Empty, String.Empty, new Bitmap(1, 1), DateTime.Now, Guid.NewGuid(),
        String.Empty, DateTime.Now, DateTime.Now, false)

    {
    }

    // Create a new object from the fields of a DbMediaSourceView
    public DbMediaFile(IFtmDatabase db, int id, string filename, string caption, string description, string date,
      Image thumbnail, MediaID pid)
      : base(db,
        id, filename, caption ?? String.Empty, description ?? String.Empty, date ?? String.Empty,
        thumbnail ?? new Bitmap(1, 1), DateTime.Now, Guid.NewGuid(), pid.IsValid ? pid.ToString() : String.Empty,
        DateTime.Now, DateTime.Now, false)
    {
    }

    // Create a new object, usually because the media file is an orphan
    public DbMediaFile(IFtmDatabase db, int id, Guid guid)
      : base(db,
        id, string.Empty, String.Empty, String.Empty, String.Empty, new Bitmap(1, 1), DateTime.Now, guid, 
        String.Empty,
        DateTime.Now, DateTime.Now, false)
    {
    }

    public DbMediaFile(IFtmDatabase db, XmlNode node)
      : base(db, node)
    {
    }

    /// <summary>
    /// The array must follow the Column* index order, because every accessor reads _data by those
    /// constants.
    /// </summary>
    public DbMediaFile(IFtmDatabase db, object[] data)
      : base(db, data)
    {
    }

    public override bool GetDelta(object[] x, object[] y, out object[] deltaX, out object[] deltaY)
    {
      // These are shallow clones, so blanking the thumbnail below leaves the caller's arrays
      // untouched.
      object[] _thisX = (object[])x.Clone();
      object[] _thisY = (object[])y.Clone();

      if (!_thumbnailModified)
      {
        // With both sides set to DBNull, the thumbnail compares equal and drops out of the delta.
        // Caption or date edits then never rewrite the blob unless the thumbnail setter ran.
        _thisX[ColumnThumbnail] = _thisY[ColumnThumbnail] = DBNull.Value;
      }

      return base.GetDelta(_thisX, _thisY, out deltaX, out deltaY);
    }

    #region Metadata

    /// <summary>
    /// Metadata about the table
    /// </summary>
    private static DbTable TableData = new DbTable("MediaFile", "MediaFiles",
          new DbColumn("ID", ColumnType.Integer, 0, IndexType.DoIndex, LoadType.NoDelay) {AllowDBNull = false},
          new DbColumn("FileName", ColumnType.String, 1001, IndexType.NoIndex),
          new DbColumn("FileCaption", ColumnType.String, 1001, IndexType.NoIndex),
          new DbColumn("FileDescription", ColumnType.String, 10001, IndexType.NoIndex),
          new DbColumn("FileDate", ColumnType.String, 1001, IndexType.NoIndex),
          new DbColumn("Thumbnail", ColumnType.BlobBitmap, 0, IndexType.NoIndex, LoadType.DoDelay),
          new DbColumn("ModifiedTime", ColumnType.DateTime, 0, IndexType.NoIndex),
          new DbColumn("GUID", ColumnType.Guid, 0, IndexType.NoIndex),
          new DbColumn("PID", ColumnType.String, 250, IndexType.NoIndex),
          new DbColumn("CreateDate", ColumnType.DateTime, 0, IndexType.NoIndex),
          new DbColumn("UpdateDate", ColumnType.DateTime, 0, IndexType.DoIndex),
          new DbColumn("IsPrivate", ColumnType.Boolean, 0, IndexType.NoIndex),
          new DbColumn("UID", ColumnType.String, 0, IndexType.NoIndex) { AllowDBNull = false },
          new DbColumn("ParentID", ColumnType.Integer, 0, IndexType.NoIndex),
          new DbColumn("IsFolder", ColumnType.Boolean, 0, IndexType.NoIndex)
          );

    /// <summary>
    /// Get metadata about the table
    /// </summary>
    public static DbTable Table
    {
      get { return TableData; }
    }

    /// <summary>
    /// Overridden. Get metadata
    /// </summary>
    /// <returns></returns>
    protected override DbTable GetTable()
    {
      return Table;
    }

    /// <summary>
    /// Get link metadata. A media file might have links to persons.
    /// </summary>
    /// <returns></returns>
    protected override DbLink[] GetLink()
    {
      return Link;
    }

    #endregion

    #region Public

    // Create date in UTC
    public override DateTime CreateDate
    {
      // This is returned as UTC. The setter stores the value as given, so a caller passing local
      // time gets it converted on read.
      get { return ((DateTime) _data[ColumnCreateDate]).ToUniversalTime(); }
      set
      {
        _data[ColumnCreateDate] = value;
        Modified = true;
      }
    }

    // Update date in UTC.
    public override DateTime UpdateDate
    {
      // This is returned as UTC. The setter stores the value as given, so a caller passing local
      // time gets it converted on read.
      get { return ((DateTime) _data[ColumnUpdateDate]).ToUniversalTime(); }
      set
      {
        _data[ColumnUpdateDate] = value;
        Modified = true;
      }
    }

    /// <summary>
    /// Create a new instance of this type
    /// </summary>
    /// <param name="db"></param>
    /// <param name="data"></param>
    /// <returns></returns>
    public override IDbDataObject NewInstance(IFtmDatabase db, object[] data)
    {
      return new DbMediaFile(db, data);
    }

    /// <summary>
    /// Create a new instance of this type
    /// </summary>
    /// <param name="db"></param>
    /// <param name="node"></param>
    /// <returns></returns>
    public override IDbDataObject NewInstance(IFtmDatabase db, XmlNode node)
    {
      return new DbMediaFile(db, node);
    }

    /// <summary>
    /// Create a new instance of this type
    /// </summary>
    /// <param name="db"></param>
    public override IDbDataObject NewInstance(IFtmDatabase db, int id)
    {
      return new DbMediaFile(db, id);
    }

    /// <summary>
    /// Returns true if thumbnail image has been modified and needs to be saved.
    /// </summary>
    private bool _thumbnailModified;

    /// <summary>
    /// Database object implements IDbMediaFile
    /// </summary>
    Guid IDbMediaFile.Guid
    {
      get { return (Guid) _data[ColumnGUID]; }
      set
      {
        _data[ColumnGUID] = value;
        Modified = true;
      }
    }

    string IDbMediaFile.FileName
    {
      get
      {
        var filename = (string) _data[ColumnFileName] ?? String.Empty;
        // A stored name starting with "~\" is relative to the media folder. Substring(1) keeps the
        // backslash. For example, "~\photos\a.jpg" with a media folder of "C:\Media" becomes
        // "C:\Media\photos\a.jpg".
        if (filename.IndexOf(@"~\").Equals(0))
        {
          return Db.MediaDirectory + filename.Substring(1);
        }

        return filename;
      }
      set
      {
        var filename = value ?? String.Empty;
        // A path inside the media folder is stored relative so it follows the folder if that
        // moves. For example, "C:\Media\photos\a.jpg" is stored as "~\photos\a.jpg". The match is
        // on the exact folder text plus a backslash. A name already starting with "~" is stored as
        // given.
        if (!filename.StartsWith("~") && filename.IndexOf(Db.MediaDirectory + @"\") == 0)
        {
          filename = @"~\" + filename.Substring(Db.MediaDirectory.Length + 1);
        }

        _data[ColumnFileName] = filename;
        Modified = true;
      }
    }

    string IDbMediaFile.Caption
    {
      get { return (string) _data[ColumnCaption] ?? String.Empty; }
      set
      {
        _data[ColumnCaption] = value ?? String.Empty;
        Modified = true;
      }
    }

    string IDbMediaFile.Description
    {
      get { return (string) _data[ColumnDescription] ?? String.Empty; }
      set
      {
        _data[ColumnDescription] = value ?? String.Empty;
        Modified = true;
      }
    }

    string IDbMediaFile.FileDate
    {
      get { return (string) _data[ColumnFileDate] ?? String.Empty; }
      set
      {
        _data[ColumnFileDate] = value ?? String.Empty;
        Modified = true;
      }
    }

    Image IDbMediaFile.Thumbnail
    {
      get
      {
        Image thumbnail = null;

        try
        {
          // this code to create a valid thumbnail from an Image object be gaurd against
          // what might be a corrupted header or no header. If there is trouble
          // reading the thumbnail image, we set thumbnail to null which will force
          // reloading of the thumbnail image from the media file
          thumbnail = GetData<Bitmap>(ColumnThumbnail);

          // if _szThumbnail is not valid because ot GetData<Bitmap>(ColumnThumbnail) was copied
          // from cache and we never looked at Thumbnail., determing the actual size of the thumbnail image
          // causes the width and height to be computed
          if (thumbnail != null)
          {
            // _szThumbnail holds the size of the last thumbnail that passed validation. Values of
            // 1 or less mean no size is known yet, so no check is made. If the stored bitmap's
            // width or height differs from the known size, it is rebuilt from the media file
            // rather than trusted.
            if (_szThumbnail.Width > 1 && thumbnail.Width != _szThumbnail.Width)
            {
              // we must reread from the media file and compute thumbnail
              thumbnail = FTM.Shared.ImageUtils.CreateThumbnail(((IDbMediaFile)this).FileName) as Image;
            }
            else if (_szThumbnail.Height > 1 && thumbnail.Height != _szThumbnail.Height)
            {
              // we must reread from the media file and compute thumbnail
              thumbnail = FTM.Shared.ImageUtils.CreateThumbnail(((IDbMediaFile)this).FileName) as Image;
            }
          }
        }
        catch
        {
          // Any failure while reading or measuring the stored bitmap, such as a damaged image
          // header, falls back to rebuilding the thumbnail from the media file.
          thumbnail = FTM.Shared.ImageUtils.CreateThumbnail(((IDbMediaFile)this).FileName) as Image;
        }

        // A 1x1 bitmap is the placeholder that the constructors and the setter store for "no
        // thumbnail", so it is returned as null. Only a real image updates the cached size.
        if (thumbnail != null && thumbnail.Width > 1 && thumbnail.Height > 1)
        {
          _szThumbnail = new Size(thumbnail.Width, thumbnail.Height);
          return thumbnail;
        }

        return null;
      }
      set
      {
        // A null thumbnail is stored as a 1x1 placeholder bitmap, which the getter reports as
        // null.
        SetData(ColumnThumbnail, value ?? new Bitmap(1, 1));

        // if MeidaFileName valid
        if (((IDbMediaFile) this).FileName != null && System.IO.File.Exists(((IDbMediaFile) this).FileName))
        {
          _data[ColumnModifiedTime] = System.IO.File.GetLastWriteTimeUtc(((IDbMediaFile) this).FileName);
        }

        if (value != null && value.Width > 1 && value.Height > 1)
        {
          _szThumbnail = new Size(value.Width, value.Height);
        }
        else
        {
          // Resetting to -1 turns off the size check in the getter until a real thumbnail is read
          // or set.
          _szThumbnail = new Size(-1, -1);
        }

        // This marks the thumbnail for inclusion in the next GetDelta. Save and
        // SaveWithoutTimeStamp clear it.
        _thumbnailModified = true;
      }
    }

    /// <summary>
    /// Save without updating the timestamp
    /// </summary>
    /// <returns></returns>
    public override bool SaveWithoutTimeStamp()
    {
      var returnValue = base.SaveWithoutTimeStamp();
      // This is the same reset as in Save. A save without a timestamp still ends thumbnail
      // tracking.
      if (returnValue)
        _thumbnailModified = false;
      return returnValue;
    }

    /// <summary>
    /// Before saving check for corrputed thumbnail and if corrupted then try to repair it for updated captions, descriptions, and PIDs without re-reading the thumbnails.
    /// For this to work correctly the 'ethod that updates the media metadata must first call 
    /// SetData(ColumnThumbnail, null); to clear the Thumbnail so that it's data is not re-written
    /// and not cached again e.g updating captions and date only comparissons required nothing of the 
    /// corrputed thumbnail
    /// </summary>
    /// <returns></returns>
    public override bool Save()
    {
      var currentThumbnail = GetData<Bitmap>(ColumnThumbnail);
      if (currentThumbnail != null)
      {
        try
        {
          // Reading RawFormat is only a probe. A bitmap with corrupted data throws here, and then
          // the column is cleared and marked modified so the save writes the cleared value.
          var i  = currentThumbnail.RawFormat;
        }
        catch (Exception)
        {
          // thumbnail corrupted
          SetData(ColumnThumbnail, null);
          _thumbnailModified = true;
        }
      }

      // The flag is cleared only after a base save that wrote, so the thumbnail stays part of the
      // delta until then. Later metadata-only saves skip it again.
      var returnValue = base.Save();
      if (returnValue)
        _thumbnailModified = false;
      return returnValue;
    }

    DateTime IDbMediaFile.FileModifiedTime
    {
      get { return (DateTime) _data[ColumnModifiedTime]; }
      set
      {
        _data[ColumnModifiedTime] = value;
        Modified = true;
      }
    }

    string IDbMediaFile.PID
    {
      get { return (string) _data[ColumnPID] ?? string.Empty; }
      set
      {
        _data[ColumnPID] = value ?? String.Empty;
        Modified = true;
      }
    }

    bool IDbMediaFile.IsPrivate
    {
      // This cast throws if the cell holds DBNull or null rather than a bool.
      get { return (bool) _data[ColumnIsPrivate]; }
      set
      {
        _data[ColumnIsPrivate] = value;
        Modified = true;
      }
    }

    int IDbMediaFile.ParentId
    {
      // A record made new holds only the columns it was created with: the rest is read.
      get { return (_data.Length > ColumnParentID ? _data[ColumnParentID] as int? : Db.GetColumnData<int?>(this, ColumnParentID)) ?? 0; }
      set
      {
        _data[ColumnParentID] = value == 0 ? (object)null : value;
        Modified = true;
      }
    }

    bool IDbMediaFile.IsFolder
    {
      get { return (_data.Length > ColumnIsFolder ? _data[ColumnIsFolder] as bool? : Db.GetColumnData<bool?>(this, ColumnIsFolder)) ?? false; }
      set
      {
        _data[ColumnIsFolder] = value;
        Modified = true;
      }
    }

    /// <summary>
    /// The MD5 of the file, read from the file each time; null when the file is missing.
    /// </summary>
    string IDbMediaFile.FileHash
    {
      get
      {
        string filename = ((IDbMediaFile)this).FileName;
        if (string.IsNullOrEmpty(filename) || !System.IO.File.Exists(filename))
          return null;
        using (var stream = System.IO.File.OpenRead(filename))
          return new FtmMd5.FtmMd5().ComputeHash(stream);
      }
    }

    bool IDbMediaFile.IsValid
    {
      get { return IsValid; }
    }

    IDbNote IDbMediaFile.CreateNote()
    {
      return Db.CreateNote(this);
    }

    bool IDbMediaFile.Remove(IDbNote note)
    {
      return Db.Remove((IDbDataObject) note);
    }

    IList<IDbNote> IDbMediaFile.Notes
    {
      get { return Db.GetNotes(this); }
    }

    IList<IDbFact> IDbMediaFile.AssociatedFacts
    {
      get { return Db.GetAssociatedFacts((IDbMediaFile) this); }
    }

    IList<IDbPerson> IDbMediaFile.AssociatedPeople
    {
      get { return Db.GetAssociatedPeople((IDbMediaFile) this); }
    }

    IList<IDbPerson> IDbMediaFile.AllAssociatedPeople
    {
      get { return Db.GetAllAssociatedPeople((IDbMediaFile) this); }
    }

    IList<IDbPlace> IDbMediaFile.AssociatedPlaces
    {
      get
      {
        return Db.GetAssociatedPlaces(this);
      }
    }

    IList<IDbSource> IDbMediaFile.AssociatedSources
    {
      get { return Db.GetAssociatedSources((IDbMediaFile) this); }
    }

    bool IDbMediaFile.IsInMediaDirectory
    {
      get
      {
        // This tests the raw stored value, not the expanded path. Only names saved with the "~\"
        // prefix count.
        var filename = (string) _data[ColumnFileName] ?? String.Empty;
        // This guard keeps Substring(0, 2) from throwing on an empty or one-character name.
        if (filename.Length < 2)
        {
          return false;
        }
        return filename.Substring(0, 2).Equals(@"~\");
      }
    }

    bool IDbMediaFile.DeleteLocalCopy()
    {
      var ok = false;
      // Only files in the media folder are sent to the recycle bin. Files linked from elsewhere
      // are never touched. The result is true only if the file existed and Recycle did not throw.
      // Any exception is swallowed and gives false.
      if (((IDbMediaFile) this).IsInMediaDirectory)
      {
        try
        {
          if (System.IO.File.Exists(((IDbMediaFile) this).FileName))
          {
            ShellUtils.Recycle(((IDbMediaFile) this).FileName);
            ok = true;
          }
        }
        catch (Exception)
        {
        }
      }
      return ok;
    }

    /// <summary>
    /// Create a media file data object for this media file.
    /// </summary>
    IList<IDbMediaLink> IDbMediaFile.MediaLinks
    {
      get { return Db.GetMediaLinks(this); }
    }

    void IDbMediaFile.MediaFileContentChanged()
    {
      // This always throws, so callers must not use it on this type.
      throw new NotSupportedException("Mustn't be called by new implementation");
    }

    void IDbMediaFile.MediaItemUpdateCreationDateToNowUtc()
    {
      // This always throws, so callers must not use it on this type.
      throw new NotSupportedException("Mustn't be called by new implementation");
    }

    int IComparable.CompareTo(object obj)
    {
      var that = obj as IDbMediaFile;
      if (that != null)
      {
        // Ordering follows ToString of both objects. A null or non-media argument throws
        // ArgumentException.
        return ToString().CompareTo(that.ToString());
      }

      var buffer = new StringBuilder();
      buffer.AppendFormat("Object is not a(n) {0}", GetType().Name);
      throw new ArgumentException(buffer.ToString());
    }

    #endregion

    #region  IDisposable Implementation

    /// <summary>
    /// True If the object has been disposed
    /// </summary>
    private bool _disposed;

    /// <summary>
    /// Dispose
    /// </summary>
    public void Dispose()
    {
      Dispose(true);
      // Suppressing finalization stops the finalizer from running after explicit disposal.
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Dispose the object
    /// </summary>
    /// <param name="disposing"></param>
    public virtual void Dispose(bool disposing)
    {
      if (!_disposed)
      {
        // The thumbnail bitmap is only released on the Dispose(true) path. The finalizer path does
        // not touch managed objects. Setting the cell to null keeps anything from reaching the
        // disposed image through _data.
        if (disposing)
        {
          var thumbnail = (Image) _data[ColumnThumbnail];
          if (thumbnail != null)
          {
            thumbnail.Dispose();
            _data[ColumnThumbnail] = null;
          }
        }

        // Setting this makes repeated Dispose calls do nothing.
        _disposed = true;
      }
    }

    ~DbMediaFile()
    {
      Dispose(false);
    }

    #endregion
  }
}
