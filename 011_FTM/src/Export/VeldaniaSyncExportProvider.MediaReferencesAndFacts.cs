/*
 * Turns tree data into sync-package records for an export: it works out media-link deletions for a
 * person, the operation for a media link, fact records, GEDCOM-style date strings, source
 * formatter objects and repository records. DeleteMediaReferences compares the media references
 * the sync manager holds for a person with the current set. It adds Delete or None entries into
 * the caller's dictionary and records each touched media AMT id in _mediaReferenced. WriteFact and
 * WriteRepositories choose Add, Modify, Delete or None from creation and update dates, stored AMT
 * ids and the deleted-on-AMT checks, and return null or skip records that need no export. The
 * methods share provider state: _isIncrementalSync, _syncManager, _dataManager, _syncProject and
 * the repository lists, which must already be filled when WriteRepositories runs.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.Concurrent;

using TaldaTor.Shared;
using TaldaTor.Shared.Data;

using TaldaTor.Shared.Interfaces;
using FTM.Data;
using FTM.Data.DB;
using FTM.Shared;
using FTM.Sync.Data;
using FTM.Sync.Shared;
using FTM.Sync.Manager;
using FTM.Export;
using Person = FTM.Sync.Data.Person;
using Fact = FTM.Sync.Data.Fact;

#endregion Using Directives

namespace FTM.Export
{
    public partial class VeldaniaSyncExportProvider : ExportProvider
    {
        /// <summary>
        /// Works out which of the person's previously synced media links have gone and adds them to
        /// _currentArtifactReferences, keyed by media Guid, so the caller exports them with their
        /// Delete or None operations; the dictionary is changed in place.
        /// </summary>
        private void DeleteMediaReferences(IPerson _currentPerson, Dictionary<Guid, ArtifactReference> _currentArtifactReferences, Person _currentSyncPerson)
        {
            //**********************************************************************************************************
            //Handling deletion of media_link for given person. Only for incremental sync
            //**********************************************************************************************************
            if (!_isIncrementalSync)
            {
                return;
            }
            // These are the references stored at the last sync for this person, each keyed by
            // media AMT id and holding its fact, citation and person links.
            List<ArtifactReference> mediaReferences = _syncManager.GetMediaReferences((long)_currentPerson.ID);
            if (mediaReferences != null && mediaReferences.Count > 0)
            {
                //Add relationships to media reference that that already have the media references
                List<KeyValuePair<string, string>> factMediaRefs = new List<KeyValuePair<string, string>>();
                List<KeyValuePair<string, string>> citationMediaRefs = new List<KeyValuePair<string, string>>();
                List<string> personMediaRefs = new List<string>();
                //Build up list of just media GUID and fact id
                foreach (ArtifactReference artifactReference in _currentArtifactReferences.Values)
                {
                    if (artifactReference.FactReferences != null && artifactReference.FactReferences.Count > 0)
                    {
                        foreach (FactReference factReference in artifactReference.FactReferences)
                        {
                            factMediaRefs.Add(new KeyValuePair<string, string>(artifactReference.AmtId, factReference.Id));
                        }
                    }
                    if (artifactReference.CitationReferences != null && artifactReference.CitationReferences.Count > 0)
                    {
                        foreach (CitationReference citationReference in artifactReference.CitationReferences)
                        {
                            citationMediaRefs.Add(new KeyValuePair<string, string>(artifactReference.AmtId, citationReference.Id));
                        }
                    }
                    if (artifactReference.PersonReferences != null && artifactReference.PersonReferences.Count > 0)
                    {
                        foreach (PersonReference personReference in artifactReference.PersonReferences)
                        {
                            // One entry is added per person reference, so a media AMT id may
                            // appear more than once; only Contains is used on this list, so the
                            // repeats have no effect.
                            personMediaRefs.Add(artifactReference.AmtId);
                        }
                    }
                }
                // Each stored reference is checked against the lookups; any link that is missing
                // from the current set is treated as removed since the last sync.
                foreach (ArtifactReference mediaRef in mediaReferences)
                {
                    //Get FTM id of media
                    string ftmId = _syncManager.GetArtifactFtmIdByAmtId(mediaRef.AmtId);
                    int mediaId;
                    // Only media whose stored FTM id parses as an integer can be looked up in the
                    // database; any other stored reference is passed over.
                    if (!String.IsNullOrEmpty(ftmId) && Int32.TryParse(ftmId, out mediaId))
                    {
                        //Check if media is still there or not
                        IDbMediaFile dbMedia = _dataManager.NextDB.DbMediaFileManager.Get(mediaId);
                        // A null result means the media file itself no longer exists, and nothing
                        // is written for it here.
                        if (dbMedia != null)
                        {
                            bool mediaReferenceAdded = false;
                            ArtifactReference currentRef;
                            // If the current export does not already hold this media, a bare entry
                            // is created with Id and ClientId set to the FTM id and put into the
                            // shared dictionary, so the removed links have an entry to hang on.
                            if (!_currentArtifactReferences.TryGetValue(dbMedia.Guid, out currentRef))
                            {
                                currentRef = new ArtifactReference();

                                currentRef.Id = ftmId;
                                currentRef.AmtId = mediaRef.AmtId;
                                currentRef.ClientId = ftmId;

                                _currentArtifactReferences.Add(dbMedia.Guid, currentRef);
                                mediaReferenceAdded = true;
                            }
                            if (mediaRef.FactReferences != null && mediaRef.FactReferences.Count > 0)
                            {
                                foreach (FactReference factRef in mediaRef.FactReferences)
                                {
                                    // The stored link's ClientId is matched against the Id taken
                                    // from the current fact references; no match means the fact
                                    // link was removed.
                                    if (!factMediaRefs.Contains(new KeyValuePair<string, string>(mediaRef.AmtId, factRef.ClientId)))
                                    {
                                        factRef.Id = factRef.ClientId;
                                        factRef.AmtId = _syncManager.GetFactAmtId(factRef.ClientId);
                                        factRef.Operation = OperationType.Delete;
                                        // The Delete entry is attached only when the fact has an
                                        // AMT id and neither the link nor the fact was already
                                        // deleted on AMT. The media is still marked as touched
                                        // even when the entry is not attached.
                                        if (!String.IsNullOrEmpty(factRef.AmtId) &&
                                            !WasDeletedOnAmt(GetDeletedMediaReferenceHash(mediaRef.AmtId, factRef.AmtId))
                                            && !WasDeletedOnAmt(GetDeletedFactHash(factRef.AmtId)))
                                        {
                                            currentRef.AddFactReference(factRef);
                                        }
                                        mediaReferenceAdded = true;
                                    }
                                }
                            }
                            if (mediaRef.CitationReferences != null && mediaRef.CitationReferences.Count > 0)
                            {
                                foreach (CitationReference citRef in mediaRef.CitationReferences)
                                {
                                    // Citation links follow the same rule as fact links: a stored
                                    // citation id with no current match becomes a Delete entry,
                                    // attached only when it has an AMT id and was not deleted on
                                    // AMT.
                                    if (!citationMediaRefs.Contains(new KeyValuePair<string, string>(mediaRef.AmtId, citRef.ClientId)))
                                    {
                                        citRef.Id = citRef.ClientId;
                                        citRef.AmtId = _syncManager.GetCitationAmtId(citRef.ClientId);
                                        citRef.Operation = OperationType.Delete;
                                        if (!String.IsNullOrEmpty(citRef.AmtId) &&
                                            !WasDeletedOnAmt(GetDeletedMediaReferenceHash(mediaRef.AmtId, citRef.AmtId))
                                            && !WasDeletedOnAmt(citRef.AmtId))
                                        {
                                            currentRef.AddCitationReference(citRef);
                                        }
                                        mediaReferenceAdded = true;
                                    }
                                }
                            }
                            if (mediaRef.PersonReferences != null && mediaRef.PersonReferences.Count > 0)
                            {
                                foreach (PersonReference personRef in mediaRef.PersonReferences)
                                {
                                    // The person link counts as removed when the media AMT id is
                                    // absent from the current person links. Facts and citations
                                    // are handled first, so currentRef already holds their Delete
                                    // entries when the checks below run.
                                    if (!personMediaRefs.Contains(mediaRef.AmtId))
                                    {
                                        // The person link is deleted only when no fact or citation
                                        // link on this media survives. For example, with one fact
                                        // reference marked Delete and one citation marked None,
                                        // the citation keeps the operation at None.
                                        OperationType refOperation = OperationType.Delete;
                                        //if media is pointing to some fact, operation is Update
                                        if (currentRef.FactReferences.Count > 0)
                                        {
                                            var factRef = currentRef.FactReferences.FirstOrDefault(fr => fr.Operation != OperationType.Delete);
                                            if (factRef != null)
                                            {
                                                refOperation = OperationType.None;
                                            }
                                        }
                                        if (refOperation == OperationType.Delete && currentRef.CitationReferences.Count > 0)
                                        {
                                            var citRef = currentRef.CitationReferences.FirstOrDefault(cr => cr.Operation != OperationType.Delete);
                                            if (citRef != null)
                                            {
                                                refOperation = OperationType.None;
                                            }
                                        }
                                        // The person link is pointed at the person's AMT id,
                                        // because the link read from storage is reused here.
                                        personRef.AmtId = _currentSyncPerson.AmtId;
                                        personRef.Operation = refOperation;
                                        currentRef.PersonReferences.Add(personRef);

                                        // When the deleted link is the person's current picture,
                                        // ImageId is cleared so later code sees the person without
                                        // an image.
                                        if (refOperation == OperationType.Delete)
                                        {
                                            //check if image id was set to point to this media_link, set it to null so we can handle later in code
                                            if (!String.IsNullOrEmpty(currentRef.Id) && !String.IsNullOrEmpty(_currentSyncPerson.ImageId)
                                                && currentRef.Id.Equals(_currentSyncPerson.ImageId))
                                            {
                                                _currentSyncPerson.ImageId = null;
                                            }
                                        }
                                        mediaReferenceAdded = true;
                                    }
                                }
                            }
                            // The media AMT id is recorded once in _mediaReferenced whenever any
                            // link on it was added or marked for deletion.
                            if (mediaReferenceAdded && !_mediaReferenced.Contains(mediaRef.AmtId))
                            {
                                _mediaReferenced.Add(mediaRef.AmtId);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Get operation for media reference
        /// </summary>
        /// <param name="amtId"></param>
        /// <param name="dbMediaLink"></param>
        /// <param name="syncObject"></param>
        /// <param name="ftmClientId"></param>
        /// <param name="ownerType"></param>
        /// <returns></returns>
        OperationType GetMediaLinkOperation(string amtId, IDbMediaLink dbMediaLink, Artifact syncObject, string ftmClientId, SyncManager.OwnerType ownerType)
        {
            // A full sync, or a link with no AMT id yet, always sends the link as new.
            if (!_isIncrementalSync || String.IsNullOrEmpty(amtId))
            {
                return OperationType.Add;
            }
            // A parent object that is itself being added takes its links with it as Add.
            if (syncObject != null && syncObject.Operation == OperationType.Add)
            {
                return OperationType.Add;
            }
            OperationType operation = OperationType.None;
            // A link created since the last sync is Add; otherwise the result stays None, apart
            // from the fact and citation check below.
            if (HasObjectChanged(dbMediaLink.CreateDate))
            {
                operation = OperationType.Add;
            }
            else
            {
                // For fact and citation owners an old link still counts as Add when the sync
                // manager holds no mapping for this artifact, client id, linked object and owner
                // type. Other owner types stay None.
                if (ownerType == SyncManager.OwnerType.Citation || ownerType == SyncManager.OwnerType.Fact)
                {
                    bool refExists = _syncManager.ExistsMediaReferenceMapping(syncObject.AmtId, ftmClientId, (long)dbMediaLink.LinkedDataObject.ID, (int)ownerType);
                    if (!refExists)
                    {
                        operation = OperationType.Add;
                    }
                }
            }
            return operation;
        }

        /// <summary>
        /// Write Fact node and properties
        /// </summary>
        /// <param name="dbFact"></param>
        /// <param name="compositeId"></param>
        private Fact WriteFact(IDbFact dbFact, string compositeId, int spouseId, bool relationshipHasChanged, Person newSyncPersonFromAmt
            , IPerson _currentPerson, Person _currentSyncPerson)
        {
            // Returns the sync record for one fact, or null when the fact must not be exported:
            // one of the three excluded fact types, or a fact already deleted on AMT.
            IFact factData = _dataManager.Facts.Get((FactID)dbFact.ID);
            if (((int)factData.Type.ID) == 85	// church
                || ((int)factData.Type.ID) == 53	// occupation
                || ((int)factData.Type.ID) == 64)	// title
            {
                return null;
            }

            // Every fact starts as Add with its composite id as both Id and ClientId; a full sync,
            // or a fact with no AMT id yet, keeps Add.
            Fact syncFact = new Fact();
            syncFact.Operation = OperationType.Add;
            syncFact.Id = compositeId;
            syncFact.ClientId = syncFact.Id;
            syncFact.Preferred = dbFact.IsPreferred;

            bool isNewObject = IsObjectNewSinceLastSync(dbFact.CreateDate);
            // isNewObject and isUpdated never both hold: a fact created since the last sync is
            // never counted as updated.
            bool isUpdated = !isNewObject && HasObjectChanged(dbFact.UpdateDate);

            if (_isIncrementalSync)
            {
                // A stored AMT id means the fact was exported before, so the operation has to be
                // worked out from its dates.
                syncFact.AmtId = _syncManager.GetFactAmtId(compositeId);
                if (!String.IsNullOrEmpty(syncFact.AmtId))
                {
                    //Verify if fact is already exported either from new person or is it a repeat edit
                    if (isNewObject)
                    {
                        // A fact that is new since the last sync but already has an AMT id was
                        // sent in an earlier package for the newly created person
                        // (newSyncPersonFromAmt).
                        if (newSyncPersonFromAmt != null)
                        {
                            var alreadyExportedFact = newSyncPersonFromAmt.Facts.Where(pf => pf.AmtId == syncFact.AmtId).FirstOrDefault();
                            //if fact already in AMT package and has changed since export, mark it as Update
                            if (alreadyExportedFact != null && dbFact.CreateDate.AddSeconds(1).Ticks < dbFact.UpdateDate.Ticks)
                            {
                                syncFact.Operation = OperationType.Modify;
                            }
                            // The copy already in the AMT package is switched from Add to Modify
                            // as well, so the fact is not added twice.
                            if (alreadyExportedFact != null && alreadyExportedFact.Operation == OperationType.Add)
                            {
                                alreadyExportedFact.Operation = OperationType.Modify;
                            }
                        }
                    }
                    else
                    {
                        if (WasDeletedOnAmt(GetDeletedFactHash(syncFact.AmtId)))
                        {
                            //if it was deleted on AMT, we ignore it
                            return null;
                        }
                        // A changed relationship forces Modify. When the fact's own data did not
                        // change, the record is kept out of the change log.
                        if (relationshipHasChanged)
                        {
                            syncFact.Operation = OperationType.Modify;
                            //we need to update this because FTM is setting update date of every every fact even though nothing else was changed
                            if (!isUpdated)
                            {
                                syncFact.IgnoreInChangeLog = true;
                            }
                        }
                        else
                        {
                            if (isUpdated)
                            {
                                syncFact.Operation = OperationType.Modify;
                            }
                            else
                            {
                                // An unchanged, already synced fact is returned as None straight
                                // away, without value, date or place fields.
                                syncFact.Operation = OperationType.None;
                                return syncFact;
                            }
                        }
                    }
                }
                //This is to fix the issue where person was new, but all the operations on fact were during user
                //modifying relationship facts. Example: Create person. By default it will create Father Unknown and
                //Mother Unknown relationships. If user clicks save immediately, FTM will make the records HasChanged =0
                //and SyncIncremental will handle that by discarding those person records. But if user creates person
                //and then modifies the relationship facts, it was getting 200 error because of the Add operation
                if (_currentSyncPerson.IgnoreInChangeLog && (isNewObject || isUpdated))
                {
                    _currentSyncPerson.IgnoreInChangeLog = false;
                }
            }
            // The remaining fields are filled for every fact returned below, whatever its
            // operation.
            syncFact.Value = GetStringFromPool(factData.Text);
            syncFact.Token = SyncTransforms.Default.GetFactTokenName(factData.Type.ID);
            // A spouse is written only for positive ids; zero or less means the fact has no
            // spouse.
            if (spouseId > 0)
            {
                syncFact.Spouse = GetStringFromPool(spouseId.ToString());
            }
            if (syncFact.Token == FactTokenName.Name)
            {
                // Name facts are split into given, family and suffix parts when the text parses;
                // if ParseName returns null, Value keeps the raw fact text.
                IPersonName name = _nameAuth.ParseName(dbFact.Text);
                if (name != null)
                {
                    syncFact.Value = GetStringFromPool(name.ToString());
                    syncFact.Given = GetStringFromPool(name.GivenName);
                    syncFact.Family = GetStringFromPool(name.FamilyName);
                    syncFact.Suffix = GetStringFromPool(name.NameSuffix);
                    syncFact.Value = null;
                }
            }
            else if (syncFact.Token == FactTokenName.Sex)
            {
                // The sex fact's value is the first character of the person's Sex value as a
                // string.
                syncFact.Value = GetStringFromPool(_currentPerson.Sex.ToString().Substring(0, 1));
            }
            else
            {
                if (factData.Date != null)
                {
                    // Missing year, month or day parts become 0, while Value keeps the full text,
                    // including any range.
                    syncFact.Date = new FTM.Sync.Data.Date()
                    {
                        //Use string format for date (include ranges)
                        //Dates like "... 2006, DEC 22, 2009 ..." are not written by .Net/Mono XMLWriter correctly
                        Value = factData.Date.ToString(),
                        Year = factData.Date.Year ?? 0,
                        Month = factData.Date.Month ?? 0,
                        Day = factData.Date.Day ?? 0
                    };
                }
                // A place is written only when it has a parsed Name; Geo3, Geo2 and Geo1 fill
                // City, County and State.
                if (factData.Place != null)
                {
                    if (factData.Place.Name != null)
                    {
                        syncFact.Place = new FTM.Sync.Data.Place()
                        {
                            Value = GetStringFromPool(factData.Place.ToString()),
                            City = GetStringFromPool(factData.Place.Name.Geo3),
                            County = GetStringFromPool(factData.Place.Name.Geo2),
                            State = GetStringFromPool(factData.Place.Name.Geo1),
                            Country = GetStringFromPool(factData.Place.Name.Country)
                        };
                    }
                }
                // Only the generic event token carries the fact type label, so a custom event
                // keeps its own name.
                if (syncFact.Token == FactTokenName.EventOrFact)
                {
                    syncFact.Type = factData.Type.Label;
                }
            }

            return syncFact;
        }

        /// <summary>
        /// Get date string
        /// </summary>
        /// <param name="date"></param>
        /// <returns></returns>
        private string GetDateString(IDate date)
        {
            // Returns the date as upper-case text with every period removed, for example "Dec."
            // becomes "DEC".
            string dateStr = String.Empty;

            //Range is not parsed correctly if separately formatted - end up with : BET DEC 3, 1994 AND 1996
            //Special case for dates that are missing a year or a month or both
            if (date is DateRange)
            {
                // For a range, parts of the begin date that repeat the end date are dropped before
                // the range is formatted.
                DateRange dateRange = (DateRange)date;
                int? begYear = dateRange.Begin.Year;
                int? begMonth = dateRange.Begin.Month;
                int? begDay = dateRange.Begin.Day;

                DateModifier modifier = dateRange.Begin.Modifier;
                // The trimming is skipped when the begin date carries the Before modifier.
                if ((modifier & DateModifier.Before) == DateModifier.None)
                {
                    //If year value and month == endYear, remove them from beginning of range
                    if (begYear == dateRange.End.Year)
                    {
                        // For example, 3 Dec 1994 to 10 Dec 1994: the years match, so the begin
                        // year is cleared and YearMissing is removed from the modifier. The months
                        // also match, so the begin month is cleared as well, and the begin date is
                        // encoded with day 3 only.
                        begYear = null;
                        modifier = modifier & ~DateModifier.YearMissing;

                        if (begMonth == dateRange.End.Month)
                        {
                            begMonth = null;
                            modifier = modifier & ~DateModifier.MonthMissing;
                        }
                    }
                }
                // The trimmed parts are encoded into a new date, so the begin date prints without
                // the repeated year and month.
                TaldaTor.Shared.Date begin = TaldaTor.Shared.Date.CreateInstance(SDNDate.Encode(begYear, begMonth, begDay, modifier));

                // A null format provider makes String.Format use the current culture.
                dateStr = String.Format(null, "BET {0} AND {1}", begin, dateRange.End);
            }

            else
            {
                // Single dates use the provider's _dateFormat.
                dateStr = date.ToString(_dateFormat);
            }

            return dateStr.ToUpper().Replace(".", "");
        }

        /// <summary>
        /// Get Source object from render given DB object
        /// </summary>
        /// <param name="master"></param>
        /// <returns></returns>
        private TaldaTor.Shared.Data.Source CreateMasterSourceFormatter(IDbMasterSource master)
        {
            //Create a source instance to access the template for the source

            MasterSourceData masterSourceData = new MasterSourceData();
            // The database master-source fields are copied one by one into a MasterSourceData,
            // with ids cast to their typed forms.
            masterSourceData.ID = (SourceID)master.ID;
            masterSourceData.RepositoryID = (RepositoryID)master.RepositoryID;
            masterSourceData.Title = master.Title;
            masterSourceData.Author = master.Author;
            masterSourceData.PublisherName = master.PublisherName;
            masterSourceData.PublisherLocation = master.PublisherLocation;
            masterSourceData.PublishDate = master.PublishDate;
            masterSourceData.CallNumber = master.CallNumber;
            masterSourceData.Comment = master.Comments;
            masterSourceData.PID = (SourceID)master.PID;

            // The stored template data and the source type, used as the template id, drive how the
            // returned Source renders citations.
            TemplatizedSourceData sourceTemplData = new TemplatizedSourceData(null, null, masterSourceData);
            sourceTemplData.Data = master.TemplateData;
            sourceTemplData.TemplateId = master.SourceType;
            return new TaldaTor.Shared.Data.Source(sourceTemplData);
        }

        /// <summary>
        /// Adds repository records to _syncProject. In an incremental sync these are only the
        /// changed repositories and those referenced by sources; a full sync writes every
        /// repository in _listRepositories as Add.
        /// </summary>
        void WriteRepositories()
        {
            //if its incremental, get list of repos referenced by sources
            if (_isIncrementalSync && _reposReferenced != null && _reposReferenced.Count > 0)
            {
                // Repositories that sources point to but that are missing from the changed list
                // are added, when they still exist in the database, to both _listRepositories and
                // _changedRepoIds (with the value 0), so the loop below treats them like changed
                // ones.
                foreach (long repoId in _reposReferenced)
                {
                    if (!_changedRepoIds.ContainsKey(repoId))
                    {
                        if (_dataManager.NextDB.DbRepositoryManager.ContainsObject((int)repoId))
                        {
                            _listRepositories.Add((int)repoId);
                            //handle case where repo was created by some source, so its creation wont be in repo list which is only used when 
                            //repositories section is performed.
                            _changedRepoIds.Add(repoId, 0);
                        }
                    }
                }
            }
            if (_listRepositories != null && _listRepositories.Count > 0)
            {
                foreach (int repoId in _listRepositories)
                {
                    // Each repository starts as Add under its composite id, which also serves as
                    // its ClientId.
                    FTM.Sync.Data.Repository syncRepository = new FTM.Sync.Data.Repository();
                    syncRepository.Id = SyncTransforms.Default.GetRepositoryCompositeId(repoId);
                    syncRepository.ClientId = syncRepository.Id;
                    syncRepository.Operation = OperationType.Add;
                    bool repoReferenced = false;

                    if (_isIncrementalSync)
                    {
                        //Write repo only if its open deleted or changed
                        DataOperation repOp;
                        // In an incremental sync, a repository absent from _changedRepoIds is
                        // skipped.
                        if (_changedRepoIds.TryGetValue(repoId, out repOp))
                        {
                            string repoAmtId = _syncManager.GetRepositoryAmtId(repoId);
                            if (!String.IsNullOrEmpty(repoAmtId))
                            {
                                // A repository already deleted on AMT is skipped with no record.
                                // This and the other continue paths also skip the progress
                                // notification at the end of the loop.
                                if (WasDeletedOnAmt(GetDeletedRepositoryHash(repoAmtId)))
                                {
                                    continue;
                                }
                                syncRepository.AmtId = repoAmtId;
                                // A deletion of a synced repository is written at once as Delete
                                // with its AMT id and no further data.
                                if (repOp == DataOperation.Deleted)
                                {
                                    syncRepository.Operation = OperationType.Delete;
                                    _syncProject.Repositories.Add(syncRepository);
                                    continue;
                                }
                                else
                                {
                                    IDbRepository dbRepository = (IDbRepository)_dataManager.NextDB.DbRepositoryManager.Get(repoId);
                                    // Because the repository already has an AMT id, a repository
                                    // created since the last sync is sent as Modify, not Add;
                                    // otherwise it is Modify if updated, or None.
                                    syncRepository.Operation = IsObjectNewSinceLastSync(dbRepository.CreateDate) ? OperationType.Add :
                                                                        (HasObjectChanged(dbRepository.UpdateDate) ? OperationType.Modify : OperationType.None);
                                    if (syncRepository.Operation == OperationType.Add)
                                    {
                                        syncRepository.Operation = OperationType.Modify;
                                    }
                                    // repoReferenced forces an unchanged repository to be written,
                                    // with its data, when a source points to it.
                                    repoReferenced = _reposReferenced.Contains(dbRepository.ID);
                                }
                            }
                            else
                            {
                                // A repository with no AMT id still goes out as Add unless it was
                                // deleted.
                                if (repOp == DataOperation.Deleted)
                                {
                                    //if its deleted and not synced we dont need to report anything (repo was created and deleted between syncs)
                                    continue;
                                }
                            }
                        }
                        else
                        {
                            continue;
                        }
                    }
                    if (syncRepository.Operation != OperationType.None || repoReferenced)
                    {
                        // To be backwards compatible with Aptiva 2.0, always write repository data. The properties of Repository are private, and
                        // the schema doesn't have an option for this item to be null (eg. -- Repository?). Further, null nodes don't result in 
                        // any exceptions or fatal errors when the data is imported on a 2.0 client. All the properties of the repo will be empty
                        // strings instead.
                        IDbRepository dbRepository = (IDbRepository)_dataManager.NextDB.DbRepositoryManager.Get(repoId);
                        // A missing database row leaves name, address, email and phone unset on
                        // the record.
                        if (dbRepository != null)
                        {
                            syncRepository.Name = dbRepository.Name;
                            syncRepository.Address = dbRepository.Address;
                            syncRepository.Email = dbRepository.Email;
                            syncRepository.Phone = dbRepository.Phone;
                        }
                    }
                    // The | operator binds tighter than ||, so the record is added when the sync
                    // is full, or when its operation is not None or the repository is referenced.
                    if (!_isIncrementalSync || syncRepository.Operation != OperationType.None | repoReferenced)
                    {
                        _syncProject.Repositories.Add(syncRepository);
                    }
                    // Progress is reported once for each repository that reaches the end of the
                    // loop body, whether or not a record was added.
                    NotifyIncrementRecordsProcessed();
                }
            }
        }
    }
}
