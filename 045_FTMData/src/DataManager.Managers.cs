/*
 * Implements DataManager's kinship, manager-provider and filter-building interfaces. Most manager
 * properties create their manager on first access and keep it in a field, so later calls return
 * the same instance; some of them check disposal first. The kinship methods change a
 * relationship's husband or wife slot or its child list, then return the affected person looked up
 * again through People. Each filter method returns a predicate. For the None and Any IDs it is
 * usually an inline lambda that queries the NextDB database managers on every call; for a specific
 * ID it is the Match method of a dedicated filter class. Two Initialize overloads copy fact data
 * between FactData and database fact records.
 */
using System;

using FTM.Data.DB;
using FTM.Data.NextDB;
using TaldaTor.Shared.Interfaces;
using TaldaTor.Shared;
using TaldaTor.Shared.Data;
using FTM.Shared;

namespace FTM.Data
{
  public sealed partial class DataManager : IDataService, IDisposable, IMediaContainer, IGeneralCitationContainer, ITaskContainer, IKinshipManager, IManagersProvider, IFactContainer
  {
    // Data Manager Internal TraceCategory
    // These constants provide trace support for debugging applications    
    internal class TraceCategory
    {
      public const string General = "DataManager";
    }

    #region IKinshipManager Members
    /// <summary>
    /// Role "H" fills Primary and role "W" fills Secondary. An unknown role, or a slot that already
    /// holds someone, throws InvalidOperationException. The spouse's ID is read first, and the
    /// returned person is fetched again through People by that ID.
    /// </summary>
    IPerson IKinshipManager.AttachSpouse(string role, IPerson spouse, IRelationship family)
    {
      PersonID spouseID = spouse.ID;
      if (role.Equals("H"))
      {
        if (family.Primary != null) throw new InvalidOperationException();
        family.Primary = spouse;
      }
      else if (role.Equals("W"))
      {
        if (family.Secondary != null) throw new InvalidOperationException();
        family.Secondary = spouse;
      }
      else throw new InvalidOperationException();
      return this.People.Get(spouseID);
    }

    /// <summary>
    /// This mirrors AttachSpouse. "H" clears Primary and "W" clears Secondary, and it throws if the
    /// role is unknown or the slot is already empty. The ID is captured before the slot is set to
    /// null, because afterwards the removed person is no longer reachable through the family. That
    /// ID is then used to look the person up through People.
    /// </summary>
    IPerson IKinshipManager.DetachSpouse(string role, IRelationship family)
    {
      PersonID spouseID = PersonID.None;
      if (role.Equals("H"))
      {
        if (family.Primary == null) throw new InvalidOperationException();
        spouseID = family.Primary.ID;
        family.Primary = null;
      }
      else if (role.Equals("W"))
      {
        if (family.Secondary == null) throw new InvalidOperationException();
        spouseID = family.Secondary.ID;
        family.Secondary = null;
      }
      else throw new InvalidOperationException();
      return this.People.Get(spouseID);
    }

    IChild IKinshipManager.AttachChild(IPerson child, IRelationship family)
    {
      return family.AddChild(child);
    }

    IPerson IKinshipManager.DetachChild(IChild child, IRelationship family)
    {
      // The person's ID is read before RemoveChild so it can be used afterwards to return the
      // detached person through People.
      PersonID childID = child.Person.ID;
      family.RemoveChild(child.Person);
      return this.People.Get(childID);
    }
    #endregion

    #region IManagersProvider Members
    /// <summary>
    /// These explicit IManagersProvider members forward to the public manager properties, so each
    /// one also creates its manager on first use. MyFactManager's constructor, for example, reaches
    /// NextDB through this interface.
    /// </summary>
    bool IManagersProvider.IsReadOnly
    {
      get { return IsReadOnly; }
    }
    bool IManagersProvider.CheckReadOnly()
    {
      return CheckReadOnly();
    }

    /// <summary>
    /// Callers cast this database to IDbManagersProvider to reach the Db* managers, as the filter
    /// lambdas below do.
    /// </summary>
    IFtmDatabaseNext IManagersProvider.NextDB
    {
      get { return _dbNext; }
    }

    PlaceManager IManagersProvider.PlaceManager
    {
      get { return this.Places; }
    }

    FactManager IManagersProvider.FactManager
    {
      get { return this.Facts; }
    }

    RelationshipManager IManagersProvider.RelationshipManager
    {
      get { return this.Relationships; }
    }

    PersonManager IManagersProvider.PersonManager
    {
      get { return this.People; }
    }

    SourceManager IManagersProvider.SourceManager
    {
      get { return MasterSources; }
    }

    CitationManager IManagersProvider.CitationManager
    {
      get { return Citations; }
    }

    MediaManager IManagersProvider.MediaManager
    {
      get { return Media; }
    }

    FactTypeManager IManagersProvider.FactTypeManager
    {
      get { return FactTypes; }
    }

    TaskManager IManagersProvider.TaskManager
    {
      get { return this.Tasks; }
    }

    RepositoryManager IManagersProvider.RepositoryManager
    {
      get { return Repositories; }
    }

    FtmChildRelationshipManager IManagersProvider.FtmChildRelationshipManager
    {
      get {
        // Created on the first request and cached, so later requests return the same child
        // relationship manager.
        if (_cildRelationshipMgr == null)
        {
          _cildRelationshipMgr = new FtmChildRelationshipManager(this);
        }
        return _cildRelationshipMgr; 
      }
    }

    NoteManager IManagersProvider.NoteManager
    {
      get { return Notes; }
    }

    #endregion

    #region Fact Support
    /// <exclude/>
    private void InitializeFacts()
    {
      // The fact manager gets this DataManager as its provider, and a new empty IFact cache is
      // created at the same time.
      _facts = new MyFactManager(this);
      _factCache = new DictionaryCache<IFact>();
    }

    ///<exclude/>
    internal FTM.Data.DB.IDbFact Initialize(FTM.Data.DB.IDbFact dest, FactData src)
    {
      // Copies only the non-null parts of src into the database record: the text string, the date
      // encoded with EncodeDate, and the place ID. IsPrivate is always copied. Save is called on
      // dest before it is returned.
      if (src.Text != null) dest.Text = src.Text.Text;
      if (src.Date != null) dest.Date = ((Date)src.Date).EncodeDate();
      if (src.Place != null)
      {
        PlaceID placeID = src.Place.ID;
        // A place without a valid ID is first created through Places by its name, so that the
        // record can store an integer ID that refers to an existing place.
        if (!placeID.IsValid) placeID = Places.Create(src.Place.Name).ID;
        dest.PlaceID = (int)placeID;
      }
      dest.Private = src.IsPrivate;
      dest.Save();
      return dest;
    }

    ///<exclude/>
    internal FactData Initialize(FactData dest, FTM.Data.DB.IDbFact src)
    {
      FactData retval = new FactData();
      // Null or empty text becomes null. The date is always decoded. Place is set only when
      // PlaceID is positive, so otherwise dest.Place keeps whatever value it already had. The type
      // is rebuilt from the record's fact type and the ID is cast from the record. The same dest
      // object is returned.
      dest.Text = String.IsNullOrEmpty(src.Text) ? null : new Text(src.Text);
      dest.Date = src.Date.DecodeDate();
      if (src.PlaceID > 0)
      {
        dest.Place = this.Places.Get((PlaceID)src.PlaceID);
      }
      dest.IsPrivate = src.Private;
      dest.Type = new FactTypeData();
      FtmFactTypeManager.InitializeFactTypeDataWithDbFactType(dest.Type, src.FactType);
      dest.ID = (FactID)src.ID;
      return dest;
    }

    /// <summary>
    /// Gets an object to provide access to the collection of fact objects managed by the data manager
    /// </summary>
    public FactManager Facts
    {
      get
      {
        // The first access goes through InitializeFacts, which also creates _factCache.
        if (_facts == null) InitializeFacts();
        return _facts;
      }
    }

    /// <summary>
    /// Change a fact's type
    /// </summary>
    public void ChangeFactType(IFact fact, IFactType newType)
    {
      // Does nothing when the data is read-only. Otherwise the fact is cast to FtmFact to set its
      // Type, so an IFact of any other implementation throws InvalidCastException.
      if (CheckReadOnly()) return;
      ((FtmFact)fact).Type = newType;
    }
    #endregion

    #region FactType Support
    public FactTypeManager FactTypes
    {
      get
      {
        // Created lazily with this DataManager as provider. No disposal check is made here, unlike
        // MasterSources, Media, Places and Citations.
        if (_factTypes == null) _factTypes = new FtmFactTypeManager(this);
        return _factTypes;
      }
    }
    #endregion

    #region Publication Support
    public PublicationManager Publications
    {
      get
      {
        if (_publications == null) _publications = new MyPublicationManager(this);
        return _publications;
      }
    }
    #endregion

    #region IMasterSet Members
    Predicate<IMasterSource> IDataService.FilterMasterSource_ByRepository(RepositoryID id)
    {
      CheckDisposed();
      // There are three cases. RepositoryID.None matches master sources with no repository,
      // RepositoryID.Any matches those with any repository, and any other ID matches only sources
      // whose repository has that ID. The disposal check runs once, when the predicate is built,
      // not each time it is evaluated.
      return (ms) => { return id != RepositoryID.None ? id != RepositoryID.Any ? (ms.Repository != null ? ms.Repository.ID == id : false) : (ms.Repository != null) : (ms.Repository == null); };
    }
    Predicate<IMasterSource> IDataService.FilterMasterSource_ByCitation(SourceID id)
    {
      CheckDisposed();
      // None keeps master sources with no associated citations, and Any keeps those with at least
      // one. Each predicate call fetches the database master source by ID and counts its
      // citations, so the work repeats for every item filtered.
      if (id == SourceID.None) return (ms) => { return ((IDbManagersProvider)NextDB).DbCitationManager.GetAssociatedSources(((IDbManagersProvider)NextDB).DbMasterSourceManager.Get((int)ms.ID)).Count == 0; };
      if (id == SourceID.Any) return (ms) => { return ((IDbManagersProvider)NextDB).DbCitationManager.GetAssociatedSources(((IDbManagersProvider)NextDB).DbMasterSourceManager.Get((int)ms.ID)).Count > 0; };
      // A specific source ID is delegated to MasterSourceCitationFilter.
      return new MasterSourceCitationFilter(this, id).Match;
    }
    Predicate<IMasterSource> IDataService.FilterMasterSource_ByMedia(MediaID id, bool deep)
    {
      CheckDisposed();
      // The media ID is compared as an int against SourceID.None and SourceID.Any, so the sentinel
      // values used here come from SourceID.
      if ((int)id == (int)SourceID.None)
        return (ms) => 
        {
          FTM.Data.DB.IDbMasterSource src = ((IDbManagersProvider)NextDB).DbMasterSourceManager.Get((int)ms.ID);
          // Matches only when the master source has no media files. When deep is true, the first
          // associated citation that has media also makes the result false.
          if (src.MediaFiles.Count > 0) return false;
          if (deep) foreach (FTM.Data.DB.IDbSource cit in ((IDbManagersProvider)NextDB).DbCitationManager.GetAssociatedSources(src))
              if (cit.MediaFiles.Count > 0) return false;
          return true;
        };
      if ((int)id == (int)SourceID.Any)
        return (ms) => 
        {
          FTM.Data.DB.IDbMasterSource src = ((IDbManagersProvider)NextDB).DbMasterSourceManager.Get((int)ms.ID);
          // True as soon as the master source, or, when deep is set, any of its associated
          // citations, has at least one media file.
          if (src.MediaFiles.Count > 0) return true;
          if (deep) foreach (FTM.Data.DB.IDbSource cit in ((IDbManagersProvider)NextDB).DbCitationManager.GetAssociatedSources(src))
              if (cit.MediaFiles.Count > 0) return true;
          return false;
        };
      // Any other media ID is handled by MasterSourceMediaFilter with the same deep flag.
      return new MasterSourceMediaFilter(this, id, deep).Match;
    }
    #region MasterSource Support
    /// <summary>
    /// Gets an object to provide access to the collection of master source objects managed by the data manager
    /// </summary>
    public SourceManager MasterSources
    {
      get
      {
        // Disposal is checked on every access, before the cached manager is created or returned.
        CheckDisposed();
        if (_sources == null) 
          _sources = new MySourceManager(this);
        return _sources;
      }
    }
    #endregion
    #endregion

    #region IMediaSet Members
    #region Media Support
    /// <summary>
    /// Gets an object to provide access to the collection of media objects managed by the data manager
    /// </summary>
    public MediaManager Media
    {
      get 
      {
        CheckDisposed();
        if (_media == null) 
            _media = new MyMediaManager(this);
        return _media;
      }
    }
    Predicate<IMedia> IDataService.FilterMedia_All()
    {
      CheckDisposed();
      return (m) => { return true; };
    }
    Predicate<IMedia> IDataService.FilterMedia_ByType(string type)
    {
      CheckDisposed();
      return (m) => 
      {
        // Only the Photos and Stories values are recognized, and any other type gives a predicate
        // that matches nothing. An item matches if it has the category or if ImageUtils judges its
        // file name to be of that kind.
        if (type == GlobalStrings.Photos)
        {
          if (m.Categories.Contains(GlobalStrings.Photos) || ImageUtils.IsImage(m.Filename)) return true;
        }
        else if (type == GlobalStrings.Stories)
        {
          if (m.Categories.Contains(GlobalStrings.Stories) || ImageUtils.IsStory(m.Filename)) return true;
        }
        return false; 
      };
    }
    Predicate<IMedia> IDataService.FilterMedia_ByID(MediaID id)
    {
      CheckDisposed();
      return (m) => { return m.ID == id; };
    }
    Predicate<IMedia> IDataService.FilterMedia_ByCategory(string category)
    {
      CheckDisposed();
      // A null or empty category selects media with no categories at all; otherwise the item's
      // categories must contain the given one.
      return (m) => { return (!String.IsNullOrEmpty(category)) ? m.Categories.Contains(category) : m.Categories.Count == 0; };
    }
    Predicate<IMedia> IDataService.FilterMedia_ByPerson(PersonID id, bool deep)
    {
      CheckDisposed();
      return new MediaPersonFilter(this, id, deep).Match;
    }
    Predicate<IMedia> IDataService.FilterMedia_ByMasterSource(SourceID id, bool deep)
    {
      CheckDisposed();
      return new MediaMasterSourceFilter(this, id, deep).Match;
    }
    #endregion Media Support
    #endregion

    #region INoteSet Members
    #region Note Support
    /// <exclude/>
    private void InitializeNotes()
    {
      _notes = new MyNoteManager(this);
    }

    /// <summary>
    /// Gets an object to provide access to the collection of note objects managed by the data manager
    /// </summary>
    public NoteManager Notes
    {
      get 
      {
        if (_notes == null) InitializeNotes();
        return _notes; 
      }
    }
    #endregion Note Support
    #endregion

    #region IPersonSet Members
    #region Person Support
    /// <exclude/>
    private void InitializePeople()
    {
      _people = new FtmPersonManager(this, true);
    }

    /// <summary>
    /// Gets an object to provide access to the collection of person objects managed by the data manager
    /// </summary>
    public PersonManager People
    {
      get
      {
        if (_people == null) InitializePeople();
        return _people; 
      }
    }
    Predicate<IPerson> IDataService.FilterPerson_All()
    {
      // The person filters do not call CheckDisposed, unlike the media and citation filters.
      return (p) => { return true; };
    }
    Predicate<IPerson> IDataService.FilterPerson_ByMedia(MediaID id, bool deep)
    {
      // None matches people whose media, gathered with the deep flag, is empty. Any uses
      // PersonAnyMediaFilter. A specific ID is first resolved to its media object through
      // Media.Get and then passed to PersonMediaFilter.
      if (id == MediaID.None) return (p) => { return ((IMediaContainer)p).Media.GetAll(deep).Count == 0; };
      if (id == MediaID.Any) return new PersonAnyMediaFilter(this, deep).Match;
      return new PersonMediaFilter(this, Media.Get(id), deep).Match;
    }
    Predicate<IPerson> IDataService.FilterPerson_ByCitation(SourceID id)
    {
      return new PersonCitationFilter(this, id).Match;
    }
    #endregion Person Support
    #endregion

    #region IPlaceSet Members
    #region Place Support
    /// <exclude/>
    internal void Initialize(TaldaTor.Shared.Place dest, FTM.Data.DB.IDbPlace src)
    {
      // Only the name is copied, decoded from its stored form by DecodePlaceName.
      dest.Name = src.Name.DecodePlaceName();
    }

    /// <exclude/>
    private void InitializePlaces()
    {
      _places = new FtmPlaceManager(this);
    }

    /// <summary>
    /// Gets an object to provide access to the collection of place objects managed by the data manager
    /// </summary>
    public PlaceManager Places
    {
      get
      {
        CheckDisposed();
        if (_places == null) InitializePlaces();
        return _places; 
      }
    }
    #endregion Place Support
    #endregion

    #region IRelationshipSet Members
    #region Relationship Support

    /// <exclude/>
    private void InitializeRelationships()
    {
      // The relationship manager is given MyKinship along with this DataManager.
      _relationships = new FtmRelationshipManager(this, MyKinship);
    }

    /// <summary>
    /// Gets an object to provide access to the collection of relationship objects managed by the data manager
    /// </summary>
    public RelationshipManager Relationships
    {
      get 
      {
        if (_relationships == null) InitializeRelationships();
        return _relationships;
      }
    }
    #endregion Relationship Support
    #endregion

    #region IRepositorySet Members
    #region Repository Support
    Predicate<IRepository> IDataService.FilterRepository_ByCitation(SourceID id)
    {
      // None matches repositories none of whose master sources has an associated citation, and Any
      // matches repositories where at least one does. Both scan every master source in the
      // database on each predicate call, comparing RepositoryID with the repository's ID as an
      // int.
      if (id == SourceID.None) return (r) =>
      {
        foreach (DB.IDbMasterSource ms in ((IDbManagersProvider)_dbNext).DbMasterSourceManager.GetAll())
          if (ms.RepositoryID == (int)r.ID && ((IDbManagersProvider)_dbNext).DbCitationManager.GetAssociatedSources(ms).Count > 0) return false;
        return true;
      };
      if (id == SourceID.Any) return (r) =>
      {
        foreach (DB.IDbMasterSource ms in ((IDbManagersProvider)_dbNext).DbMasterSourceManager.GetAll())
          if (ms.RepositoryID == (int)r.ID && ((IDbManagersProvider)_dbNext).DbCitationManager.GetAssociatedSources(ms).Count > 0) return true;
        return false;
      };
      // Specific citation IDs are delegated to RepositoryCitationFilter. No disposal check is made
      // in this method.
      return new RepositoryCitationFilter(this, id).Match;
    }

    /// <summary>
    /// Gets an object to provide access to the collection of repository objects managed by the data manager
    /// </summary>
    public RepositoryManager Repositories
    {
      get 
      {
        if (_repositories == null) _repositories = new FtmRepositoryManager(this);
        return _repositories;
      }
    }
    #endregion Repository Support
    #endregion

    #region ISourceSet Members

    #region Citation Support
    /// <summary>
    /// Gets an object to provide access to the collection of citation objects managed by the data manager
    /// </summary>
    public GeneralCitationManager Citations
    {
      get 
      {
        CheckDisposed();
        if (_citations == null) 
          _citations = new MyCitationManager(this);
        return _citations;
      }
    }
    Predicate<ICitation> IDataService.FilterCitation_All()
    {
      CheckDisposed();
      return (c) => { return true; };
    }
    Predicate<ICitation> IDataService.FilterCitation_ByID(SourceID id)
    {
      CheckDisposed();
      return (c) => { return c.ID == id; };
    }
    Predicate<ICitation> IDataService.FilterCitation_ByRepository(RepositoryID id)
    {
      CheckDisposed();
      // None also matches citations with no master source at all, since such a citation cannot
      // reach a repository. Any requires both a master and a repository.
      if (id == RepositoryID.None) return (c) => { return c.Master == null || c.Master.Repository == null; };
      if (id == RepositoryID.Any) return (c) => { return c.Master != null && c.Master.Repository != null; };
      return new CitationRepositoryFilter(this, id).Match;
    }
    Predicate<ICitation> IDataService.FilterCitation_ByMasterSource(SourceID id)
    {
      CheckDisposed();
      // This follows the same three-way pattern as the repository filter. None matches citations
      // without a master, Any matches those with one, and a specific ID matches those whose master
      // has that ID.
      return (c) => { return id != SourceID.None ? id != SourceID.Any ? c.Master != null && id == c.Master.ID : c.Master != null : c.Master == null; };
    }
    Predicate<ICitation> IDataService.FilterCitation_ByPerson(PersonID id)
    {
      CheckDisposed();
      // Each predicate call looks up the database citation by ID and counts the people associated
      // with it. The count must be zero for None and above zero for Any; other IDs use
      // CitationPersonFilter.
      if (id == PersonID.None) return (c) => { return ((IDbManagersProvider)NextDB).DbPersonManager.GetAssociatedPeople(((IDbManagersProvider)NextDB).DbCitationManager.Get((int)c.ID)).Count == 0; };
      if (id == PersonID.Any) return (c) => { return ((IDbManagersProvider)NextDB).DbPersonManager.GetAssociatedPeople(((IDbManagersProvider)NextDB).DbCitationManager.Get((int)c.ID)).Count > 0; };
      return new CitationPersonFilter(this, id).Match;
    }
    Predicate<ICitation> IDataService.FilterCitation_ByMedia(MediaID id)
    {
      CheckDisposed();
      // The citation is cast to IMediaContainer, and only its own Media count is checked; there is
      // no deep search here.
      if (id == MediaID.None) return (c) => { return ((IMediaContainer)c).Media.Count == 0; };
      if (id == MediaID.Any) return (c) => { return ((IMediaContainer)c).Media.Count > 0; };
      return new CitationMediaFilter(this, id).Match;
    }
    int IDataService.CalculateEvidenceScore(bool? original, bool? clear, bool? primary, bool? direct)
    {
      CheckDisposed();

      // Counts how many of the four flags are explicitly true, because null and false both add
      // nothing, so the score ranges from 0 to 4. For example, original true, clear null, primary
      // true and direct false gives 2.
      int score = 0;
      if (original == true) ++score;
      if (clear == true) ++score;
      if (primary == true) ++score;
      if (direct == true) ++score;
      return score;
    }

    [Obsolete("This method is no longer supported")]
    string IDataService.GenerateCitationFootnote(IMasterSource masterSource, IRepository repository, string detail, string citation)
    {
      CheckDisposed();
      // Builds a temporary SourceCitation from the arguments and formats it as "FRN" with the
      // default format info. HasCitationText is set only when the citation text is non-empty.
      SourceCitation tempSourceCitation = new SourceCitation();
      tempSourceCitation.Location = detail;
      tempSourceCitation.CitationText = citation;
      if (!String.IsNullOrEmpty(citation)) tempSourceCitation.Info |= CitationInfo.HasCitationText;
      tempSourceCitation.Master = masterSource;
      return CitationFormatInfo.Default.Format("FRN", tempSourceCitation, null);
    }

    [Obsolete("This method is no longer supported")]
    string IDataService.GenerateCitationAbbreviation(IMasterSource masterSource, string detail)
    {
      CheckDisposed();
      // Works like the footnote method but sets no citation text, and formats the result as "SRN".
      SourceCitation tempSourceCitation = new SourceCitation();
      tempSourceCitation.Location = detail;
      tempSourceCitation.Master = masterSource;
      return CitationFormatInfo.Default.Format("SRN", tempSourceCitation, null);
    }
    #endregion Citation Support
    #endregion
    #region ITaskSet Members
    #region Task Support
    /// <summary>
    /// Gets an object to provide access to the collection of task objects managed by the data manager
    /// </summary>
    public TaskManager Tasks
    {
      get
      {
        // Created on first access and reused afterwards; no disposal check is made here.
        if (_tasks == null) _tasks = new MyTaskManager(this);
        return _tasks;
      }
    }
    #endregion Task Support
    #endregion
  }
}
