using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;

using DF = FTM.Data.DF;

using FTM.Sync;
using FTM.Sync.Data;
using FTM.Sync.Manager;
using FTM.Sync.Mapping;
using FTM.Sync.Shared;

using FTM.Shared;

using WebServiceProxies;

using Microsoft.Practices.CompositeUI.EventBroker;

namespace FTM.Sync.Manager
{
  public partial class SyncManager : IDisposable
  {
    internal static SyncManager Instance { get; private set; }

    private const string ValidateSyncDataKey = "ValidateSyncData";
    private const string DeleteTempFilesKey = "DeleteTempFiles";

    protected WebServiceProxies.SyncService.ISyncServiceProxy syncService;
    internal WebServiceProxies.SyncService.ISyncServiceProxy Service => syncService;

    protected DataProvider dataProvider;
    internal DataProvider Provider => this.dataProvider;

    protected Guid ftmProjectId;

    protected string _ftmFilePath;
    protected string databaseName;

    protected string multiSyncDatabaseName;

    public bool SyncIsInProgress { get; set; }

    /// <summary>
    /// Get the database path used for synchronization
    /// </summary>
    public string DatabasePath => databaseName;

    // Get the database path used for multisync
    public string MultiSyncDatabasePath => this.multiSyncDatabaseName;

    /// <summary>
    /// Get the project id used for synchronization
    /// </summary>
    public Guid FtmProjectId => ftmProjectId;

    /// <summary>
    /// Get the FTM file path used for synchronization
    /// </summary>
    public string FtmFilePath => _ftmFilePath;

    public bool IsSyncAvailable { get; private set; }

    protected string ftmConnectionString;

    protected bool isInitialized;
    protected bool databaseClosing;

    protected bool workingOffline;

    protected Dictionary<string, string> attachedDatabases;

    private bool _isAlternateSyncManager;

    internal bool IsReady => FTMSecurity.IsLoggedIn;

    public Exception Error { get; set; }

    internal bool DoValidation { get; set; }

    internal bool DeleteFiles { get; set; }

    /// <summary>
    /// Every event starts with an empty handler, so it can be raised without a null check.
    /// </summary>
    public event EventHandler<EventArgs<string>> FtmRestartNeeded = (p, a) => { };

    public event EventHandler<EventArgs<FtmSyncState>> TreeChanged = (p, a) => { };

    public event EventHandler<EventArgs<FtmSyncStatus>> StatusChanged = (p, a) => { };

    /// <summary>
    /// Notify that a new binary is about to be uploaded
    /// </summary>
    public event EventHandler<EventArgs<FtmSyncState>> UploadFileStarted = (p, a) => { };

    /// <summary>
    /// Notify that a new binary file was uploaded, not necessarily with success
    /// </summary>
    public event EventHandler<EventArgs<FtmSyncState>> UploadFileCompleted = (p, a) => { };

    /// <summary>
    /// Notify that all binary files were uploaded
    /// </summary>
    public event EventHandler<EventArgs<FtmSyncState>> UploadComplete = (p, a) => { };

    /// <summary>
    /// Notify that the sync process is to be started
    /// </summary>
    public event EventHandler<EventArgs<FtmSyncState>> SyncStarted = (p, a) => { };

    /// <summary>
    /// Notify that the sync process is about to begin downloading the streams of data
    /// </summary>
    public event EventHandler<EventArgs<FtmSyncState>> DownloadStarting = (p, a) => { };

    /// <summary>
    /// Notify that the sync process has completed downloading the streams of data
    /// </summary>
    public event EventHandler<EventArgs<FtmSyncProject>> DownloadComplete = (p, a) => { };

    /// <summary>
    /// Notify that the sync process has completed uploading all the media objects
    /// </summary>
    public event EventHandler<EventArgs<FtmSyncProject>> MediaUploaded = (p, a) => { };

    /// <summary>
    /// Notify that the AMT request status has changed
    /// </summary>
    public event EventHandler<EventArgs<FTM.Services.SyncStatus>> AmtRequestProcessingChanged = (p, a) => { };

    /// <summary>
    /// Notify that the progress on the operation has changed
    /// </summary>
    public event EventHandler<EventArgs<Tuple<long, long>>> ProcessingChanged = (p, a) => { };

    /// <summary>
    /// Notify that the experimental mapping file is being downloaded
    /// </summary>
    public event EventHandler<EventArgs<FtmSyncState>> MappingsFileDownloadStarting = (p, a) => { };

    /// <summary>
    /// Notify that the experimental mapping file data is downloaded
    /// </summary>
    public event EventHandler<EventArgs<Project>> MappingsFileDownloaded = (p, a) => { };

    /// <summary>
    /// Notify that the mapping file import is about to begin
    /// </summary>
    public event EventHandler<EventArgs<FtmSyncState>> MappingsImportStarting = (p, a) => { };

    /// <summary>
    /// Notify the import progress (0 .. 100)
    /// </summary>
    public event EventHandler<EventArgs<int>> MappingsImportProgress = (p, a) => { };

    /// <summary>
    /// Notify that the progress text has changed.
    /// </summary>
    public event EventHandler<EventArgs<Tuple<string, int>>> CurrentProgressTextChanged = (p, a) => { };

    /// <summary>
    /// Notify that we'll start showing the Margee bar.
    /// </summary>
    public event EventHandler<EventArgs<String>> CurrentProgressIsMargee = (p, a) => { };

    /// <summary>
    /// Notify that we'll start showing the block progress.
    /// </summary>
    public event EventHandler<EventArgs<Tuple<String, Int32>>> CurrentProgressIsBlock = (p, a) => { };

    public event EventHandler<ProcessEventArgs> NotifyProcessChanged = (p, a) => { };

    public const string SettingAutoUpdate = "AutoUpdate";
    public const string SettingIncludePrivateFacts = "IncludePrivateFacts";
    public const string SettingIncludePrivateNotes = "IncludePrivateNotes";

    public const string SettingWasMigratedFrom2012 = "WasMigratedFrom2012";

    public const string SettingCustomMachineName = "CustomMachineName";
    public const string SettingIsRunningInPortableMode = "IsRunningInPortableMode";
    public const string SettingLastFtmFilePath = "LastFtmFilePath";
    public const string SettingLastOpenedOnMachine = "LastOpenedOnMachine";
    public const string SettingTemporaryImageMediaID = "TemporaryImageMediaID";

    private int _lastProgress;

    private bool _isIncrementalSync = false;
    private bool _incrementalSyncHasBeenAbortedOrCancelled = false;

    private readonly int _timerDefault = 60;

    private IncrementalUpload _incrementalUpload;

    private FTM.Shared.Services.ISyncErrorHandler _syncErrorHandler;
    private const string StringAuthorizationFailed = "Authorization failed";

    private const int MAX_ATTEMP_COUNT = 0;

    /// <summary>
    /// Configuration is read before the service and timers are set up. Only the primary manager
    /// becomes the static Instance, so an alternate one never replaces it.
    /// </summary>
    public SyncManager(bool isAlternateSyncManager = false)
    {
      this._isAlternateSyncManager = isAlternateSyncManager;

      this.InitializeConfiguration();
      this.InitializeService();
      this.InitializeTimers();

      if (!this._isAlternateSyncManager)
      {
        Instance = this;
      }
    }

    public bool IsCriticalPhase { get; set; }

    /// <summary>
    /// The finalizer path releases nothing. Database, service and timers are closed only by an
    /// explicit Dispose.
    /// </summary>
    ~SyncManager()
    {
      this.Dispose(false);
    }

    public virtual void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }

    private void Dispose(bool disposing)
    {
      if (disposing)
      {
        MediaSyncLog.Close();

        this.CloseDatabase();
        this.UninitializeService();
        this.UninitializeTimers();

        // Only the primary manager clears Instance, so disposing an alternate leaves the primary
        // reachable.
        if (!this._isAlternateSyncManager)
        {
          Instance = null;
        }
      }
    }

    /// <summary>
    /// With ThreadOption.UserInterface the broker delivers this handler on the UI thread.
    /// </summary>
    [EventSubscription("ConnectivityChanged", ThreadOption.UserInterface)]
    public void HandleConnectivityChanged(object sender, FTM.Connectivity.ConnectionStateChangedEventArgs e)
    {
      // The changes timer runs only while logged in. Any other connection state stops it.
      if (e.CurrentState == FTM.Connectivity.ConnectionState.LoggedIn)
      {
        _changesTimer.Start();
      }
      else
      {
        _changesTimer.Stop();
      }
    }

    private void InitializeConfiguration()
    {
      this.DoValidation = false;
      this.DeleteFiles = false;

      // A missing or empty key keeps the false default. Any value other than "true" or "false"
      // (any case) makes bool.Parse throw and stops construction.
      if (!string.IsNullOrEmpty(System.Configuration.ConfigurationManager.AppSettings[ValidateSyncDataKey]))
      {
        this.DoValidation = bool.Parse(System.Configuration.ConfigurationManager.AppSettings[ValidateSyncDataKey]);
      }

      if (!string.IsNullOrEmpty(System.Configuration.ConfigurationManager.AppSettings[DeleteTempFilesKey]))
      {
        this.DeleteFiles = bool.Parse(System.Configuration.ConfigurationManager.AppSettings[DeleteTempFilesKey]);
      }
    }

    public string GetConnectionString()
    {
      return this.ftmConnectionString;
    }

    private const string DatabaseExtensionFormat = "{0}.sync";

    /// <summary>
    /// The database is named after the project Guid in the application data folder, for example
    /// "{guid}.sync".
    /// </summary>
    public static string OldProjectDatabaseName(Guid projectId)
    {
      return Path.Combine(FileUtils.FtmApplicationData, string.Format(DatabaseExtensionFormat, projectId));
    }

    /// <summary>
    /// Only the last extension is replaced, so "C:\Trees\Smith.ftm" gives
    /// "C:\Trees\Smith.multi.sync". A null or empty path gives null.
    /// </summary>
    private static string MultiSyncDatabaseName(string ftmPath, Guid projectId)
    {
      if (string.IsNullOrEmpty(ftmPath)) return null;
      return Path.ChangeExtension(ftmPath, "multi.sync");
    }

    [Obsolete("Can be used for cases when the work with sync tables only  is required, without any writing data to data tables")]
    public virtual void OpenDatabase(string connectionString, Guid projectId, bool createIfNotExists = true)
    {
      // Assign internal variables.
      this.ftmConnectionString = connectionString;
      this.ftmProjectId = projectId;

      // Going through the property detaches OnConnectionChanged from any previous provider, so a
      // replaced provider keeps no handler pointing here and the handler is never attached twice.
      this.DataProvider = new DataProvider();
      bool result = this.dataProvider.DF_OpenDatabase(connectionString, createIfNotExists);
      // The manager is marked initialized even when opening fails, but supporting components are
      // set up only after a successful open.
      this.isInitialized = true;

      this.databaseClosing = false;

      if (result)
        this.InitializeSupportingComponents();
    }

    protected virtual void OnConnectionChanged(object sender, FTM.Data.DF.Sync.SyncManager.ConnectionChangedEventArgs eventArgs)
    {

    }

    public virtual void OpenDatabase(TaldaTor.Shared.ISyncManager syncManager, Guid projectId, bool createIfNotExists = true)
    {
      FTM.Data.DF.Sync.SyncManager dfSyncManager = syncManager as FTM.Data.DF.Sync.SyncManager;
      // Any other ISyncManager implementation is ignored without error, and the previous database
      // state is left unchanged.
      if (dfSyncManager == null)
        return;

      this.OpenDatabase(dfSyncManager, projectId, createIfNotExists);
    }

    protected virtual void OpenDatabase(FTM.Data.DF.Sync.SyncManager dfSyncManager, Guid projectId, bool createIfNotExists = true)
    {
      // Assign internal variables.
      this.ftmConnectionString = dfSyncManager.ConnectionString;
      this.ftmProjectId = projectId;

      this.DataProvider = new DataProvider();
      bool result = this.dataProvider.DF_OpenDatabase(dfSyncManager, createIfNotExists);
      this.isInitialized = true;

      this.databaseClosing = false;

      if (result)
        this.InitializeSupportingComponents();
    }

    private DataProvider DataProvider
    {
      get { return this.dataProvider; }

      set
      {
        if (this.dataProvider != null)
          this.dataProvider.ConnectionChanged -= this.OnConnectionChanged;

        this.dataProvider = value;

        if (this.dataProvider != null)
          this.dataProvider.ConnectionChanged += this.OnConnectionChanged;
      }
    }

    protected bool IsFactChanged(Fact ftmFact, Fact amtFact)
    {
      bool factHasChanged = false;
      try
      {
        // A note present on only one side always counts as a change, whatever its operation.
        factHasChanged = (ftmFact.RtfNote != null && amtFact.RtfNote == null) || (ftmFact.RtfNote == null && amtFact.RtfNote != null);
        if (factHasChanged == true)
        {
          return factHasChanged;
        }
        if ((ftmFact.RtfNote != null) && (amtFact.RtfNote != null))
        {
          // When both facts have a note, a pending operation on either note counts as a change,
          // even if the note text matches.
          factHasChanged = (ftmFact.RtfNote.Operation != OperationType.None) || (amtFact.RtfNote.Operation != OperationType.None);
        }

        if (factHasChanged == true)
        {
          return factHasChanged;
        }

        // Any artifact reference with a pending operation on either side marks the fact changed
        // before names, places, dates or values are compared.
        if (ftmFact.Artifacts != null)
        {
          foreach (var ftmArtifactReference in ftmFact.Artifacts)
          {
            if (ftmArtifactReference.Operation != OperationType.None)
            {
              factHasChanged = true;
              return factHasChanged;
            }
          }
        }
        if (amtFact.Artifacts != null)
        {
          foreach (var amtArtifactReference in amtFact.Artifacts)
          {
            if (amtArtifactReference.Operation != OperationType.None)
            {
              factHasChanged = true;
              return factHasChanged;
            }
          }
        }
        factHasChanged = amtFact.Token != ftmFact.Token;
        if (amtFact.Token == FactTokenName.NAME)
        {
          // Name facts compare only suffix, family and given name, culture-sensitive and
          // case-sensitive, so a difference in case alone is a change.
          factHasChanged = (Utils.AreEqual(amtFact.Suffix, ftmFact.Suffix, StringComparison.CurrentCulture) == false) ||
           (Utils.AreEqual(amtFact.Family, ftmFact.Family, StringComparison.CurrentCulture) == false) ||
             (Utils.AreEqual(amtFact.Given, ftmFact.Given, StringComparison.CurrentCulture) == false);
        }
        else
        {
          if ((amtFact.Place == null) && (ftmFact.Place != null))
          {
            return factHasChanged;
          }
          factHasChanged = ((amtFact.Place == null) && (ftmFact.Place != null)) || ((amtFact.Place != null) && (ftmFact.Place == null));
          if (factHasChanged == true)
          {
            return factHasChanged;
          }
          if ((amtFact.Place != null) && (ftmFact.Place != null))
          {
            factHasChanged = Utils.AreEqual(amtFact.Place.Value, ftmFact.Place.Value, StringComparison.CurrentCulture) == false;
          }
          if (factHasChanged == true)
          {
            return factHasChanged;
          }
          factHasChanged = ((amtFact.Date == null) && (ftmFact.Date != null)) || ((amtFact.Date != null) && (ftmFact.Date == null));
          if (factHasChanged == true)
          {
            return factHasChanged;
          }
          if ((amtFact.Date != null) && (ftmFact.Date != null))
          {
            // Dates are compared ignoring case and culture, unlike places, names and values, which
            // use the current culture and are case-sensitive.
            factHasChanged = Utils.AreEqual(amtFact.Date.Value, ftmFact.Date.Value, StringComparison.InvariantCultureIgnoreCase) == false;
          }

          if (factHasChanged == true)
          {
            return factHasChanged;
          }

          factHasChanged = Utils.AreEqual(amtFact.Value, ftmFact.Value, StringComparison.CurrentCulture) == false;
        }
      }
      catch (Exception)
      {
      }
      // Any exception during the comparison is swallowed, and the result is whatever had been
      // decided so far, which is false if it threw before the first check.
      return factHasChanged;
    }

    public ConflictCollection IdentifyConflicts(Project ftmChanges, Project amtChanges)
    {
      ConflictCollection conflicts = new ConflictCollection();

      FtmSyncState syncState = this.GetCurrentState();

      // If either change set is null, an empty collection is returned.
      if (ftmChanges != null && amtChanges != null)
      {
        foreach (var amtPerson in amtChanges.People)
        {
          // People are matched on AmtId, taking the first local match. A conflict is considered
          // only when both sides changed the same record.
          Person ftmPerson = ftmChanges.People.FirstOrDefault(p => p.AmtId == amtPerson.AmtId);

          if (ftmPerson != null && ftmPerson.Operation == OperationType.Modified)
          {
            PersonConflict personConflict = new PersonConflict();
            // The conflict holds the server person by reference, so the note changes below also
            // alter the object in amtChanges.
            personConflict.Person = amtPerson;

            foreach (var amtFact in amtPerson.Facts)
            {
              if (amtFact.Operation == OperationType.Modified)
              {
                Fact ftmFact = ftmPerson.Facts.FirstOrDefault(f => f.AmtId == amtFact.AmtId);
                // Facts need a modification on both sides, unequal objects, a local fact not
                // flagged IgnoreInChangeLog, and a real difference found by IsFactChanged.
                if (ftmFact != null && ftmFact.Operation == OperationType.Modified && !ftmFact.Equals(amtFact) && !ftmFact.IgnoreInChangeLog)
                {
                  var factHasChanged = this.IsFactChanged(ftmFact, amtFact);
                  if (factHasChanged == true)
                  {
                    personConflict.Facts.Add(new FactConflict(ftmFact, amtFact));
                  }
                }
              }
            }

            foreach (var amtRelationship in amtPerson.Relationships)
            {
              if (amtRelationship.Operation == OperationType.Modified)
              {
                Relationship ftmRelationship = ftmPerson.Relationships.FirstOrDefault(r => r.AmtId == amtRelationship.AmtId);
                if (ftmRelationship != null && ftmRelationship.Operation == OperationType.Modified && !ftmRelationship.Equals(amtRelationship))
                {
                  personConflict.Relationships.Add(new RelationshipConflict(ftmRelationship, amtRelationship));
                }
              }
            }

            foreach (var amtWeblink in amtPerson.Weblinks)
            {
              if (amtWeblink.Operation == OperationType.Modified)
              {
                Weblink ftmWeblink = ftmPerson.Weblinks.FirstOrDefault(w => w.AmtId == amtWeblink.AmtId);
                if (ftmWeblink != null && ftmWeblink.Operation == OperationType.Modified && !ftmWeblink.Equals(amtWeblink))
                {
                  personConflict.Weblinks.Add(new WeblinkConflict(ftmWeblink, amtWeblink));
                }
              }
            }

            foreach (var amtCitation in amtPerson.Citations)
            {
              if (amtCitation.Operation == OperationType.Modified)
              {
                Citation ftmCitation = ftmPerson.Citations.FirstOrDefault(c => c.AmtId == amtCitation.AmtId);
                // Citations use the two-argument Equals overload, unlike the other record types.
                if (ftmCitation != null && ftmCitation.Operation == OperationType.Modified && !ftmCitation.Equals(amtCitation, true))
                {
                  personConflict.Citations.Add(new CitationConflict(ftmCitation, amtCitation));
                }
              }
            }

            // A note conflict needs a real operation other than Undelete on both sides and
            // non-empty text on both. It is then resolved toward local data under the local Id and
            // ClientId.
            if (ftmPerson.Note != null && amtPerson.Note != null &&
              ftmPerson.Note.Operation != OperationType.None && ftmPerson.Note.Operation != OperationType.Undelete &&
              amtPerson.Note.Operation != OperationType.None && amtPerson.Note.Operation != OperationType.Undelete)
            {
              if (!string.IsNullOrEmpty(ftmPerson.Note.Value) && !string.IsNullOrEmpty(amtPerson.Note.Value))
              {
                if (!ftmPerson.Note.Equals(amtPerson.Note))
                {
                  ((Identity)personConflict.Person.Note).ConflictResolution = ConflictResolutionType.KeepFtmData;
                  ((Identity)personConflict.Person.Note).Id = ((Identity)ftmPerson.Note).Id;
                  ((Identity)personConflict.Person.Note).ClientId = ((Identity)ftmPerson.Note).ClientId;
                }
              }
            }
            else if (ftmPerson.Note != null && amtPerson.Note == null && ftmPerson.Note.Operation == OperationType.Add)
            {
              // A note added only locally replaces the missing server note, so it is kept even
              // when this person ends up with no conflict.
              personConflict.Person.Note = ftmPerson.Note;
            }

            // Conflict Research Note
            if (ftmPerson.ResearchNote != null && amtPerson.ResearchNote != null &&
              ftmPerson.ResearchNote.Operation != OperationType.None && ftmPerson.ResearchNote.Operation != OperationType.Undelete)
            {
              if (!string.IsNullOrEmpty(ftmPerson.ResearchNote.Value) && !string.IsNullOrEmpty(amtPerson.ResearchNote.Value))
              {
                if (!ftmPerson.ResearchNote.Equals(amtPerson.ResearchNote))
                {
                  ((Identity)personConflict.Person.ResearchNote).ConflictResolution = ConflictResolutionType.KeepFtmData;
                  ((Identity)personConflict.Person.ResearchNote).Id = ((Identity)ftmPerson.ResearchNote).Id;
                  ((Identity)personConflict.Person.ResearchNote).ClientId = ((Identity)ftmPerson.ResearchNote).ClientId;
                }
              }
            }

            // A FamilySearch conflict needs a real local operation and non-empty ids on both sides
            // that differ.
            if (ftmPerson.FamilySearch != null && amtPerson.FamilySearch != null && ftmPerson.FamilySearch.Operation != OperationType.None && ftmPerson.FamilySearch.Operation != OperationType.Undelete && !string.IsNullOrEmpty(ftmPerson.FamilySearch.FamilySearchId) && !string.IsNullOrEmpty(amtPerson.FamilySearch.FamilySearchId) && !ftmPerson.FamilySearch.Equals(amtPerson.FamilySearch))
            {
              personConflict.FamilySearch = new FamilySearchConflict(ftmPerson.FamilySearch, amtPerson.FamilySearch);
            }

            if (!object.Equals(ftmPerson.ImageId, amtPerson.ImageId))
            {
              // Differing images conflict only when both sides changed them after the last sync.
              // Otherwise no image conflict is recorded for this person.
              if (ftmPerson.ImageIdDateStamp > syncState.LastSync && amtPerson.ImageIdDateStamp > syncState.LastSync)
              {
                PersonImage imageChanges = new PersonImage { ImageId = ftmPerson.ImageId, ConflictResolution = ConflictResolutionType.KeepBothDataObject };
                PersonImage imageServer = new PersonImage { ImageId = amtPerson.ImageId, ConflictResolution = ConflictResolutionType.KeepBothDataObject };
                personConflict.ImageConflict = new PersonImageConflict(imageChanges, imageServer);
              }
            }

            // A person is reported only when at least one member conflict was collected.
            if (personConflict.HasConflicts)
            {
              conflicts.People.Add(personConflict);
            }
          }
        }

        foreach (var amtRepository in amtChanges.Repositories)
        {
          if (amtRepository.Operation == OperationType.Modified)
          {
            Repository ftmRepository = ftmChanges.Repositories.FirstOrDefault(r => r.AmtId == amtRepository.AmtId);
            if (ftmRepository != null && ftmRepository.Operation == OperationType.Modified && !ftmRepository.Equals(amtRepository))
            {
              conflicts.Repositories.Add(new RepositoryConflict(ftmRepository, amtRepository));
            }
          }
        }

        foreach (var amtSource in amtChanges.Sources)
        {
          if (amtSource.Operation == OperationType.Modified)
          {
            Source ftmSource = ftmChanges.Sources.FirstOrDefault(s => s.AmtId == amtSource.AmtId);
            if (ftmSource != null && ftmSource.Operation == OperationType.Modified && !ftmSource.Equals(amtSource))
            {
              // A read-only local source wins silently: the server change is cleared in amtChanges
              // itself and no conflict is recorded.
              if (ftmSource.ReadOnly)
              {
                amtSource.Operation = OperationType.None;
              }
              else
              {
                // Both notes take the local source's Id, so either side resolves to the same local
                // record.
                if (ftmSource.Note != null)
                {
                  ((Identity)ftmSource.Note).Id = ((Identity)ftmSource).Id;
                }
                if (amtSource.Note != null)
                {
                  ((Identity)amtSource.Note).Id = ((Identity)ftmSource).Id;
                }
                conflicts.Sources.Add(new SourceConflict(ftmSource, amtSource));
              }
            }
          }
        }

        foreach (var amtArtifact in amtChanges.Artifacts)
        {
          if (amtArtifact.Operation == OperationType.Modified)
          {
            Artifact ftmArtifact = ftmChanges.Artifacts.FirstOrDefault(a => a.AmtId == amtArtifact.AmtId);
            if (ftmArtifact != null && ftmArtifact.Operation == OperationType.Modified && !ftmArtifact.Equals(amtArtifact))
            {
              conflicts.Artifacts.Add(new ArtifactConflict(ftmArtifact, amtArtifact));
            }
          }
        }
      }

      return conflicts;
    }

    private bool _firstTime;

    private bool _onlineVersionHasChanges = false;

    int _checkCount = 0;

    /// <summary>
    /// The timer is static, so every SyncManager, alternate ones included, starts and stops the
    /// same timer.
    /// </summary>
    private static System.Timers.Timer _changesTimer;
  }
}
