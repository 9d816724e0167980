/*
 * Part of SyncManager that holds the sync state fields, reads two switches from the application
 * config and, through IdentifyConflicts, compares a local change set (ftmChanges) with a remote
 * one (amtChanges) to find items both sides modified. Items are paired by AmtId. A pair becomes a
 * conflict only when both sides carry OperationType.Modify and their values differ. IsFactChanged
 * refines the fact comparison, and IsRepoEqualById maps a local numeric repository id to its
 * remote id, through GetRepositoryAmtId, before comparing. GetCurrentState supplies the LastSync
 * and TreeModified stamps used to judge person image changes, and a null state yields no
 * conflicts.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SQLite;
using System.Linq;
using System.Threading;
using System.Timers;
using FTM.Data;
using FTM.Data.DB;
using FTM.Shared;
using FTM.Shared.Services;
using FTM.Sync.Data;
using FTM.Sync.Mapping;
using Artifact = FTM.Sync.Data.Artifact;
using ArtifactReference = FTM.Sync.Data.ArtifactReference;
using Citation = FTM.Sync.Data.Citation;
using Fact = FTM.Sync.Data.Fact;
using Note = FTM.Sync.Data.Note;
using Person = FTM.Sync.Data.Person;
using Relationship = FTM.Sync.Data.Relationship;
using Repository = FTM.Sync.Data.Repository;
using Source = FTM.Sync.Data.Source;
using Weblink = FTM.Sync.Data.Weblink;
using WebServiceProxies;
using WebServiceProxies.SyncService;
using SyncModels = FTM.Sync.Data;

namespace FTM.Sync.Manager
{
    public partial class SyncManager : IDisposable
    {
        #region Syncronization status data

        /// <summary>
        /// App settings keys read by InitializeConfiguration; each value, when present and
        /// non-empty, must parse as a boolean.
        /// </summary>
        private const string ValidateSyncDataKey = "ValidateSyncData";
        private const string DeleteTempFilesKey = "DeleteTempFiles";
        /// <summary>
        /// Used by OldProjectDatabaseName, so a project id becomes the file name
        /// "&lt;guid&gt;.sync" in the application data folder.
        /// </summary>
        private const string DatabaseExtensionFormat = "{0}.sync";

        protected ISyncServiceProxy syncService;

        /// <summary>
        /// Gets the service.
        /// </summary>
        /// <value>The service.</value>
        internal ISyncServiceProxy Service
        {
            get { return syncService; }
        }

        protected DataProvider dataProvider;

        /// <summary>
        /// Gets the provider.
        /// </summary>
        /// <value>The provider.</value>
        internal DataProvider Provider
        {
            get { return dataProvider; }
        }

        protected Guid ftmProjectId;

        protected string _ftmFilePath;
        protected string databaseName;
        protected string multiSyncDatabaseName;
        protected string ftmConnectionString;

        /// <summary>
        /// Names of stored settings, exposed publicly so other code reads and writes the same keys.
        /// </summary>
        public const string SettingAutoUpdate = "AutoUpdate";
        public const string SettingIncludePrivateFacts = "IncludePrivateFacts";
        public const string SettingIncludePrivateNotes = "IncludePrivateNotes";
        public const string SettingWasMigratedFrom2012 = "WasMigratedFrom2012";
        public const string SettingCustomMachineName = "CustomMachineName";
        public const string SettingIsRunningInPortableMode = "IsRunningInPortableMode";
        public const string SettingLastFtmFilePath = "LastFtmFilePath";
        public const string SettingLastOpenedOnMachine = "LastOpenedOnMachine";
        public const string SettingTemporaryImageMediaID = "TemporaryImageMediaID";
        public const string SettingStartUpdateByAncServerTime = "StartUpdateByAncServerTime";
        public const string SettingCrashUpdateByAncServerTime = "CrashUpdateByAncServerTime";
        public const string SettingFTMSyncID = "FTMSyncID";
        public const string SettingSyncErrorLogID = "SyncErrorLogID";

        #endregion Syncronization status data

        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <value>The instance.</value>
        internal static SyncManager Instance { get; private set; }


        #region Public interface

        public virtual bool SyncIsInProgress { get; set; }

        public string DatabasePath
        {
            get { return databaseName; }
        }
        public string MultiSyncDatabasePath
        {
            get { return multiSyncDatabaseName; }
        }

        /// <summary>
        /// Gets the FTM project id.
        /// </summary>
        /// <value>The FTM project id.</value>
        public Guid FtmProjectId
        {
            get { return ftmProjectId; }
        }

        public string FtmFilePath
        {
            get { return _ftmFilePath; }
        }

        public bool IsSyncAvailable { get; private set; }
        int _lastProgress;

        #endregion Public interface

        private const int MaxCount = 50;
        private const int MaxTaskCount = 10;
        private const int MaxRetryCount = 1;

        protected bool isInitialized = false;
        protected bool databaseClosing = false;
        protected bool workingOffline = false;

        protected Dictionary<string, string> attachedDatabases;

        /// <summary>
        /// Readiness depends only on the login state reported by FTMSecurity, not on isInitialized
        /// or on the database fields.
        /// </summary>
        internal bool IsReady
        {
            get
            {
                return FTMSecurity.IsLoggedIn;
            }
        }

        public Exception Error { get; set; }

        private bool _cancelHandled;
        public bool HasErrors = false;

        internal bool DoValidation { get; set; }
        internal bool DeleteFiles { get; set; }

        /// <summary>
        /// Both flags are reset to false first, so a missing or empty key leaves the feature off. A
        /// non-empty value goes through bool.Parse, which accepts "true" or "false" in any letter
        /// case and throws FormatException on anything else, for example "yes" or "1".
        /// </summary>
        private void InitializeConfiguration()
        {
            DoValidation = false;
            DeleteFiles = false;
            if (!string.IsNullOrEmpty(System.Configuration.ConfigurationManager.AppSettings[ValidateSyncDataKey]))
            { DoValidation = bool.Parse(System.Configuration.ConfigurationManager.AppSettings[ValidateSyncDataKey]); }

            if (!string.IsNullOrEmpty(System.Configuration.ConfigurationManager.AppSettings[DeleteTempFilesKey]))
            { DeleteFiles = bool.Parse(System.Configuration.ConfigurationManager.AppSettings[DeleteTempFilesKey]); }

        }

        /// <summary>
        /// Path.Combine joins the application data folder with the formatted name, so the result
        /// depends only on the project id and not on where the tree file lives.
        /// </summary>
        public static string OldProjectDatabaseName(Guid projectId)
        {
            return Path.Combine(FileUtils.FtmApplicationData, string.Format(DatabaseExtensionFormat, projectId));
        }

        /// <summary>
        /// Returns null for a null or empty tree path. Otherwise Path.ChangeExtension swaps the
        /// last extension, so "Trees\Smith.ftm" becomes "Trees\Smith.multi.sync", and a path with
        /// no extension gets ".multi.sync" appended.
        /// </summary>
        private static string MultiSyncDatabaseName(string ftmPath, Guid projectId)
        {
            if (string.IsNullOrEmpty(ftmPath))
            {
                return null;
            }

            return Path.ChangeExtension(ftmPath, "multi.sync");
        }

        #region Change identification

        /// <summary>
        /// Checks run from cheapest to most specific and return as soon as one finds a difference:
        /// note presence, pending note operations, pending artifact reference operations, then
        /// field content. Any exception, such as a null fact or a null Facts argument, is swallowed
        /// and the value of result at that moment is returned, so a null ftmFact gives false.
        /// </summary>
        protected bool IsFactChanged(Fact ftmFact, Fact amtFact)
        {
            var result = false;

            try
            {
                // True when exactly one side has a note, meaning a note was added or removed on
                // one side only.
                result = (ftmFact.RtfNote != null && amtFact.RtfNote == null)
                         || (ftmFact.RtfNote == null && amtFact.RtfNote != null);

                if (result)
                {
                    return result;
                }

                // When both notes exist, a pending operation other than None on either side counts
                // as a change, even if the texts are the same.
                if (ftmFact.RtfNote != null && amtFact.RtfNote != null)
                {
                    result = ftmFact.RtfNote.Operation != OperationType.None
                             || amtFact.RtfNote.Operation != OperationType.None;
                }

                if (result)
                {
                    return result;
                }

                // Any artifact reference on either fact with a pending operation marks the fact as
                // changed, whatever its own fields hold.
                if (ftmFact.Artifacts != null)
                {
                    foreach (ArtifactReference ar in ftmFact.Artifacts)
                    {
                        if (ar.Operation != OperationType.None)
                        {
                            result = true;
                            return result;
                        }
                    }
                }

                if (amtFact.Artifacts != null)
                {
                    foreach (ArtifactReference ar in amtFact.Artifacts)
                    {
                        if (ar.Operation != OperationType.None)
                        {
                            result = true;
                            return result;
                        }
                    }
                }

                result = (amtFact.Token != ftmFact.Token);
                // The branch is chosen by the remote fact's token. Name facts compare only suffix,
                // family and given parts, with culture-aware comparison. In both branches result
                // is reassigned below, so the final answer comes from the field comparison of the
                // branch taken.
                if (amtFact.Token == FactTokenName.Name)
                {
                    result = (!Utils.AreEqual(amtFact.Suffix, ftmFact.Suffix, StringComparison.CurrentCulture)
                              || !Utils.AreEqual(amtFact.Family, ftmFact.Family, StringComparison.CurrentCulture)
                              || !Utils.AreEqual(amtFact.Given, ftmFact.Given, StringComparison.CurrentCulture));
                }
                else
                {
                    // Place or date differences short-circuit to true before the value text is
                    // compared.
                    if (!Utils.IsPlaceEqual(amtFact.Place, ftmFact.Place))
                    {
                        return true;
                    }
                    if (!Utils.IsDateEqual(amtFact.Date, ftmFact.Date))
                    {
                        return true;
                    }
                    result = (!Utils.AreEqual(amtFact.Value, ftmFact.Value, StringComparison.CurrentCulture));
                }
            }
            catch
            {
            }

            return result;
        }

        private bool _isAlternateSyncManager;

        /// <summary>
        /// Only remote people that also exist locally with OperationType.Modify are examined, and
        /// people added or deleted on one side never produce a person conflict. Remote People must
        /// be non-null, since it is iterated directly, while a null local People list simply finds
        /// no match. The caller's ignoreUnchangedUnionFacts set is filled in place and must not be
        /// null when a local fact has IgnoreInChangeLog set.
        /// </summary>
        public ConflictCollection IdentifyConflicts(Project ftmChanges, Project amtChanges, HashSet<string> ignoreUnchangedUnionFacts)
        {
            ConflictCollection conflicts = new ConflictCollection();

            var state = GetCurrentState();

            if (state == null)
            {
                return conflicts;
            }

            if (ftmChanges != null && amtChanges != null)
            {
                foreach (Person amtPerson in amtChanges.People)
                {
                    Person ftmPerson = ftmChanges.People?.FirstOrDefault(p => p.AmtId == amtPerson.AmtId);

                    if (ftmPerson != null && ftmPerson.Operation == OperationType.Modify)
                    {
                        //if person exists in both ftm and amt...

                        PersonConflict personConflict = new PersonConflict();
                        // The conflict holds the remote person object itself, so the note and
                        // research note adjustments below change amtPerson directly.
                        personConflict.Person = amtPerson;

                        foreach (Fact amtFact in amtPerson.Facts)
                        {
                            if (amtFact.Operation == OperationType.Modify)
                            {
                                var ftmFact = ftmPerson.Facts.FirstOrDefault(f => (f.AmtId == amtFact.AmtId));

                                // All three tests must pass: both sides modified, Equals reports a
                                // difference, and IsFactChanged confirms one. This way, for
                                // example, two edits whose only difference IsFactChanged does not
                                // look at yield no conflict.
                                if ((ftmFact != null && ftmFact.Operation == OperationType.Modify)
                                    && !ftmFact.Equals(amtFact) && IsFactChanged(ftmFact, amtFact))
                                {
                                    // Facts flagged IgnoreInChangeLog are not reported as
                                    // conflicts; only their ClientId is collected for the caller.
                                    if (!ftmFact.IgnoreInChangeLog)
                                    {
                                        personConflict.Facts.Add(new FactConflict(ftmFact, amtFact));
                                    }
                                    else if (!ignoreUnchangedUnionFacts.Contains(ftmFact.ClientId))
                                    {
                                        ignoreUnchangedUnionFacts.Add(ftmFact.ClientId);
                                    }
                                }
                            }
                        }

                        // Relationships, weblinks and citations follow the same rule as facts:
                        // matched by AmtId, both sides modified, and unequal, without an
                        // IsFactChanged style refinement.
                        foreach (Relationship amtRelationship in amtPerson.Relationships)
                        {
                            if (amtRelationship.Operation == OperationType.Modify)
                            {
                                var ftmRelationship =
                                    ftmPerson.Relationships.FirstOrDefault(r => (r.AmtId == amtRelationship.AmtId));

                                if ((ftmRelationship != null && ftmRelationship.Operation == OperationType.Modify)
                                    && !ftmRelationship.Equals(amtRelationship))
                                {
                                    personConflict.Relationships.Add(new RelationshipConflict(ftmRelationship,
                                                                                              amtRelationship));
                                }
                            }
                        }

                        foreach (Weblink amtWeblink in amtPerson.Weblinks)
                        {
                            if (amtWeblink.Operation == OperationType.Modify)
                            {
                                var ftmWeblink =
                                    ftmPerson.Weblinks.FirstOrDefault(w => (w.AmtId == amtWeblink.AmtId));

                                if ((ftmWeblink != null && ftmWeblink.Operation == OperationType.Modify)
                                    && !ftmWeblink.Equals(amtWeblink))
                                {
                                    personConflict.Weblinks.Add(new WeblinkConflict(ftmWeblink,
                                                                                    amtWeblink));
                                }
                            }
                        }

                        foreach (Citation amtCitation in amtPerson.Citations)
                        {
                            if (amtCitation.Operation == OperationType.Modify)
                            {
                                var ftmCitation =
                                    ftmPerson.Citations.FirstOrDefault(c => (c.AmtId == amtCitation.AmtId));

                                // Citations use the two-argument Equals overload, unlike the other
                                // item types compared here.
                                if ((ftmCitation != null && ftmCitation.Operation == OperationType.Modify)
                                    && !ftmCitation.Equals(amtCitation, true))
                                {
                                    personConflict.Citations.Add(new CitationConflict(ftmCitation,
                                                                                      amtCitation));
                                }
                            }
                        }

                        //if person exists in both ftm and amt and note is conflicting...
                        if ((ftmPerson.Note != null && amtPerson.Note != null)
                            && ftmPerson.Note.Operation != OperationType.None
                            && ftmPerson.Note.Operation != OperationType.Delete
                            && amtPerson.Note.Operation != OperationType.None
                            && amtPerson.Note.Operation != OperationType.Delete
                            && !string.IsNullOrEmpty(ftmPerson.Note.Value)
                            && !string.IsNullOrEmpty(amtPerson.Note.Value)
                            && !ftmPerson.Note.Equals(amtPerson.Note))
                        {
                            // No conflict object is added for notes. The remote note is marked to
                            // resolve in favour of the local note and takes the local note's Id
                            // and ClientId, so the resolution points at the existing local record.
                            personConflict.Person.Note.ConflictResolution = ConflictResolutionType.UseFTM;
                            personConflict.Person.Note.Id = ftmPerson.Note.Id;
                            personConflict.Person.Note.ClientId = ftmPerson.Note.ClientId;
                        }
                        else if ((ftmPerson.Note != null && amtPerson.Note == null)
                                 && ftmPerson.Note.Operation == OperationType.Add)
                        {
                            // A note added locally while the remote side has none is copied onto
                            // the remote person, so it is carried along with the person's
                            // conflict.
                            personConflict.Person.Note = ftmPerson.Note;
                        }

                        //if person exists in both ftm and amt and note is conflicting...
                        if ((ftmPerson.ResearchNote != null && amtPerson.ResearchNote != null)
                            && ftmPerson.ResearchNote.Operation != OperationType.None
                            && ftmPerson.ResearchNote.Operation != OperationType.Delete
                            && !string.IsNullOrEmpty(ftmPerson.ResearchNote.Value)
                            && !string.IsNullOrEmpty(amtPerson.ResearchNote.Value)
                            && !ftmPerson.ResearchNote.Equals(amtPerson.ResearchNote))
                        {
                            personConflict.Person.ResearchNote.ConflictResolution = ConflictResolutionType.UseFTM;
                            personConflict.Person.ResearchNote.Id = ftmPerson.ResearchNote.Id;
                            personConflict.Person.ResearchNote.ClientId = ftmPerson.ResearchNote.ClientId;
                        }

                        // A FamilySearch conflict needs both objects, a local operation other than
                        // None or Delete, non-empty ids on both sides, and inequality. An empty id
                        // on either side never conflicts.
                        if (ftmPerson.FamilySearch != null && amtPerson.FamilySearch != null)
                        {
                            if (ftmPerson.FamilySearch.Operation != OperationType.None && ftmPerson.FamilySearch.Operation != OperationType.Delete)
                            {
                                if (!string.IsNullOrEmpty(ftmPerson.FamilySearch.FamilySearchId))
                                {
                                    if (!string.IsNullOrEmpty(amtPerson.FamilySearch.FamilySearchId))
                                    {
                                        if (!ftmPerson.FamilySearch.Equals(amtPerson.FamilySearch))
                                        {
                                            personConflict.FamilySearch = new FamilySearchConflict(ftmPerson.FamilySearch, amtPerson.FamilySearch);
                                        }
                                    }
                                }
                            }                            
                        }


                        //###############################
                        //#### Set up Person Image Conflicts.     
                        //###############################
                        CropRect ftmRect = ftmChanges.CropRects.FirstOrDefault(c => (c.Id == ftmPerson.Id));
                        // The local crop rectangle is matched by the person's local Id, but the
                        // remote one by the person's AmtId.
                        CropRect amtRect = amtChanges.CropRects.FirstOrDefault(c => (c.AmtId == amtPerson.AmtId));
                        var camefromCopyPaste = false;

                        if (ftmRect != null && amtRect != null)
                        {
                            // Copy/paste is inferred when both rectangles exist and both carry a
                            // pending operation that is neither None nor Delete.
                            camefromCopyPaste = ftmRect.Operation != OperationType.None && ftmRect.Operation != OperationType.Delete &&
                                           amtRect.Operation != OperationType.None && amtRect.Operation != OperationType.Delete;
                        }

                        // With LastSync at t=10 and TreeModified at t=20, a local image change at
                        // t=15 and a remote change at t=25 form a conflict, while a remote change
                        // at t=18 does not, because it happened before the local tree was last
                        // saved. The copy/paste case forces a conflict even when the image ids
                        // match.
                        if ((!Equals(ftmPerson.ImageId, amtPerson.ImageId) &&
                             (ftmPerson.ImageIdDateStamp > state.LastSync) &&  //modified after last sync in FTM,
                             (amtPerson.ImageIdDateStamp > state.TreeModified)) ||  //and modification occurred on AMT after FTM last saved
                                camefromCopyPaste //or the cropRect changes came from Copy/Paste operation
                            )
                        {
                            // Both sides get the same resolution type. Crop rectangles are
                            // attached only in the copy/paste case; otherwise ImageCropRect stays
                            // unset.
                            var ftmPersonImage = new PersonImage { ImageId = ftmPerson.ImageId, ConflictResolution = ConflictResolutionType.UseFtmDelayedCropping };
                            var amtPersonImage = new PersonImage { ImageId = amtPerson.ImageId, ConflictResolution = ConflictResolutionType.UseFtmDelayedCropping };

                            if (camefromCopyPaste)
                            {
                                ftmPersonImage.ImageCropRect = ftmRect;
                                amtPersonImage.ImageCropRect = amtRect;
                            }

                            personConflict.ImageConflict = new PersonImageConflict(ftmPersonImage, amtPersonImage);
                        }

                        // Only people for whom HasConflicts reports something are returned, so a
                        // person whose checks found nothing is dropped.
                        if (personConflict.HasConflicts)
                        {
                            conflicts.People.Add(personConflict);
                        }
                    }
                }


                //do repositories while we've got the changes handy
                foreach (var amtRepository in amtChanges.Repositories)
                {
                    // Repositories follow the same rule: a remote modify matched by AmtId to a
                    // local modify with different content.
                    if (amtRepository.Operation == OperationType.Modify)
                    {
                        var ftmRepository =
                            ftmChanges.Repositories?.FirstOrDefault(r => (r.AmtId == amtRepository.AmtId));

                        if (ftmRepository != null && ftmRepository.Operation == OperationType.Modify && !ftmRepository.Equals(amtRepository))
                        {
                            conflicts.Repositories.Add(new RepositoryConflict(ftmRepository, amtRepository));
                        }
                    }
                }

                //and do sources while we're at it...
                foreach (Source amtSource in amtChanges.Sources)
                {
                    if (amtSource.Operation == OperationType.Modify)
                    {
                        var ftmSource = ftmChanges.Sources?.FirstOrDefault(s => s.AmtId == amtSource.AmtId);
                        // The repository link is compared through the id mapping instead of the
                        // object, and restEqual compares the remaining fields. A missing local
                        // source makes restEqual false, but the null check below still skips it.
                        var isRepoEqual = IsRepoEqualById(ftmSource?.RepositoryId, amtSource.RepositoryId);
                        var restEqual = isRepoEqual && ftmSource?.EqualsWithoutRepoComparing(amtSource) == true;

                        if (ftmSource != null && ftmSource.Operation == OperationType.Modify && !restEqual)
                        {

                            // A read-only local source gets no conflict; instead the remote change
                            // is suppressed by resetting its operation to None.
                            if (ftmSource.ReadOnly)
                            {
                                amtSource.Operation = OperationType.None;
                            }
                            else
                            {
                                // Both notes are given the local source's Id, so whichever side
                                // wins, the note is applied to the local source record.
                                if (ftmSource.Note != null)
                                {
                                    ftmSource.Note.Id = ftmSource.Id;
                                }

                                if (amtSource.Note != null)
                                {
                                    amtSource.Note.Id = ftmSource.Id;
                                }

                                
                                // isRepoEqual is passed along so the conflict records whether the
                                // repository link itself differs.
                                conflicts.Sources.Add(new SourceConflict(ftmSource, amtSource, isRepoEqual));
                            }
                        }
                    }

                }

                // Resolve Attachment Conflicts
                foreach (Artifact amtArtifact in amtChanges.Artifacts)
                {
                    // Artifacts use the same pairing and modify-on-both-sides rule as
                    // repositories.
                    if (amtArtifact.Operation == OperationType.Modify)
                    {
                        var ftmArtifact = ftmChanges.Artifacts?.FirstOrDefault(a => a.AmtId == amtArtifact.AmtId);
                        if ((ftmArtifact != null && ftmArtifact.Operation == OperationType.Modify) && !ftmArtifact.Equals(amtArtifact))
                        {
                            conflicts.Artifacts.Add(new ArtifactConflict(ftmArtifact, amtArtifact));
                        }
                    }
                }
            }

            return conflicts;
        }

        /// <summary>
        /// Two empty ids count as equal. Otherwise the local id must parse as a long and be mapped
        /// through GetRepositoryAmtId, then compared with the remote id by exact string equality.
        /// An empty or non-numeric local id paired with a non-empty remote id returns false, for
        /// example local "" against remote "R1".
        /// </summary>
        private bool IsRepoEqualById(string ftmRepositoryId, string amtRepositoryId)
        {
            if (string.IsNullOrEmpty(ftmRepositoryId) && string.IsNullOrEmpty(amtRepositoryId))
            {
                return true;
            }

            if (long.TryParse(ftmRepositoryId, out var id))
            {
                return GetRepositoryAmtId(id) == amtRepositoryId;
            }

            return false;
        }

        /// <summary>
        /// Same rule as IsRepoEqualById, but the local id is mapped through GetSourceAmtId; public,
        /// so callers outside conflict detection can compare source links.
        /// </summary>
        public bool IsSourceEqualById(string ftmSourceId, string amtSourceId)
        {
            if (string.IsNullOrEmpty(ftmSourceId) && string.IsNullOrEmpty(amtSourceId))
            {
                return true;
            }

            if (long.TryParse(ftmSourceId, out var id))
            {
                return GetSourceAmtId(id) == amtSourceId;
            }

            return false;
        }

        #endregion Change identification


        #region Sync

        bool _isIncrementalSync;
        bool _incrementalSyncHasBeenAbortedOrCancelled;
        IncrementalUpload _incrementalUpload;
        FTM.Shared.Services.ISyncErrorHandler _syncErrorHandler;
        private const string StringAuthorizationFailed = "Authorization failed";
        #endregion

        #region ChangesTimer

        private const int MAX_ATTEMP_COUNT = 0;
        /// <summary>
        /// Static, so one timer is shared by every SyncManager instance, including any alternate
        /// manager.
        /// </summary>
        private static System.Timers.Timer _changesTimer;
        private bool _firstTime;
        private bool _onlineVersionHasChanges;
        private int _checkCount;

        #endregion
    }
}
