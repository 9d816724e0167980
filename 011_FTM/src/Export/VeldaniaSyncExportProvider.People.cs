/*
 * Builds the people list of a sync project for export. WritePeople writes the home person first
 * and then walks the person ids, either the supplied list or every id in the source database. Each
 * id becomes a sync Person through WritePerson, or through WriteDeletedPerson when the database no
 * longer holds it. WritePerson adds relationships, facts (with LoopThroughFacts and
 * LookForDeletedFacts), the FamilySearch entry, notes, media and citation references. In
 * incremental sync, shared state decides who is sent and with which operation: _changedPeopleIds,
 * _processedPeople, _peopleReferenced and _projectFromAmt. The sync manager's fact and
 * relationship performance helpers are switched on before the walk and switched off again in a
 * finally block.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using FTM.Data.DB;
using FTM.Shared;
using System.Collections.Concurrent;
using FTM.Sync.Shared;


namespace FTM.Export
{
    public partial class VeldaniaSyncExportProvider : ExportProvider
    {

        /// <summary>
        /// Fills _syncProject.People for one export run. The list is assigned only when it holds at
        /// least one person, so a run that produces nothing leaves People as it was. On any
        /// exception the error is logged and rethrown.
        /// </summary>
        private void WritePeople()
        {

            _nameAuth = new TaldaTor.Shared.NameAuthority();
            _nameAuth.ParseFailure += _nameAuth_ParseFailure;


            List<FTM.Sync.Data.Person> listSyncP = new List<FTM.Sync.Data.Person>();
            // A fresh bag for this run. The incremental pass below treats any referenced id that
            // is missing from it as not yet written.
            _processedPeople = new ConcurrentBag<int>();

            // Only gates the person walk. A supplied but empty _listPersons skips the walk even
            // when the database has people.
            int totalPerson = _listPersons != null ? _listPersons.Count : _dbFrom.DbPersonManager.PersonCount;
            try
            {
                // Paired with the Disable calls in the finally block, so the helpers are switched
                // off even when the walk throws.
                if (_isIncrementalSync)
                {
                    _syncManager.ImprovePerformanceOfGetFacts();
                    _syncManager.ImprovePerformanceOfGetRelationships();
                }
                if (totalPerson > 0)
                {
                    FTM.Sync.Data.Person homePerson = null;
                    bool bProcessedHomePerson = false;
                    TaldaTor.Shared.Interfaces.PersonID homePersonId = _dataManager.HomePerson;
                    
                    // The home person is written ahead of everyone else, with isHomePerson true.
                    // This happens only for a whole-file export or when the home id is among the
                    // changed people.
                    if (homePersonId > 0)
                    {
                        if (this._doEntireFile || (_changedPeopleIds != null && _changedPeopleIds.ContainsKey(homePersonId)))
                        {
                            // A null result means the home person no longer exists in the
                            // database, so a delete record is attempted instead.
                            var homeP = _dbFrom.DbPersonManager.Get(_dataManager.HomePerson); 
                            if (homeP != null)
                            {
                                // WritePerson builds its own working objects in these parameter
                                // slots. Because they are passed by value, these locals stay null
                                // after the call.
                                TaldaTor.Shared.Interfaces.IPerson currentPerson = null;
                                FTM.Sync.Data.Person syncPerson = null;
                                FTM.Sync.Data.Person _currentSyncPersonFromAmt = null;
                                Dictionary<Guid, FTM.Sync.Data.ArtifactReference> currentArtifactReferences = null;
                                homePerson = this.WritePerson(_dbFrom, homeP, true,currentPerson,syncPerson,_currentSyncPersonFromAmt,currentArtifactReferences);
                                if (homePerson != null)
                                {
                                    // Marks the home person as already written, so the main loop
                                    // skips it once when it reaches the same id.
                                    bProcessedHomePerson = true;
                                }
                            }
                            else
                            {                                
                                homePerson = this.WriteDeletedPerson(_dataManager.HomePerson);
                            }
                            if (homePerson != null)
                                listSyncP.Add(homePerson);
                        }
                    }
                    // The root person is set and referenced whenever a home id exists, even when
                    // it was not written above. In incremental sync the referenced pass then makes
                    // sure it appears in the list.
                    if (homePersonId > 0)
                    {
                        _syncProject.RootPerson = homePersonId.ToString();
                        _peopleReferenced.Add(homePersonId);
                    }

                    var iEnumerablePersonIds = _listPersons == null ? _dbFrom.DbPersonManager.GetAllIDs() : _listPersons;
                    // Progress totals use the id count, which includes ids that turn out to be
                    // deleted.
                    this.NotifyPreProcessCompleted(iEnumerablePersonIds.Count);

                    // CheckCurrentReachThreshold decides, from this threshold and the running
                    // count, when to raise progress events. This keeps the UI from being notified
                    // on every person.
                    int notificationThreshold = NotificationThresholdSmall;
                    int personCount = 0;
                    foreach (var id in iEnumerablePersonIds)
                    {
                        // Cancelling stops the walk, but the people gathered so far are still
                        // assigned to the project and the incremental pass still runs.
                        if (_isCancelling)
                            break;

                       

                        var person = _dbFrom.DbPersonManager.Get(id);
                        // The id is known but the row is gone. In incremental sync
                        // WriteDeletedPerson turns this into a Delete, and otherwise it yields
                        // null. The continue skips the progress count, so deleted ids never
                        // advance personCount.
                        if (person == null)
                        {
                            homePerson = this.WriteDeletedPerson(id);
                            if (homePerson != null)
                                listSyncP.Add(homePerson);
                            continue;
                        }                       

                        // This skips the home person only on its first match and clears the flag.
                        // For example, if home id 5 was written above, reaching id 5 here skips
                        // it, and a second 5 later in the list would be written again.
                        if (bProcessedHomePerson && person.ID == homePersonId)
                        {
                            bProcessedHomePerson = false;
                        }
                        else
                        {
                            TaldaTor.Shared.Interfaces.IPerson currentPerson = null;
                            FTM.Sync.Data.Person syncPerson = null;
                            FTM.Sync.Data.Person _currentSyncPersonFromAmt = null;
                            Dictionary<Guid, FTM.Sync.Data.ArtifactReference> currentArtifactReferences = null;
                            // The result is added only when non-null. WritePerson returns null for
                            // people it decides not to send.
                            homePerson = this.WritePerson(_dbFrom, person, false, currentPerson,syncPerson,_currentSyncPersonFromAmt,currentArtifactReferences);
                            if (homePerson != null)
                                listSyncP.Add(homePerson);
                        }

                        if (this.CheckCurrentReachThreshold(notificationThreshold, ++personCount, iEnumerablePersonIds.Count))
                        {
                            this.NotifyRecordsProcessed(personCount);
                            this.NotifyProcessingTextChanged(String.Format(GlobalStrings.ProcessPeopleFormatting, personCount, iEnumerablePersonIds.Count));
                        }
                    }
                }

                // People referenced during the walk (for example by relationships, or the home
                // person) but never written are handled in two passes over a snapshot of the
                // referenced ids.
                if (_isIncrementalSync)
                {
                    List<int> listPIds = _peopleReferenced.ToList();
                    for (int i = 0; i < listPIds.Count; i++)
                    {
                        int _tmpPId = listPIds[i];
                        // Not written yet and with no Amt id, so this person has never been
                        // synced. Forcing the change entry to Added makes WritePerson pass its
                        // change-set check and emit the person as an Add, read from NextDB.
                        if (!_processedPeople.Contains(_tmpPId))
                        {
                            string personAmt =  _syncManager.GetPersonAmtId(_tmpPId);
                            if (string.IsNullOrEmpty(personAmt))
                            {
                                var refPerson = _dataManager.NextDB.DbPersonManager.Get(_tmpPId);
                                if (refPerson != null)
                                {
                                    if (!this._changedPeopleIds.ContainsKey(_tmpPId))
                                    {
                                        _changedPeopleIds.Add(_tmpPId, FTM.Data.DB.DataOperation.Added);
                                    }
                                    else
                                    {
                                        _changedPeopleIds[_tmpPId] = FTM.Data.DB.DataOperation.Added;
                                    }
                                    TaldaTor.Shared.Interfaces.IPerson currentPersonRef = null;
                                    FTM.Sync.Data.Person syncPerson = null;
                                    FTM.Sync.Data.Person _currentSyncPersonFromAmtRef = null;
                                    Dictionary<Guid, FTM.Sync.Data.ArtifactReference> currentArtifactReferencesRef = null;
                                    var refSyncPerson = this.WritePerson(_dataManager.NextDB, refPerson, false, currentPersonRef, syncPerson, _currentSyncPersonFromAmtRef, currentArtifactReferencesRef);
                                    if (refSyncPerson != null)
                                        listSyncP.Add(refSyncPerson);
                                }
                            }
                        }
                    }

                    // Anyone still not processed gets a stub carrying only the id, client id and
                    // Amt id, with operation None. This covers people who already have an Amt id,
                    // or whom WritePerson returned null for before recording them.
                    for (int i = 0; i < listPIds.Count; i++)
                    {
                        int _tmpPId = listPIds[i];
                        if (!_processedPeople.Contains(_tmpPId))
                        {
                            var pd = new FTM.Sync.Data.Person();
                            pd.Id = GetStringFromPool(_tmpPId.ToString());
                            pd.ClientId = pd.Id;
                            pd.AmtId = _syncManager.GetPersonAmtId(_tmpPId);
                            pd.Operation = FTM.Sync.Data.OperationType.None;
                            listSyncP.Add(pd);
                        }
                    }
                    listPIds.Clear();
                    listPIds = null;
                }

                
                // An empty result leaves the previous People value in place rather than setting an
                // empty list.
                if (listSyncP.Count > 0)
                {
                    this._syncProject.People = listSyncP;
                }
               
            }
            catch (Exception e)
            {
                FTM.Sync.Shared.SyncLog.AddLogEntry(e, "VeldaniaSyncExportProvider crash", null);
                 // throw; rethrows the same exception with its stack trace intact after logging.
                 throw;
            }
            finally
            {
                // If switching the helpers off fails, the error is logged and the helpers are
                // dropped instead, so they do not stay active after the run.
                if (_isIncrementalSync)
                {
                    try
                    {
                        _syncManager.DisablePerformanceOfGetFacts();
                        _syncManager.DisablePerformanceOfGetRelationships();
                    }
                    catch (Exception e)
                    {
                        FTM.Sync.Shared.SyncLog.AddLogEntry(e, "Can't Drop Sync Index, skip deleting it", null);
                        _syncManager.DropPerformanceOfGetFacts();
                        _syncManager.DropPerformanceOfGetRelationships();
                    }
                }
            }
        }

        private void _nameAuth_ParseFailure(object sender, TaldaTor.Shared.NameParseEventArgs e)
        {
            
        }

        /// <summary>
        /// Yields a Delete record only in incremental sync and only when the change set marks the
        /// id as Deleted; every other case returns null and records nothing. Once the Delete is
        /// built, the id is recorded as processed and counted even when the record is then
        /// withheld. It is withheld when there is no Amt id, or when the Amt side already deleted
        /// that person. For example, Deleted with Amt id "A1" not in the deleted-on-Amt set returns
        /// the record, while an empty Amt id returns null.
        /// </summary>
        private FTM.Sync.Data.Person WriteDeletedPerson(int id)
        {
            long pkId = id;
            FTM.Data.DB.DataOperation op;
            if (_isIncrementalSync && _changedPeopleIds.TryGetValue(pkId, out op))
            {
                if (op == FTM.Data.DB.DataOperation.Deleted)
                {
                    FTM.Sync.Data.Person currentSyncPerson = new FTM.Sync.Data.Person();
                    currentSyncPerson.Id = pkId.ToString();
                    currentSyncPerson.ClientId = currentSyncPerson.Id;
                    currentSyncPerson.AmtId = _syncManager.GetPersonAmtId(pkId);
                    currentSyncPerson.Operation = FTM.Sync.Data.OperationType.Delete;

                    RecordPersonProcessed(id);

                    NotifyIncrementedIndividuals();
                    NotifyIncrementRecordsProcessed();

                    if (!string.IsNullOrEmpty(currentSyncPerson.AmtId) && !WasDeletedOnAmt(GetDeletedPersonHash(currentSyncPerson.AmtId)))
                    {
                        return currentSyncPerson;
                    }
                    return null;

                }
            }

            return null;
            
        }

        /// <summary>
        /// Builds the sync Person for one database person, or returns null. In incremental sync it
        /// returns null when the person is not in the change set, was deleted on the Amt side, or
        /// is Unmodified or Deleted. It also returns null when cancelling. Only a person that
        /// reaches the end is recorded as processed, which the caller's referenced pass relies on.
        /// </summary>
        private FTM.Sync.Data.Person WritePerson(FTM.Data.NextDB.IFtmDatabaseNext db, FTM.Data.DB.IDbPerson person, bool isHomePerson, TaldaTor.Shared.Interfaces.IPerson _currentPerson, FTM.Sync.Data.Person _currentSyncPerson, FTM.Sync.Data.Person _currentSyncPersonFromAmt, Dictionary<Guid, FTM.Sync.Data.ArtifactReference> _currentArtifactReferences)
        {
            FTM.Sync.Data.Person newSyncPersonFromAmt = null;

            // The passed-in values are replaced at once, so the caller's arguments have no effect
            // on the result.
            _currentArtifactReferences = new Dictionary<Guid, FTM.Sync.Data.ArtifactReference>();
            _currentPerson = _dataManager.People.Get(person.ID);
            _currentSyncPerson = new FTM.Sync.Data.Person();
            _currentSyncPersonFromAmt = null;


            // Add is the default operation. The incremental block below may change it to Modify.
            _currentSyncPerson.Operation = FTM.Sync.Data.OperationType.Add;
            _currentSyncPerson.Id = person.ID.ToString();
            _currentSyncPerson.ClientId = _currentSyncPerson.Id;
            


            _currentSyncPerson.Sex = FTM.Sync.Shared.SyncTransforms.Default.GetSyncSex(_currentPerson.Sex);

            List<FTM.Data.DB.IDbRelationship> relationships = new List<FTM.Data.DB.IDbRelationship>();
            FTM.Data.DB.IDbMediaFile mediaFile = null;
            // A portrait is attached only when the preferred media is syncable, exists, is not
            // private and is linked to this person. If the mapped image id is empty or the
            // empty-Guid string, the numeric media id is used instead. For example, media 57
            // mapped to "" gives ImageId "57".
            if (person.PreferredMediaFileId > 0 && _syncableMedia.ContainsKey(person.PreferredMediaFileId))
            {
                mediaFile = _dataManager.NextDB.DbMediaFileManager.Get(person.PreferredMediaFileId);

                if (mediaFile != null && !mediaFile.IsPrivate)
                {
                    FTM.Data.DB.IDbMediaLink mediaLink = person.GetMediaLink(mediaFile.ID);
                    if (mediaLink != null)
                    {
                        string imageId = _syncableMedia[person.PreferredMediaFileId];
                        if (string.IsNullOrEmpty(imageId) || imageId == Guid.Empty.ToString())
                        {
                            imageId = person.PreferredMediaFileId.ToString();
                        }
                        _currentSyncPerson.ImageId = imageId;
                        _currentSyncPerson.ImagePath = mediaFile.FileName;
                        _currentSyncPerson.ImageIdDateStamp = mediaLink.UpdateDate;
                    }
                }            
            }

            if (_isIncrementalSync)
            {
                // The Amt id comes from the sync mapping. When it exists, the matching person in
                // the downloaded Amt project is looked up for use with facts.
                _currentSyncPerson.AmtId = _syncManager.GetPersonAmtId(person.ID);

                if (!string.IsNullOrEmpty(_currentSyncPerson.AmtId))
                {
                    if (this._projectFromAmt != null && this._projectFromAmt.People != null && _projectFromAmt.People.Count > 0)
                    {
                        _currentSyncPersonFromAmt = _projectFromAmt.People.Where(p => p.AmtId == _currentSyncPerson.AmtId).FirstOrDefault();
                    }
                }

                FTM.Data.DB.DataOperation op;
                // These early returns happen before RecordPersonProcessed, so a person skipped
                // here still counts as unprocessed for the referenced pass in WritePeople.
                if (!_changedPeopleIds.TryGetValue(person.ID, out op))
                {
                    return null;
                }
                if (WasDeletedOnAmt(GetDeletedPersonHash(_currentSyncPerson.AmtId)))
                {
                    return null;
                }

                if (op == FTM.Data.DB.DataOperation.Unmodified || op == FTM.Data.DB.DataOperation.Deleted)
                {
                    return null;
                }

                // The operation follows from the Amt id and the creation date. An Amt id on an
                // older person gives Modify, flagged to be left out of the change log when not
                // updated since the last sync. An Amt id on a person created since the last sync
                // keeps Add and hands the Amt copy to fact writing. No Amt id gives Add.
                bool isObjNew = this.IsObjectNewSinceLastSync(person.CreateDate);
                if (!string.IsNullOrEmpty(_currentSyncPerson.AmtId) && !isObjNew)
                {
                    _currentSyncPerson.Operation = FTM.Sync.Data.OperationType.Modify;
                    if (!this.HasObjectChanged(person.UpdateDate))
                    {
                        _currentSyncPerson.IgnoreInChangeLog = true;
                    }
                }
                else if (!string.IsNullOrEmpty(_currentSyncPerson.AmtId) & isObjNew)
                {
                    //send only whats missing
                    newSyncPersonFromAmt = _currentSyncPersonFromAmt;
                    // The Amt copy is the same object held in _projectFromAmt.People, so this
                    // downgrade changes the downloaded project's own entry.
                    if (newSyncPersonFromAmt != null && newSyncPersonFromAmt.Operation == FTM.Sync.Data.OperationType.Add)
                    {
                        newSyncPersonFromAmt.Operation = FTM.Sync.Data.OperationType.None;
                    }

                }
                else
                {
                    if (op == FTM.Data.DB.DataOperation.Modified)
                    {
                        _currentSyncPerson.Operation = FTM.Sync.Data.OperationType.Add;
                    }
                    else if (op == FTM.Data.DB.DataOperation.Added)
                    {
                        _currentSyncPerson.Operation = FTM.Sync.Data.OperationType.Add;
                    }
                }
            }

            ValidateOperation(_currentSyncPerson);

            // The relationships list is read afterwards, and the facts of each relationship are
            // added to this person's facts.
            _currentSyncPerson.Relationships = this.GetRelationships(_currentPerson, person, _currentSyncPerson, _currentArtifactReferences, relationships);

            // Maps each database fact id to its composite sync id. LoopThroughFacts fills it, and
            // WriteSourceCitations uses it to point citations at facts.
            Dictionary<long, string> factLookupForCitationRefs = new Dictionary<long, string>();
            List<FTM.Sync.Data.Fact> sFacts = new List<FTM.Sync.Data.Fact>();

            sFacts.AddRange(LoopThroughFacts(person.Facts, person.ID, null, newSyncPersonFromAmt, _currentPerson,_currentSyncPerson, _currentArtifactReferences, factLookupForCitationRefs));
            // Cancelling returns null without recording the person as processed.
            if (_isCancelling)
                return null;
            if (relationships != null && relationships.Count > 0)
            {
                foreach (var rel in relationships)
                {
                    sFacts.AddRange(LoopThroughFacts(rel.Facts, person.ID, rel, newSyncPersonFromAmt, _currentPerson, _currentSyncPerson, _currentArtifactReferences, factLookupForCitationRefs));
                }
            }
            relationships = null;

            if (_isCancelling)
                return null;

            // Delete entries for facts known to the sync mapping are appended after the live
            // facts, because they are matched against the live facts' Amt ids.
            LookForDeletedFacts(sFacts, _currentPerson, _currentSyncPerson);
            _currentSyncPerson.Facts = sFacts;

            // Looks up the external record of kind 4 for this person. If present, it is sent on a
            // full sync or when changed, as Modify if it predates the last sync and as Add
            // otherwise.
            int fsIndex = db.DbPersonExternalManager.FindPersonExternal(4, person.ID);
            var extPerson = db.DbPersonExternalManager.Get(fsIndex);
            if (extPerson != null)
            {
                if (!_isIncrementalSync || this.HasObjectChanged(extPerson.UpdateDate))
                {
                    FTM.Sync.Data.FamilySearch fs = new FTM.Sync.Data.FamilySearch();
                    fs.Operation = _isIncrementalSync && !this.IsObjectNewSinceLastSync(extPerson.CreateDate) ? FTM.Sync.Data.OperationType.Modify : FTM.Sync.Data.OperationType.Add;
                    fs.FamilySearchId = extPerson.ExternalId;
                    _currentSyncPerson.FamilySearch = fs;
                }
            }
            else if (extPerson == null && _isIncrementalSync)
            {
                FTM.Sync.Data.Person syncP = _syncManager.GetPerson(person.ID);
                if (syncP != null && !string.IsNullOrEmpty(syncP.FamilySearchStored))
                {
                    FTM.Sync.Data.FamilySearch fs = new FTM.Sync.Data.FamilySearch();
                    fs.Operation = FTM.Sync.Data.OperationType.Delete;
                    _currentSyncPerson.FamilySearch = fs;
                }
            }

            if (person.Notes != null && person.Notes.Count > 0)
            {
                foreach (var note in person.Notes)
                {
                    int cat;

                    // A category that is not a number parses to 0, so the note is treated as the
                    // personal note.
                    int.TryParse(note.Category, out cat);

                    // Only the first category-0 note becomes the person's note. In every other
                    // category the last note processed wins as the research note. For example,
                    // categories "0","0","2","3" give the first "0" note and the "3" research
                    // note.
                    if (cat == 0)
                    {
                        if (_currentSyncPerson.Note == null)
                        {
                            FTM.Sync.Data.Note currentNote = this.CreateNewMySyncNote(person, note);
                            currentNote.ClientId = currentNote.Id;
                            if (_isIncrementalSync)
                            {
                                currentNote.AmtId = _syncManager.GetNoteAmtId(currentNote.Id);
                                if (!string.IsNullOrEmpty(currentNote.AmtId))
                                {
                                    // A note that is already mapped is sent as Modify when updated
                                    // since the last sync, and as None otherwise.
                                    currentNote.Operation = this.HasObjectChanged(note.UpdateDate) ? FTM.Sync.Data.OperationType.Modify : FTM.Sync.Data.OperationType.None;
                                }
                            }
                            // The online tree gives a note no id of its own: one not mapped yet goes
                            // by its composite id (as a research note does), under which its mapping
                            // is written once it went up.
                            if (string.IsNullOrEmpty(currentNote.AmtId))
                                currentNote.AmtId = FTM.Sync.Shared.SyncTransforms.Default.GetNoteCompositeId(FTM.Sync.Data.NoteOwnerType.PersonNote, person.ID, note.ID);
                            // In incremental sync, a note the Amt side already deleted is dropped
                            // here. The block below may then send a Delete for its mapping.
                            if (!_isIncrementalSync || !WasDeletedOnAmt(GetDeletedPersonNoteHash(currentNote.AmtId)))
                                _currentSyncPerson.Note = currentNote;
                        }
                    }
                    else
                    {
                        FTM.Sync.Data.Note currentNote = this.CreateNewMySyncNote(person, note);
                        currentNote.IsResearchNote = true;
                        currentNote.AmtId = FTM.Sync.Shared.SyncTransforms.Default.GetNoteCompositeId(FTM.Sync.Data.NoteOwnerType.PersonNote, person.ID, note.ID);
                        // The research note always uses its composite id as its Amt id. An
                        // existing research-note mapping turns its Add into Modify or None.
                        if (this.IsIncrementalSync && this._syncManager.GetNote(person.ID, FTM.Sync.Data.NoteOwnerType.PersonNote, true) != null)
                        {
                            currentNote.Operation = this.HasObjectChanged(note.UpdateDate) ? FTM.Sync.Data.OperationType.Modify : FTM.Sync.Data.OperationType.None;
                        }

                        _currentSyncPerson.ResearchNote = currentNote;
                    }
                }
            }

            // No personal note was set, yet a mapping exists, so the note was removed or dropped
            // and a Delete is sent from the stored ids.
            if (_isIncrementalSync && _currentSyncPerson.Note == null)
            {
                var nm = _syncManager.GetNote(person.ID, FTM.Sync.Data.NoteOwnerType.PersonNote, false);
                if (nm != null)
                {
                    FTM.Sync.Data.Note currentNote = this.CreateDeletedMySyncdNote(person, nm);
                    currentNote.ClientId = nm.FtmID;
                    _currentSyncPerson.Note = currentNote;
                }
            }
            if (_isIncrementalSync && _currentSyncPerson.ResearchNote == null)
            {
                var nm = _syncManager.GetNote(person.ID, FTM.Sync.Data.NoteOwnerType.PersonNote, true);
                if (nm != null)
                {
                    FTM.Sync.Data.Note currentNote = this.CreateDeletedMySyncdNote(person, nm);
                    currentNote.IsResearchNote = true;
                    // The research-note Delete takes its client id from the mapping's Amt id,
                    // whereas the personal note above takes it from the FTM id.
                    currentNote.ClientId = nm.AmtID;
                    _currentSyncPerson.ResearchNote = currentNote;
                }
            }

            // Media references of the person go into the same dictionary that the facts and
            // citations fill, keyed by Guid, so each artifact is listed once.
            GetMediaReferences(person, _currentSyncPerson.Id, _currentSyncPerson.AmtId, Sync.Manager.SyncManager.OwnerType.Person, person.ID, _currentArtifactReferences);

            this.WriteSourceCitations(person, _currentSyncPerson, _currentArtifactReferences, factLookupForCitationRefs);

            // The person is marked processed only here, after all parts are built.
            RecordPersonProcessed(person.ID);

            NotifyIncrementedIndividuals();
            NotifyIncrementRecordsProcessed();

            // After DeleteMediaReferences has worked on the gathered references, every one left in
            // the dictionary is attached to the person.
            DeleteMediaReferences(_currentPerson, _currentArtifactReferences, _currentSyncPerson);

            if (_currentArtifactReferences.Count > 0)
            {
                foreach (FTM.Sync.Data.ArtifactReference artRef in _currentArtifactReferences.Values)
                {
                    _currentSyncPerson.Artifacts.Add(artRef);
                }
            }

            return _currentSyncPerson;
        }

        /// <summary>
        /// The new note starts as an Add whose id is the database note id. The caller sets the
        /// client id, Amt id and operation changes.
        /// </summary>
        private FTM.Sync.Data.Note CreateNewMySyncNote(FTM.Data.DB.IDbPerson person, FTM.Data.DB.IDbNote n)
        {
            FTM.Sync.Data.Note note = new Sync.Data.Note
            {
                OwnerType = FTM.Sync.Data.NoteOwnerType.PersonNote
            };
            note.Operation = FTM.Sync.Data.OperationType.Add;
            note.IsPrivate = n.Private;
            note.Id = n.ID.ToString();
            note.OwnerId = person.ID;
            note.Value = n.Text;

            return note;
        }

        /// <summary>
        /// The Delete note is built only from the stored mapping's Amt and FTM ids. It carries no
        /// text.
        /// </summary>
        private FTM.Sync.Data.Note CreateDeletedMySyncdNote(FTM.Data.DB.IDbPerson person, FTM.Data.DF.Sync.DataObjects.Note mapping)
        {
            FTM.Sync.Data.Note note = new Sync.Data.Note();
            note.Operation = FTM.Sync.Data.OperationType.Delete;
            note.OwnerType = FTM.Sync.Data.NoteOwnerType.PersonNote;
            note.AmtId = mapping.AmtID;
            note.OwnerId = person.ID;
            note.Id = mapping.FtmID;

            return note;
        }

        /// <summary>
        /// Turns one list of database facts into sync facts. For a relationship fact, rel is set
        /// and the other partner's id is passed to WriteFact. A null list yields an empty result,
        /// and cancelling stops early with the facts made so far.
        /// </summary>
        private List<FTM.Sync.Data.Fact> LoopThroughFacts(IList<FTM.Data.DB.IDbFact> facts, int id, FTM.Data.DB.IDbRelationship rel, FTM.Sync.Data.Person newSyncPersonFromAmt, TaldaTor.Shared.Interfaces.IPerson _currentPerson, FTM.Sync.Data.Person _currentSyncPerson, Dictionary<Guid, FTM.Sync.Data.ArtifactReference> _currentArtifactReferences, Dictionary<long, string> _factLookupForCitationRefs)
        {
            List<FTM.Sync.Data.Fact> sFacts = new List<Sync.Data.Fact>(facts != null ? facts.Count : 0);
            bool isRelFact = rel != null;
            if (facts != null)
            {
                foreach (FTM.Data.DB.IDbFact f in facts)
                {
                    if (_isCancelling)
                        break;


                    // The composite id combines the fact id, whether it is a relationship fact,
                    // and the owning person id. It is also the value stored for citations.
                    string ftmIdResult = FTM.Sync.Shared.SyncTransforms.Default.GetFactCompositeId(f.ID,isRelFact,id);

                    // The partner is the side of the relationship that is not the current person.
                    // For example, Person1ID 12 and Person2ID 30 with current person 30 gives 12.
                    // It stays 0 when neither side matches or the other side is not positive.
                    int otherRelId = 0;
                    if (isRelFact)
                    {
                        if (rel.Person1ID == _currentPerson.ID && rel.Person2ID > 0)
                        {
                            otherRelId = rel.Person2ID;
                        }
                        else if (rel.Person2ID == _currentPerson.ID && rel.Person1ID > 0)
                        {
                            otherRelId = rel.Person1ID;
                        }

                    }
                    FTM.Sync.Data.Fact sFact = null;
                    try
                    {
                        // Relationship facts pass whether the relationship changed since the last
                        // sync. A fact whose write throws stops the export, so its online copy is
                        // not sent as deleted.
                        sFact = this.WriteFact(f, ftmIdResult, otherRelId, isRelFact ? this.HasObjectChanged(rel.UpdateDate) : false, newSyncPersonFromAmt, _currentPerson, _currentSyncPerson);
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                    if (sFact != null)
                    {
                        sFact.IsPrivate = f.Private;
                        sFact.IsUnion = isRelFact;
                        // When the same fact exists in the Amt copy as an Add, that copy is set to
                        // None so it is not added a second time.
                        if (this._isIncrementalSync && sFact.Operation == FTM.Sync.Data.OperationType.Add && !string.IsNullOrEmpty(sFact.AmtId) && newSyncPersonFromAmt != null)
                        {
                            FTM.Sync.Data.Fact fm = newSyncPersonFromAmt.Facts.Where(f1 => f1.AmtId == sFact.AmtId).FirstOrDefault();
                            if (fm != null)
                            {
                                switch (fm.Operation)
                                {
                                    case Sync.Data.OperationType.Add:
                                        fm.Operation = Sync.Data.OperationType.None;
                                        break;

                                }
                            }
                        }
                        ValidateOperation(sFact);
                        // A fact id seen twice is logged and overwritten, so the last composite id
                        // wins for citation lookup.
                        if (!_factLookupForCitationRefs.ContainsKey(f.ID))
                        {
                            _factLookupForCitationRefs.Add(f.ID, ftmIdResult);
                        }
                        else
                        {
                            FTM.Sync.Shared.SyncLog.AddLogEntry(string.Format("LoopThroughFacts: FactLookupForCitationRefs already had contained {0} = {1} - Updated to {2}", f.ID, _factLookupForCitationRefs[f.ID], ftmIdResult), null);
                            _factLookupForCitationRefs[f.ID] = ftmIdResult;
                        }

                        // The fact's media references use its own id and Amt id but the person's
                        // id as owner.
                        GetMediaReferences(f, sFact.Id, sFact.AmtId, Sync.Manager.SyncManager.OwnerType.Fact, id, _currentArtifactReferences);

                        sFacts.Add(sFact);
                    }

                }
            }
           
            return sFacts;
        }

        /// <summary>
        /// Only for incremental sync. It appends Delete facts for mapped facts that no longer
        /// appear among the live facts, and for fact ids the sync manager lists as deleted. Facts
        /// the Amt side has already deleted are skipped in both cases. Callers may pass the mapping
        /// list and the deleted ids instead of letting the method fetch them.
        /// </summary>
        private void LookForDeletedFacts(List<FTM.Sync.Data.Fact> sFacts, TaldaTor.Shared.Interfaces.IPerson _currentPerson, FTM.Sync.Data.Person _currentSyncPerson, List<FTM.Sync.Data.Fact> factMappings= null, List<string> deletedAmtFactIds= null)
        {
            if (!_isIncrementalSync)
                return;

            // Holds the live facts' Amt ids. It is filled only when the mapping list is non-empty,
            // so otherwise the deleted-ids section below filters only on the Amt-side deletion
            // record.
            List<string> tmpFacts = new List<string>();
            List<Sync.Data.Fact> _tmpListAmtFacts = factMappings != null ? factMappings : _syncManager.GetFacts(_currentPerson.ID);
            if (_tmpListAmtFacts != null && _tmpListAmtFacts.Count > 0)
            {
                foreach (var _f in sFacts)
                {
                    if (!string.IsNullOrEmpty(_f.AmtId))
                        tmpFacts.Add(_f.AmtId);
                }

                foreach (FTM.Sync.Data.Fact f in _tmpListAmtFacts)
                {
                    // The mapping fact object itself is marked Delete and appended, carrying
                    // whatever fields the mapping holds.
                    if (!tmpFacts.Contains(f.AmtId) && !WasDeletedOnAmt(GetDeletedFactHash(f.AmtId)))
                    {
                        f.Operation = FTM.Sync.Data.OperationType.Delete;
                        sFacts.Add(f);
                    }
                }
            }

            #region OnlyDeletedFacts
            // Ids listed as deleted become new Delete facts holding only the Amt id, unless a live
            // fact still uses that id.
            var tmpDeletedFacts = deletedAmtFactIds != null ? deletedAmtFactIds : _syncManager.GetFactsDeleted(_currentPerson.ID);
            if (tmpDeletedFacts != null && tmpDeletedFacts.Count > 0)
            {
                foreach (string amtId in tmpDeletedFacts)
                {
                    if (!tmpFacts.Contains(amtId) && !WasDeletedOnAmt(GetDeletedFactHash(amtId)))
                    {
                        FTM.Sync.Data.Fact f = new Sync.Data.Fact();
                        f.AmtId = amtId;
                        f.Operation = FTM.Sync.Data.OperationType.Delete;

                        if (this._projectFromAmt != null && _currentSyncPerson != null && !string.IsNullOrEmpty(_currentSyncPerson.AmtId))
                        {
                            var person = this._projectFromAmt.People.FirstOrDefault(p => p.AmtId == _currentSyncPerson.AmtId);
                            if (person != null && person.Facts != null)
                            {
                                var existingFactFromAmt = person.Facts.FirstOrDefault(fct => fct.AmtId == amtId);
                                if (existingFactFromAmt != null)
                                {
                                    // The Amt copy has a pending Modify of this deleted fact. That
                                    // copy is kept out of the change log, and its Token and Type
                                    // are carried onto the Delete.
                                    if (existingFactFromAmt.Operation == Sync.Data.OperationType.Modify)
                                    {
                                        existingFactFromAmt.IgnoreInChangeLog = true;
                                        f.Token = existingFactFromAmt.Token;
                                        f.Type = existingFactFromAmt.Type;
                                    }
                                    
                                }
                            }

                        }
                        sFacts.Add(f);                       
                    }
                }
            }
            #endregion
        }
    }
}
