/*
 * Builds the source and citation entries of the sync project that the export sends to the service.
 * WriteMasterSources turns master sources into sync Source objects and appends them to
 * _syncProject.Sources. In an incremental sync it first queues sources referenced by person
 * citations and sources from the cached extra data whose update date changed. For each queued
 * source it then picks an operation, repository link, template data and note. WriteSourceCitations
 * runs per person: it matches the person's local citations against citation records the sync
 * manager already holds, and writes adds, modifies or deletes into that person's Citations. It
 * also adds each cited master source ID to _masterSourcesReferenced, which WriteMasterSources
 * reads, so those references are only seen by a master-source pass that runs after the person
 * citations are written.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using FTM.Data;
using FTM.Data.DB;
using FTM.Data.DF.Sync.DataObjects;
using FTM.Import;
using FTM.Sync.Data;
using FTM.Sync.Manager;
using FTM.Sync.Shared;
using TaldaTor.Shared;
using TaldaTor.Shared.Data;
using Citation = FTM.Sync.Data.Citation;
using CitationReference = FTM.Sync.Data.CitationReference;
using Note = FTM.Sync.Data.Note;
using OperationType = FTM.Sync.Data.OperationType;
using Person = FTM.Sync.Data.Person;
using Project = FTM.Sync.Data.Project;
using ArtifactReference = FTM.Sync.Data.ArtifactReference;

namespace FTM.Export
{
    public partial class VeldaniaSyncExportProvider : ExportProvider
    {
        #region Author Methods

        /// <summary>
        /// Writes cloud/AMT FTM master sources to the project file.
        /// </summary>
        private void WriteMasterSources()
        {
            //Add master source Citation elements (if any)
            if (_isIncrementalSync && _masterSourcesReferenced != null && _masterSourcesReferenced.Count > 0)
            {
                // Queues each master source that a person citation referenced and that still
                // exists locally as Unmodified, so it is re-sent even when unchanged. The
                // ContainsKey check keeps an entry already marked Modified or Deleted from being
                // overwritten, and it also stops Dictionary.Add from throwing on a duplicate key.
                foreach (long sourceId in _masterSourcesReferenced)
                {
                    if (!_changedMasterSourceIds.ContainsKey(sourceId) && _dataManager.NextDB.DbMasterSourceManager.ContainsObject((int)sourceId))
                    {
                        _listMasterSources.Add((int)sourceId);
                        _changedMasterSourceIds.Add(sourceId, FTM.Data.DB.DataOperation.Unmodified);
                    }
                }
            }

            // Second incremental pass over the sources cached from the previous sync. It parses
            // each ClientId as a local master source ID and skips empty or non-numeric ones. A
            // source is queued as Modified only when it still exists locally and HasObjectChanged
            // accepts its UpdateDate.
            if (_isIncrementalSync && FtmDataZip.Instance != null && FtmDataZip.Instance.ExtraData != null && FtmDataZip.Instance.ExtraData.Sources != null)
            {
                foreach (FTM.Sync.Data.Source cacheSrc in FtmDataZip.Instance.ExtraData.Sources)
                {
                    int sourceID;
                    if (!string.IsNullOrEmpty(cacheSrc.ClientId) && int.TryParse(cacheSrc.ClientId, out sourceID) && !_changedMasterSourceIds.ContainsKey(sourceID))
                    {
                        IDbMasterSource masterSource = _dataManager.NextDB.DbMasterSourceManager.Get(sourceID);
                        if (masterSource != null && HasObjectChanged(masterSource.UpdateDate))
                        {
                            _listMasterSources.Add(masterSource.ID);
                            _changedMasterSourceIds.Add(sourceID, FTM.Data.DB.DataOperation.Modified);
                        }
                    }
                }
            }

            // Nothing is written when the list is null or empty. Every queued ID goes through the
            // loop below.
            if (_listMasterSources != null && _listMasterSources.Count > 0) // We have citations
            {
                // One formatter is created and shared by every source in the loop. Clearing the
                // RTF option makes the template output plain text for the title and the note.
                TemplatizedSourceFormatInfo templatizedFormatInfo = new TemplatizedSourceFormatInfo();
                templatizedFormatInfo.Options &= ~RtfFormatInfo.FormatOptions.RTF;
                foreach (int sourceID in _listMasterSources)
                {
                    // Every source starts as Add, with Id and ClientId both set to the composite
                    // ID. A full export keeps Add for every source.
                    FTM.Sync.Data.Source source = new FTM.Sync.Data.Source();
                    source.Id = SyncTransforms.Default.GetSourceCompositeId(sourceID);
                    source.ClientId = source.Id;
                    source.Operation = FTM.Sync.Data.OperationType.Add;
                    bool isSourceReferencedByPerson = false;
                    if (_isIncrementalSync)
                    {
                        FTM.Data.DB.DataOperation dataOperation;
                        // In an incremental sync, an ID with no entry in _changedMasterSourceIds
                        // is skipped without being counted as processed.
                        if (!_changedMasterSourceIds.TryGetValue(sourceID, out dataOperation))
                            continue;

                        // An AMT id means the service already holds this source. If the service
                        // reports it deleted, the source is dropped so the export does not bring
                        // it back.
                        string amtSourceId = _syncManager.GetSourceAmtId(sourceID);
                        if (!string.IsNullOrEmpty(amtSourceId))
                        {
                            if (WasDeletedOnAmt(GetDeletedSourceHash(amtSourceId)))
                            {
                                continue;
                            }

                            source.AmtId = amtSourceId;
                            // A local deletion is sent as a Delete that carries only the ids. It
                            // is added here directly and skips the field copying below.
                            if (dataOperation == FTM.Data.DB.DataOperation.Deleted)
                            {
                                source.Operation = FTM.Sync.Data.OperationType.Delete;
                                _syncProject.Sources.Add(source);
                                continue;
                            }

                            IDbMasterSource masterSource = _dataManager.NextDB.DbMasterSourceManager.Get(sourceID);
                            // Decision chain: created after the last sync gives Add, else updated
                            // since then gives Modify, else None. For example, a source created
                            // before the last sync and edited since becomes Modify, and an
                            // untouched one becomes None.
                            source.Operation = IsObjectNewSinceLastSync(masterSource.CreateDate) ? FTM.Sync.Data.OperationType.Add : HasObjectChanged(masterSource.UpdateDate) ? FTM.Sync.Data.OperationType.Modify : FTM.Sync.Data.OperationType.None;
                            // Add op indicates the element wasn't found on the service.
                            if (source.Operation == FTM.Sync.Data.OperationType.Add)
                            {
                                source.Operation = FTM.Sync.Data.OperationType.Modify;
                            }
                            
                            // A None source is still fully written and sent when a person citation
                            // references it.
                            isSourceReferencedByPerson = _masterSourcesReferenced.Contains(masterSource.ID);
                        }
                        else if (dataOperation == FTM.Data.DB.DataOperation.Deleted)
                        {
                            // A source deleted locally that never reached the service has no AMT
                            // id, so there is nothing to delete remotely and it is skipped.
                            continue;
                        }
                    }

                    // Fields are filled for any source with an operation or a person reference. In
                    // a full export the operation stays Add, so every existing source reaches this
                    // point.
                    if (source.Operation != FTM.Sync.Data.OperationType.None || isSourceReferencedByPerson)
                    {
                        IDbMasterSource masterSource = _dataManager.NextDB.DbMasterSourceManager.Get(sourceID);
                        if (masterSource != null)
                        {
                            // A RepositoryID of zero or less means the source has no repository
                            // link and RepositoryId stays unset.
                            if (masterSource.RepositoryID > 0)
                            {
                                bool addRepository = true; // Don't add repos that have been deleted on AMT. Cloud client will interpret as deleted and remove sources for any persons with it.
                                // The deletion check only runs during an incremental sync and only
                                // when a deleted-AMT list exists. Otherwise the repository link is
                                // always kept.
                                if (_isIncrementalSync && _deletedAmtList != null)
                                {
                                    string amtRepositoryId = _syncManager.GetRepositoryAmtId(masterSource.RepositoryID);
                                    if (WasDeletedOnAmt(GetDeletedRepositoryHash(amtRepositoryId)))
                                    {
                                        addRepository = false;
                                    }
                                }

                                if (addRepository)
                                {
                                    source.RepositoryId = masterSource.RepositoryID.ToString();
                                    // Collects each linked repository ID once in _reposReferenced,
                                    // only during an incremental sync.
                                    if (_isIncrementalSync && !_reposReferenced.Contains(masterSource.RepositoryID))
                                    {
                                        _reposReferenced.Add(masterSource.RepositoryID);
                                    }
                                }
                            }
                            source.Title = masterSource.Title;
                            source.Author = masterSource.Author;
                            source.CallNumber = masterSource.CallNumber;
                            source.PublishDate = masterSource.PublishDate;
                            source.Publisher = masterSource.PublisherName;
                            source.PublishLocation = masterSource.PublisherLocation;
                            source.CreateDate = masterSource.CreateDate;
                            source.UpdateDate = masterSource.UpdateDate;
                            // For example, a PID of "1,42" yields DatabaseId "42". Any other PID
                            // leaves DatabaseId unset.
                            if (!string.IsNullOrEmpty(masterSource.PID) && masterSource.PID.StartsWith("1,")) // we discard dbid in case of ftmcentral otherwise crash would happen
                            {
                                source.DatabaseId = masterSource.PID.Replace("1,", string.Empty);
                            }
                            string cm = masterSource.Comments;
                            source.Comments = cm;
                            // Templatized sources, those with SourceType above zero, get a title
                            // rendered from the template, and the raw title moves to
                            // TitleExtraData. The "FRN" rendering is put before the comments with
                            // a blank line between them. Comments "See p. 4" become FRN text +
                            // "\n\nSee p. 4", and empty comments become just the FRN text.
                            if (masterSource.SourceType > 0)
                            {
                                TaldaTor.Shared.Data.Source templatizedMasterSource = this.CreateMasterSourceFormatter(masterSource);
                                source.Title = templatizedMasterSource.ToString(templatizedFormatInfo);
                                source.TitleExtraData = masterSource.Title;
                                string frn = templatizedMasterSource.ToString("FRN", templatizedFormatInfo);
                                if (!string.IsNullOrEmpty(cm))
                                {
                                    cm = frn + "\n\n" + cm;
                                }
                                else
                                {
                                    cm = frn;
                                }

                                // The template keeps the raw title and the raw comments, not the
                                // combined note text, plus the serialized template data. The
                                // source is marked read-only with its template type.
                                SyncSourceTemplate template = new SyncSourceTemplate();
                                template.TemplateTitle = masterSource.Title;
                                template.TemplateComments = masterSource.Comments;
                                template.TemplateXml = DbMasterSource.SerializeTemplateData(masterSource.TemplateData);
                                source.ReadOnly = true;
                                source.TemplateType = masterSource.SourceType;
                                source.TemplateData = template.Serialize();
                            }

                            // Only a Modify for a source the service already holds, that is one
                            // with an AMT id, is passed to RemoveSource on the cached extra data.
                            if (_isIncrementalSync && !string.IsNullOrEmpty(source.AmtId) && source.Operation == FTM.Sync.Data.OperationType.Modify && FtmDataZip.Instance != null && FtmDataZip.Instance.ExtraData != null)
                            {
                                FtmDataZip.Instance.ExtraData.RemoveSource(source);
                            }
                            // The note uses cm, so a templatized source gets a note holding the
                            // FRN text even when its own comments are empty.
                            if (!string.IsNullOrEmpty(cm)) // we have master source notes!
                            {
                                Note masterSourceNote = new Note() { Value = cm };
                                source.Note = masterSourceNote;
                            }
                        }
                    }

                    // A full export adds every source. An incremental sync adds only sources with
                    // an operation or a person reference.
                    if (!_isIncrementalSync || source.Operation != FTM.Sync.Data.OperationType.None || isSourceReferencedByPerson)
                    {
                        _syncProject.Sources.Add(source);
                    }

                    // Progress is reported for each source that reaches the end of the loop.
                    // Sources left by continue, including the Delete added above, are not counted.
                    NotifyIncrementRecordsProcessed();
                }
            }
        }

        /// <summary>
        /// Write citations to the project file.
        /// </summary>
        /// <param name="person">IDbPerson object reference.</param>
        /// <param name="sPerson">Person object reference.</param>
        /// <param name="_currentArtifactReferences"></param>
        /// <param name="_factLookupForCitationRefs"></param>
        private void WriteSourceCitations(IDbPerson person, Person sPerson, Dictionary<Guid, ArtifactReference> _currentArtifactReferences, Dictionary<long, string> _factLookupForCitationRefs)
        {
            // Links between this person and citation records. The same list is scanned again
            // further down to pick each citation's own links.
            IList<IDbSourceLink> sourceLinks = _dataManager.NextDB.DbCitationLinkManager.GetAssociatedSourceLinks(person);
            List<IDbSource> citationsToWrite = new List<IDbSource>();
            HashSet<string> addedNotes = new HashSet<string>();
            // citationsToWrite is deduplicated both by object equality and by citation ID, so one
            // citation reached through several links is written once.
            var itemAdded = new HashSet<int>();
            if (sourceLinks != null && sourceLinks.Count > 0)
            {
                foreach (IDbSourceLink sourceLink in sourceLinks)
                {
                    IDbSource citation = _dataManager.NextDB.DbCitationManager.Get(sourceLink.SourceID);
                    if (citation != null && !citationsToWrite.Contains(citation) && !itemAdded.Contains(citation.ID))
                    {
                        citationsToWrite.Add(citation);
                        itemAdded.Add(citation.ID);
                    }
                }
            }

            // Citation records the sync manager holds for this person, keyed by FtmID, the
            // person-specific composite ID.
            Dictionary<string, FTM.Data.DF.Sync.DataObjects.Citation> existingCitEntRefByFtmID = new Dictionary<string, FTM.Data.DF.Sync.DataObjects.Citation>();
            if (_isIncrementalSync)
            {
                List<FTM.Data.DF.Sync.DataObjects.Citation> amtCitations = _syncManager.GetCitationsByPerson(person.ID);
                if (amtCitations != null && amtCitations.Count > 0)
                {
                    foreach (FTM.Data.DF.Sync.DataObjects.Citation amtCitationObjRef in amtCitations)
                    {
                        // The first record per FtmID is kept. Later duplicates are deleted from
                        // the sync manager's store, and any exception from that delete is
                        // swallowed so the export continues.
                        if (!existingCitEntRefByFtmID.ContainsKey(amtCitationObjRef.FtmID))
                        {
                            existingCitEntRefByFtmID.Add(amtCitationObjRef.FtmID, amtCitationObjRef);
                        }
                        else
                        {
                            try
                            {
                                _syncManager.DeleteCitation(amtCitationObjRef);
                            }
                            catch { }
                        }
                    }
                }

                // Citations attached to the person but not to any fact are also processed, so they
                // stay in sync. References with a CitationId of zero or less, or pointing to a
                // citation missing locally, are ignored.
                List<FTM.Data.DF.Sync.DataObjects.CitationReference> amtSourceReferences = _syncManager.GetCitationsNotLinkedToAFact(person.ID);
                if (amtSourceReferences != null && amtSourceReferences.Count > 0)
                {
                    foreach (FTM.Data.DF.Sync.DataObjects.CitationReference r in amtSourceReferences)
                    {
                        if (r.CitationId > 0)
                        {
                            IDbSource c = _dataManager.NextDB.DbCitationManager.Get((int)r.CitationId);
                            if (c != null && !citationsToWrite.Contains(c))
                            {
                                citationsToWrite.Add(c);
                            }
                        }
                    }
                }
            }
            // Holds the composite IDs of the local citations handled in this run. The final pass
            // sends a Delete for each stored record whose FtmID is not in this list.
            List<string> friendlyCitationNames = new List<string>();
            if (citationsToWrite.Count > 0)
            {
                int personId2 = person.ID;
                foreach (IDbSource citation in citationsToWrite)
                {
                    if (citation != null)
                    {
                        FTM.Data.DF.Sync.DataObjects.Citation existingCitation = null;
                        if (_isIncrementalSync)
                        {
                            // The composite ID combines the citation ID and the person ID, so one
                            // citation shared by two people maps to two separate records. It is
                            // recorded before the skip checks below, so a skipped citation is not
                            // later deleted as missing.
                            string citationCompositeId = SyncTransforms.Default.GetCitationCompositeId(citation.ID, personId2);
                            friendlyCitationNames.Add(citationCompositeId);
                            existingCitEntRefByFtmID.TryGetValue(citationCompositeId, out existingCitation);
                        }

                        if (_isIncrementalSync && existingCitation != null)
                        {
                            // A citation record that the service reports deleted is skipped, not
                            // re-sent.
                            if (WasDeletedOnAmt(GetDeletedPersonCitationHash(existingCitation.AmtID)))
                            {
                                continue;
                            }
                        }
                        
                        List<IDbSourceLink> citationLinks = new List<IDbSourceLink>();
                        List<string> citationLinkIDs = new List<string>();
                        foreach (IDbSourceLink citationLink in sourceLinks)
                        {
                            // Links are deduplicated by a "LinkId_SourceID" key. LinkId 7 with
                            // SourceID 12 gives "7_12", so a repeated link to the same target is
                            // used only once.
                            string sCitationLinkNoteID = string.Format("{0}_{1}", citationLink.LinkId, citationLink.SourceID);
                            if (citationLink.SourceID == citation.ID && !citationLinkIDs.Contains(sCitationLinkNoteID))
                            {
                                citationLinkIDs.Add(sCitationLinkNoteID);
                                citationLinks.Add(citationLink);
                            }
                        }

                        bool haveOrphanedCitation = false;
                        // The orphan check runs only in an incremental sync, only for a citation
                        // with exactly one link, and only when the citation is unchanged or both
                        // it and its master source carry a PID.
                        if (_isIncrementalSync && citationLinks.Count == 1)
                        {
                            if (!HasObjectChanged(citation.UpdateDate) || (!string.IsNullOrEmpty(citation.PID) && citation.MasterSourceID > 0 && !string.IsNullOrEmpty(citation.MasterSource.PID)))
                            {
                                //33850 - Skipping orphan citations.
                                bool bCitationMatchedOtherPerson = false;
                                bool bCitationMatchedPerson = false;
                                bool isCitationOnlyAttachedToSpouse = false;
                                IDbFact associatedCitationFact = _dataManager.NextDB.DbFactManager.Get(citationLinks[0].AssociatedFactID);
                                // A fact counts as a relationship fact when its FactClass has the
                                // Union bit set. Any other fact sets none of the flags, so the
                                // citation is never skipped here.
                                if (associatedCitationFact != null && (associatedCitationFact.FactType.FactClass & (int)TaldaTor.Shared.Interfaces.FactTypeInfo.Union) == (int)TaldaTor.Shared.Interfaces.FactTypeInfo.Union)
                                {
                                    IDbRelationship personMarriageRelation = associatedCitationFact.LinkedDataObject as IDbRelationship;
                                    // When the relationship the fact belongs to includes neither
                                    // partner as this person, the citation is treated as orphaned.
                                    // It becomes a Delete if a stored record exists, or is left
                                    // out if none does.
                                    if (personMarriageRelation != null && personMarriageRelation.Person1ID != person.ID && personMarriageRelation.Person2ID != person.ID)
                                    {
                                        haveOrphanedCitation = true;
                                    }
                                    else
                                    {
                                        List<FTM.Data.DF.Sync.DataObjects.CitationReference> amtCitationReferences = _syncManager.GetCitationReferences(citation.ID);
                                        if (amtCitationReferences != null && amtCitationReferences.Count > 0)
                                        {
                                            foreach (FTM.Data.DF.Sync.DataObjects.CitationReference r in amtCitationReferences)
                                            {
                                                // Scans the stored references of this citation on
                                                // the same fact. A reference by someone outside the
                                                // relationship sets the spouse flag and stops the
                                                // scan. A reference by another person who still
                                                // exists locally, or by this person, sets the
                                                // matching flag. When the fact has no linked
                                                // relationship, the first branch never matches.
                                                if (r.FactId == associatedCitationFact.ID && personMarriageRelation != null && personMarriageRelation.Person1ID != r.PersonId && personMarriageRelation.Person2ID != r.PersonId)
                                                {
                                                    isCitationOnlyAttachedToSpouse = true;
                                                    break;
                                                }
                                                else if (r.FactId == associatedCitationFact.ID && r.PersonId != person.ID)
                                                {
                                                    if (_dataManager.NextDB.DbPersonManager.Get((int)r.PersonId) != null)
                                                    {
                                                        bCitationMatchedOtherPerson = true;
                                                    }
                                                }
                                                else if (r.FactId == associatedCitationFact.ID && r.PersonId == person.ID)
                                                {
                                                    bCitationMatchedPerson = true;
                                                }
                                            }
                                        }
                                    }
                                }

                                // For example, a citation referenced on the fact only by another
                                // existing person, never by this one, and never by someone outside
                                // the relationship is skipped for this person. It is not deleted
                                // either.
                                if (bCitationMatchedOtherPerson && !bCitationMatchedPerson && !isCitationOnlyAttachedToSpouse)
                                {
                                    continue;
                                }
                            }
                        }

                        if (haveOrphanedCitation)
                        {
                            // Without a stored record there is nothing on the service to remove,
                            // so an orphaned citation writes nothing.
                            if (existingCitation != null)
                            {
                                Citation writeCitationNotFound = new Citation();
                                writeCitationNotFound.Id = existingCitation.FtmID;
                                writeCitationNotFound.ClientId = writeCitationNotFound.Id;
                                writeCitationNotFound.AmtId = existingCitation.AmtID;
                                writeCitationNotFound.Operation = OperationType.Delete;
                                sPerson.Citations.Add(writeCitationNotFound);
                                addedNotes.Add(writeCitationNotFound.Id);
                            }
                        }
                        else
                        {
                            // Builds the citation and its references from the collected links.
                            // Media for the citation is then gathered into
                            // _currentArtifactReferences under the citation's id and AMT id.
                            Citation writeCitation = WriteSourceCitation(existingCitation, citation, personId2, citationLinks, _factLookupForCitationRefs);
                            GetMediaReferences(citation, writeCitation.Id, writeCitation.AmtId, FTM.Sync.Manager.SyncManager.OwnerType.Citation, personId2, _currentArtifactReferences);
                            sPerson.Citations.Add(writeCitation);
                            addedNotes.Add(writeCitation.Id);

                            long sourceId;
                            // The cited master source ID is added to _masterSourcesReferenced only
                            // during an incremental sync and only once. WriteMasterSources later
                            // re-sends that source even when the source is unchanged.
                            if (_isIncrementalSync && !string.IsNullOrEmpty(writeCitation.SourceId) && !haveOrphanedCitation && long.TryParse(writeCitation.SourceId, out sourceId) && !_masterSourcesReferenced.Contains(sourceId))
                            {
                                _masterSourcesReferenced.Add(sourceId);
                            }
                        }
                    }
                }
            }

            // Final pass over stored records not matched by any citation handled above. Each one
            // is written with a Delete operation, though the citation may still exist locally.
            if (_isIncrementalSync)
            {
                foreach (FTM.Data.DF.Sync.DataObjects.Citation citation in existingCitEntRefByFtmID.Values)
                {
                    if (!friendlyCitationNames.Contains(citation.FtmID))
                    {
                        Citation writeCitation = new Citation();
                        writeCitation.Id = citation.FtmID;
                        writeCitation.ClientId = writeCitation.Id;
                        writeCitation.AmtId = citation.AmtID;
                        writeCitation.Operation = OperationType.Delete;
                        // A record with CitationID of zero or less is sent as a plain Delete with
                        // no references.
                        if (citation.CitationID > 0)
                        {
                            IDbSource citationToProcess = _dataManager.NextDB.DbCitationManager.Get((int)citation.CitationID);
                            if (citationToProcess == null)
                            {
                                // The citation no longer exists locally, so each of its stored
                                // references for this person is sent as a Delete. A reference gets
                                // a FactId only when its fact still exists.
                                List<FTM.Data.DF.Sync.DataObjects.CitationReference> deletedCitationReferences = _syncManager.GetCitationReferences(citation.CitationID, person.ID);
                                if (deletedCitationReferences != null && deletedCitationReferences.Count > 0)
                                {
                                    foreach (FTM.Data.DF.Sync.DataObjects.CitationReference cr in deletedCitationReferences)
                                    {
                                        CitationReference citationReference = new CitationReference();
                                        citationReference.AmtId = cr.AmtId;
                                        citationReference.Id = cr.FtmId;
                                        citationReference.ClientId = cr.FtmId;
                                        IDbFact associatedCitationFact = _dataManager.NextDB.DbFactManager.Get((int)cr.FactId);
                                        if (associatedCitationFact != null)
                                        {
                                            // The Union bit decides whether the composite fact ID
                                            // is built as a relationship fact or a person fact for
                                            // this person.
                                            bool bRelationship = (associatedCitationFact.FactType.FactClass & (int)TaldaTor.Shared.Interfaces.FactTypeInfo.Union) == (int)TaldaTor.Shared.Interfaces.FactTypeInfo.Union;
                                            citationReference.FactId = SyncTransforms.Default.GetFactCompositeId((int)cr.FactId, bRelationship, person.ID);
                                        }
                                        citationReference.Operation = OperationType.Delete;
                                        writeCitation.References.Add(citationReference);
                                    }
                                }
                            }
                            else
                            {
                                // The citation still exists locally, so it is rebuilt from the
                                // stored record with no links. Media is gathered only when the
                                // rebuilt citation is not itself a Delete.
                                writeCitation = this.WriteSourceCitation(citation, citationToProcess, person.ID, null, _factLookupForCitationRefs);
                                if (writeCitation.Operation != OperationType.Delete)
                                    GetMediaReferences(citationToProcess, writeCitation.Id, writeCitation.AmtId, FTM.Sync.Manager.SyncManager.OwnerType.Citation, person.ID, _currentArtifactReferences);
                                // If the person changed we need to recreate the references since they are embedded on the person
                                List<FTM.Data.DF.Sync.DataObjects.CitationReference> citationReferences = _syncManager.GetCitationReferences(citationToProcess.ID, person.ID);
                                // Each stored reference for this person is sent as a Delete, with
                                // a FactId when its fact still exists.
                                if (citationReferences != null && citationReferences.Count > 0)
                                {
                                    foreach (FTM.Data.DF.Sync.DataObjects.CitationReference cr in citationReferences)
                                    {
                                        CitationReference writeCitationReference = new CitationReference();
                                        writeCitationReference.AmtId = cr.AmtId;
                                        writeCitationReference.Id = cr.FtmId;
                                        writeCitationReference.ClientId = cr.FtmId;
                                        IDbFact associatedCitationFact = _dataManager.NextDB.DbFactManager.Get((int)cr.FactId);
                                        if (associatedCitationFact != null)
                                        {
                                            bool bRelationship = (associatedCitationFact.FactType.FactClass & (int)TaldaTor.Shared.Interfaces.FactTypeInfo.Union) == (int)TaldaTor.Shared.Interfaces.FactTypeInfo.Union;
                                            writeCitationReference.FactId = SyncTransforms.Default.GetFactCompositeId((int)cr.FactId, bRelationship, person.ID);
                                        }
                                        writeCitationReference.Operation = OperationType.Delete;
                                        writeCitation.References.Add(writeCitationReference);
                                    }
                                }
                            }
                        }
                        // Both branches end by adding the resulting citation, built for deletion
                        // or rebuilt, to the person.
                        sPerson.Citations.Add(writeCitation);
                        addedNotes.Add(writeCitation.Id);
                    }
                }
            }
        }
        #endregion Author Methods
    }
}
