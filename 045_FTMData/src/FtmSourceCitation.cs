/*
 * Wraps a database source record as a citation. Its text, page location, footnote, abbreviation,
 * master source and external ID map onto fields of that record. Most setters return without change
 * when the provider is read-only and otherwise save the record at once. Notes, media and web links
 * are served by managers built on first access; Dispose disposes them, and begin, cancel and end
 * edit are forwarded to the media and note managers that exist at the time. Text forms come from a
 * replaceable FormatInfo, and the footnote and abbreviation setters compare against that output
 * before storing. The nested web-link manager creates, reads and removes links on the owning
 * record and clears cached wrappers on certain database save events.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using FTM.Data.DB;
using FTM.Data.NextDB.Managers;
using FTM.Shared;
using TaldaTor.Shared;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;

namespace FTM.Data
{
    internal class FtmSourceCitation : BaseManaged23<IDbSource>, ICitation, INoteContainer, IMediaContainer, IWebLinkContainer
    {
        #region Member Variables

        protected IManagersProvider _managersProvider;
        private TaldaTor.Shared.NoteManager _notes;
        private TaldaTor.Shared.MediaManager _media;
        private WebLinkManager _webLinks;
        /// <summary>
        /// The Formatter setter only accepts non-null values, so this field is replaced only by a
        /// non-null formatter.
        /// </summary>
        private FormatInfo _formatter = TemplatizedCitationFormatInfo.Default;

        #endregion

        #region Accessors/Mutators

        #region CitationID : CitationID
        /// <summary>
        /// This property is private for LinkedSourceCitation and public for FtmSourceCitation,
        /// which happens to suit the SourceID type interface.
        /// </summary>
        SourceID IIdentifiable<SourceID>.ID
        {
            get { return (SourceID)Record.ID; }
        }
        #endregion CitationID : CitationID

        #endregion

        #region Methods the Managers Use

        /// <summary>
        /// IsEmpty returns true for null data, or when text, location, footnote and abbreviation
        /// are all null or empty and MasterSourceID is 0. Fields such as Url are not checked, so
        /// data carrying only a URL still counts as empty. Data with Location "p. 4" does not.
        /// </summary>
        internal static bool IsEmpty(CitationData data)
        {
            if (data == null) return true;

            return string.IsNullOrEmpty(data.CitationText) && string.IsNullOrEmpty(data.Location)
                    && string.IsNullOrEmpty(data.Footnote) && string.IsNullOrEmpty(data.Abbreviation) 
                    && data.MasterSourceID == 0;
        }

        #endregion

        #region Base Overrides

        /// <summary>
        /// Only managers that were actually created are disposed, and the web-link manager only
        /// when it implements IDisposable. Disposing MyWebLinkManager removes its database event
        /// subscription.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_notes != null)
                {
                    if (_notes != null) _notes.Dispose();
                }

                if (_media != null)
                {
                    if (_media != null) _media.Dispose();
                }

                if (_webLinks != null)
                {
                    (_webLinks as IDisposable)?.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Media and notes join the edit only if they already exist and implement IEditableObject,
        /// so a manager first created after BeginEdit is not put into edit mode.
        /// </summary>
        protected override void OnBeginEdit()
        {
            base.OnBeginEdit();
            (_media as IEditableObject)?.BeginEdit();
            (_notes as IEditableObject)?.BeginEdit();
        }

        protected override void OnCancelEdit()
        {
            base.OnCancelEdit();
            (_media as IEditableObject)?.CancelEdit();
            (_notes as IEditableObject)?.CancelEdit();
        }

        protected override void OnEndEdit()
        {
            base.OnEndEdit();
            (_media as IEditableObject)?.EndEdit();
            (_notes as IEditableObject)?.EndEdit();
        }

        #endregion

        #region Constructors

        internal FtmSourceCitation(IManagersProvider managersProvider, IDbSource dbSource) : base(dbSource)
        {
            _managersProvider = managersProvider;
        }
        #endregion

        #region NoteManager

        private void InitializeNotes()
        {
            _notes = new FtmNoteManager<IDbSource>(this, _managersProvider.NextDB.DbNoteManager, _managersProvider);
        }

        #endregion

        #region MediaManager

        private void InitializeMedia(IDbSource dbObj)
        {
            _media = new FtmMediaManager<IDbSource>(_managersProvider, this);
        }

        #endregion

        #region ICitation Members

        #region PID

        /// <summary>
        /// This is virtual so that the linked subclass can keep its own external ID on the link
        /// record. The base version stores it on the source record.
        /// </summary>
        protected virtual SourceID ExternalID
        {
            get { return (SourceID)Record.PID; }
            set
            {
                // The ID is stored as text; the getter casts that text back to a SourceID.
                Record.PID = value.ToString();
                Record.Save();
            }
        }

        SourceID ICitation.PID
        {
            get { return ExternalID; }
            set { ExternalID = value; }
        }

        #endregion

        /// <summary>
        /// Set the citation / master source info preference
        /// </summary>
        CitationInfo ICitation.Info
        {
            get
            {
                // The flags add up bit by bit: 0x01 for an included comment, 0x08 for an included
                // web link, 0x02 when the footnote is empty and 0x04 when the abbreviation is
                // empty. For example, an included comment, an empty footnote, an abbreviation "X"
                // and no web link give 1 + 2 = 3.
                return (CitationInfo) ((Record.IncludeComment ? 0x01 : 0x0)
                + (Record.IncludeWebLink ? 0x8 : 0x0)
                + (string.IsNullOrEmpty(Record.Footnote) ? 0x02 : 0x0)
                + (string.IsNullOrEmpty(Record.Abbreviated) ? 0x04 : 0x0)
                );
            }
            set
            {
                if (_managersProvider.CheckReadOnly()) return;

                // Only bits 0x01 and 0x08 are applied, because 0x02 and 0x04 are derived from
                // stored text and are ignored here. Each flag is written only when it differs, and
                // the record is saved only if it reports Modified. So assigning 9 sets both flags,
                // and assigning the current state causes no save.
                if (Record.IncludeComment != (((int) value & 0x01) > 0))
                    Record.IncludeComment = ((int)value & 0x01) > 0;

                if (Record.IncludeWebLink != (((int)value & 0x8) > 0))
                    Record.IncludeWebLink = ((int)value & 0x8) > 0;

                if (Record.Modified)
                    Record.Save();
            }
        }

        #region Master

        IMasterSource ICitation.Master
        {
            get
            {
                return _managersProvider.SourceManager.Get((SourceID) Record.MasterSourceID);
            }
            set
            {
                if (_managersProvider.CheckReadOnly()) return;

                // A null master is stored as 0, which IsEmpty also treats as having no master.
                Record.MasterSourceID = (value == null ? 0 : (int)value.ID);
                Record.Save();
            }
        }

        #endregion

        #region Footnote

        /// <summary>
        /// Full Source reference when citing this specific usage
        /// </summary>
        string ICitation.Footnote
        {
            get { return (Record.Footnote ?? string.Empty); }
            set
            {
                if (_managersProvider.CheckReadOnly()) return;

                // The stored footnote changes only when the new text differs from the formatter's
                // "FRN" output, so assigning exactly that text leaves the record unsaved. Null is
                // stored as an empty string.
                if (((IFormattableEx)this).ToString("FRN") != value)
                {
                    Record.Footnote = (value ?? string.Empty);
                    Record.Save();
                }
            }
        }

        #endregion

        #region Abbreviation

        /// <summary>
        /// Short Reference
        /// </summary>
        string ICitation.Abbreviation
        {
            get { return (Record.Abbreviated ?? string.Empty); }
            set
            {
                if (_managersProvider.CheckReadOnly()) return;

                // The same rule applies here, comparing against the "SRN" output of the formatter.
                if (((IFormattableEx)this).ToString("SRN") != value)
                {
                    Record.Abbreviated = (value ?? string.Empty);
                    Record.Save();
                }
            }
        }

        #endregion

        #region Location

        /// <summary>
        /// Page Number
        /// </summary>
        string ICitation.Location
        {
            // Location is stored as the record's PageNumber and CitationText as its Comment; both
            // setters store null as an empty string.
            get { return Record.PageNumber; }
            set
            {
                if (_managersProvider.CheckReadOnly()) return;

                Record.PageNumber = (value ?? string.Empty);
                Record.Save();
            }
        }

        #endregion

        #region CitationText

        /// <summary>
        /// Brief specific information of what is being referenced.
        /// </summary>
        string ICitation.CitationText
        {
            get { return Record.Comment; }
            set
            {
                if (_managersProvider.CheckReadOnly()) return;

                Record.Comment = (value ?? string.Empty);
                Record.Save();
            }
        }

        #endregion

        #region Url

        string ICitation.Url
        {
            get
            {
                // SingleOrDefault gives null when there are no links, and throws
                // InvalidOperationException when the record has two or more.
                IWebLink url = ((IWebLinkContainer) this).WebLinks.GetAll().SingleOrDefault();
                if (url == null) return null;

                return url.URL;
            }
            set
            {
                IWebLink link = ((IWebLinkContainer) this).WebLinks.GetAll().SingleOrDefault();
                // With no link and a non-empty value, a link is created. With a link and an empty
                // value, it is deleted. With a link and a non-empty value, its URL is updated.
                // With no link and an empty value, nothing happens. The read-only check lives in
                // MyWebLinkManager's InnerCreate and InnerDelete rather than here.
                if (link == null && !string.IsNullOrEmpty(value))
                    ((IWebLinkContainer)this).WebLinks.Create(new WebLinkData() { URL = value });
                else if (link != null && string.IsNullOrEmpty(value))
                    ((IWebLinkContainer) this).WebLinks.Delete(link);
                else if (link != null)
                    link.URL = value;
            }
        }

        #endregion

        IMasterSource IFactory<IMasterSource, MasterSourceData>.Create(MasterSourceData data)
        {
            if (_managersProvider.CheckReadOnly()) return null;

            // The master source is created from this source record and filled from data, and then
            // this source record is saved. The returned wrapper is new on every call.
            IDbMasterSource dbObj = Record.CreateMasterSource();
            _managersProvider.NextDB.DbMasterSourceManager.InitializeDbMasterSourceWithMasterSourceData(dbObj, data);
            Record.Save();

            return new FtmMasterSource(_managersProvider, dbObj);
        }

        TaldaTor.Shared.NoteManager INoteContainer.Notes
        {
            get
            {
                if (_notes == null) InitializeNotes();
                return _notes;
            }
        }

        TaldaTor.Shared.MediaManager IMediaContainer.Media
        {
            get
            {
                if (_media == null) InitializeMedia(Record);
                return _media;
            }
        }

        WebLinkManager IWebLinkContainer.WebLinks
        {
            get
            {
                if (_webLinks == null)
                    InitializeWebLinks(Record);
                return _webLinks;
            }
        }

        private void InitializeWebLinks(IDbSource dbObj)
        {
            _webLinks = new MyWebLinkManager(_managersProvider, this);
        }

        /// <summary>
        /// Returns the formatted text of this citation.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.String"/> containing the formatted citation.
        /// </returns>
        public override string ToString()
        {
            // Every ToString overload delegates to the current formatter and passes null for any
            // format or provider that was not given.
            return _formatter.Format(null, this, null);
        }

        /// <summary>
        /// Formats this instance.
        /// </summary>
        /// <param name="format">The format.</param>
        /// <returns></returns>
        public string ToString(string format)
        {
            return _formatter.Format(format, this, null);
        }

        /// <summary>
        /// Formats this instance.
        /// </summary>
        /// <param name="formatProvider">The format provider.</param>
        /// <returns></returns>
        public string ToString(IFormatProvider formatProvider)
        {
            return _formatter.Format(null, this, formatProvider);
        }

        /// <summary>
        /// Gets or sets the formatter.
        /// </summary>
        /// <value>The formatter.</value>
        FormatInfo IFormattableEx.Formatter
        {
            get { return _formatter; }
            set
            {
                if (value != null)
                    _formatter = value;
            }
        }

        /// <summary>
        /// Formats the specified format.
        /// </summary>
        /// <param name="format">The format.</param>
        /// <param name="formatProvider">The format provider.</param>
        /// <returns></returns>
        public virtual string ToString(string format, IFormatProvider formatProvider)
        {
            return _formatter.Format(format, this, formatProvider);
        }

        #endregion

        #region WebLinkManager

        private class MyWebLinkManager : WebLinkManager
        {
            #region Member Variables

            /// <summary>
            /// The owning citation, whose record is where links are created, listed and checked for
            /// ownership.
            /// </summary>
            private readonly BaseManaged23<IDbSource> _container;
            private readonly IManagersProvider _managersProvider;

            #endregion Member Variables

            #region Constructors

            public MyWebLinkManager(IManagersProvider managersProvider, BaseManaged23<IDbSource> container)
                : base(new DictionaryCache<IWebLink>())
            {
                _managersProvider = managersProvider;
                _container = container;
                _managersProvider.NextDB.DbWebLinkManager.WebLinkSaved += DB_WebLinkSaved;
            }

            protected override void Dispose(bool disposing)
            {
                if (disposing)
                {
                    _managersProvider.NextDB.DbWebLinkManager.WebLinkSaved -= DB_WebLinkSaved;
                }

                base.Dispose(disposing);
            }

            void DB_WebLinkSaved(object sender, FTM.Data.DB.DataEventArgs e)
            {
                // The handler acts only when the event carries no new values. It then finds the
                // cache key for the link ID, removes the cached wrapper and disposes it if it is
                // disposable.
                if (e.NewValues == null)
                {
                    string key = (Cache != null ? GetCacheKey((WebLinkID) e.Data.ID) : null);
                    if (key != null)
                    {
                        IDisposable obj = Cache.Remove(key) as IDisposable;
                        if (obj != null) obj.Dispose();
                    }
                }
            }

            #endregion Constructors

            protected override IWebLink InnerInflate(WebLinkID id, object dbObj)
            {
                return new FtmWebLink(_managersProvider, dbObj as IDbWebLink, _container);
            }

            protected override IWebLink InnerCreate(WebLinkData data)
            {
                if (_managersProvider.CheckReadOnly()) return null;

                // The link is created on the container's record and filled from data; this method
                // does not save it.
                IDbWebLink dbWebLink = _container.Record.CreateWebLink();
                _managersProvider.NextDB.DbWebLinkManager.InitializeDbWebLinkWithWebLinkData(dbWebLink, data);
                return Inflate(dbWebLink.ID, dbWebLink);
            }

            protected override WebLinkData InnerDelete(IWebLink item)
            {
                if (_managersProvider.CheckReadOnly()) return null;

                int id = item.ID;
                // The item must be an FtmWebLink, since its database record is read directly; any
                // other implementation yields null here.
                FtmWebLink ftmWebLink = item as FtmWebLink;
                IDbWebLink dbItem = ftmWebLink.Record;

                // The link's values are copied out before removal, so the caller gets back the
                // data of the deleted link.
                WebLinkData data = new WebLinkData();
                DbWebLinkManager.InitializeWebLinkDataWithDbWebLink(data, dbItem);

                _managersProvider.NextDB.DbWebLinkManager.RemoveObject(dbItem);

                return data;
            }

            protected override IList<IWebLink> InnerGetAll()
            {
                return new List<IDbWebLink>(_container.Record.WebLinks).
                    ConvertAll(dbWebLink => (IWebLink)Inflate(dbWebLink.ID, dbWebLink));
            }

            protected override IWebLink InnerGet(WebLinkID id)
            {
                IWebLink webLink = null;
                IDbWebLink dbRecord = _managersProvider.NextDB.DbWebLinkManager.Get(id);

                // A link is returned only if its LinkId equals the container's record ID; the ID
                // of another source's link gives null.
                if (dbRecord != null && dbRecord.LinkId == _container.Record.ID)
                    webLink = Inflate(dbRecord.ID, dbRecord);


                return webLink;
            }

            public override int Count
            {
                get
                {
                    // A null WebLinks collection counts as zero links.
                    if (_container.Record.WebLinks == null) return 0;
                    return _container.Record.WebLinks.Count;
                }
            }
        }

        #endregion WebLinkManager
    }
}
