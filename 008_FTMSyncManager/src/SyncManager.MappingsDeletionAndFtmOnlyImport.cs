/*
 * Removes sync mappings for items that a Project marks as deleted or private, and records mappings
 * for data that exists only on the FTM side. DeleteMappings walks people, sources, artifacts,
 * repositories and crop rectangles, and passes each deleted or private item to a per-kind Delete
 * helper. DeletePerson removes a person's dependent mappings (facts, web links, relationships,
 * notes, citations, media references and fact-delete records) and then the person row.
 * ImportFtmOnlyDataMappings updates FamilySearch ids and note mappings without a transaction,
 * while ImportMediaReferenceMappings adds missing artifact references inside one transaction. Both
 * import methods store a failure in Error and rethrow it.
 */
using DataObjects = FTM.Data.DF.Sync.DataObjects;
using System;
using System.Collections.Generic;
using FTM.Data.DF.Sync;
using FTM.Sync.Data;
using FTM.Sync.Mapping;
using Artifact = FTM.Sync.Data.Artifact;
using ArtifactReference = FTM.Sync.Data.ArtifactReference;
using Citation = FTM.Sync.Data.Citation;
using CitationReference = FTM.Sync.Data.CitationReference;
using Fact = FTM.Sync.Data.Fact;
using Note = FTM.Sync.Data.Note;
using Person = FTM.Sync.Data.Person;
using Relationship = FTM.Sync.Data.Relationship;
using Repository = FTM.Sync.Data.Repository;
using Source = FTM.Sync.Data.Source;
using FTM.Sync.Shared;
using FTM.Shared;

namespace FTM.Sync.Manager
{
    public partial class SyncManager : IDisposable
    {
        /// <summary>
        /// Only items whose Operation is Delete, or for some kinds whose IsPrivate is set, are
        /// touched; everything else in the project is left mapped. When isFromFtm is true, every
        /// fact-delete record is cleared first through DeleteAll, before any per-item work.
        /// </summary>
        public void DeleteMappings(Project projectData, bool isFromFtm = false)
        {
            // Without a sync database there is nothing to remove, so the whole project is ignored
            // rather than failing.
            if (!IsSyncDataBaseExists())
                return;

            if (isFromFtm)
            {
                dataProvider.SyncFactDeleteProvider.DeleteAll();
            }

            foreach (Person personData in projectData.People)
            {
                // A deleted person is handed whole to DeletePerson, which removes that person's
                // facts, relationships, notes, citations and media references itself. The
                // per-child loops therefore run only for people that remain.
                if (personData.Operation == OperationType.Delete)
                {
                    DeletePerson(personData.AmtId);
                }
                else
                {
                    // The person's note mapping is removed only when a note is present and is
                    // itself marked Delete; a missing note is not an error.
                    if (personData.Note != null && personData.Note.Operation == OperationType.Delete)
                        dataProvider.SyncNoteProvider.DeleteNoteByAmtId(personData.Note.AmtId);

                    foreach (Fact factData in personData.Facts)
                    {
                        // A private fact loses its mapping exactly as a deleted one does.
                        if (factData.Operation == OperationType.Delete || factData.IsPrivate)
                        {
                            long ftmOwnerId;
                            // The fact's owner is the person's FTM id, which must parse as a long.
                            // If the person Id is not numeric, each of that person's facts is
                            // skipped and no exception is raised.
                            if (!long.TryParse(personData.Id, out ftmOwnerId))
                                continue;

                            DeleteFact(factData.AmtId, ftmOwnerId, false);
                        }
                    }

                    foreach (Relationship relationshipData in personData.Relationships)
                    {
                        if (relationshipData.Operation == OperationType.Delete)
                        {
                            // Relationships are removed by their AMT id and ClientId here, whereas
                            // DeletePerson passes the FTM id it read from the relationship
                            // mapping.
                            DeleteRelationship(relationshipData.AmtId, relationshipData.ClientId);
                        }
                    }

                    foreach (Citation citationData in personData.Citations)
                    {
                        // A deleted or private citation is removed whole. Its individual
                        // references are examined only for citations that remain and only when
                        // References is not null.
                        if (citationData.Operation == OperationType.Delete || citationData.IsPrivate)
                        {
                            DeleteCitation(citationData.AmtId);
                        }
                        else if (citationData.References != null)
                        {
                            foreach (CitationReference citationRefData in citationData.References)
                            {
                                if (citationRefData.Operation == OperationType.Delete)
                                {
                                    DeleteCitationReference(citationRefData.AmtId);
                                }
                            }
                        }
                    }

                    // Each kind of sub-reference on an artifact is removed with its own OwnerType.
                    // A sub-reference whose owner id does not parse as a long is passed over.
                    foreach (ArtifactReference refData in personData.Artifacts)
                    {
                        foreach (FactReference factRefData in refData.FactReferences)
                        {
                            long factId;
                            if (factRefData.Operation == OperationType.Delete && long.TryParse(factRefData.FactId, out factId))
                            {
                                DeleteArtifactReferences(refData.AmtId, factId, OwnerType.Fact);
                            }
                        }

                        foreach (CitationReference citationRefData in refData.CitationReferences)
                        {
                            long citId;
                            if (citationRefData.Operation == OperationType.Delete && long.TryParse(citationRefData.CitationId, out citId))
                            {
                                DeleteArtifactReferences(refData.AmtId, citId, OwnerType.Citation);
                            }
                        }

                        foreach (PersonReference personRefData in refData.PersonReferences)
                        {
                            long ftmPersonId;
                            if (personRefData.Operation == OperationType.Delete && long.TryParse(personRefData.Id, out ftmPersonId))
                            {
                                DeleteArtifactReferences(refData.AmtId, ftmPersonId, OwnerType.Person);
                            }
                        }
                    }
                }
            }

            // Sources, like facts, citations and repositories, are unmapped when private as well
            // as when deleted. Artifacts and crop rectangles are unmapped only when deleted.
            foreach (Source sourceData in projectData.Sources)
            {
                if (sourceData.Operation == OperationType.Delete || sourceData.IsPrivate)
                {
                    DeleteSource(sourceData.AmtId);
                }
            }

            foreach (Artifact artifactData in projectData.Artifacts)
            {
                if (artifactData.Operation == OperationType.Delete)
                {
                    DeleteArtifact(artifactData.AmtId);
                }
            }

            foreach (Repository repositoryData in projectData.Repositories)
            {
                if (repositoryData.Operation == OperationType.Delete || repositoryData.IsPrivate)
                {
                    DeleteRepository(repositoryData.AmtId);
                }
            }

            // Null entries in CropRects are skipped. A crop is identified by its own AMT id
            // together with its preferred media id.
            foreach (CropRect cropData in projectData.CropRects)
            {
                if (cropData != null && cropData.Operation == OperationType.Delete)
                {
                    DeleteCrop(cropData.AmtId, cropData.AmtPreferredMediaId);
                }
            }
        }

        /// <summary>
        /// Returns early when there is no sync database or when the AMT id has no FTM mapping.
        /// Otherwise it removes every dependent mapping keyed by the person's FTM id, and deletes
        /// the person row itself last, after its dependents.
        /// </summary>
        public void DeletePerson(string amtId)
        {
            if (!IsSyncDataBaseExists())
                return;

            long ftmPersonId = dataProvider.SyncPersonProvider.GetPersonFtmId(amtId);
            // A zero FTM id means the AMT id has no person mapping, so there is nothing to
            // cascade.
            if (ftmPersonId == 0)
                return;

            // Facts
            List<DataObjects.Fact> personFacts = GetFtmFacts(ftmPersonId);
            // Each fact goes through the DeleteFact overload that takes the fact object, so any
            // per-fact cleanup inside that helper runs for every fact.
            if (personFacts != null)
            {
                foreach (DataObjects.Fact factData in personFacts)
                {
                    DeleteFact(factData);
                }
            }

            // WebLinks
            dataProvider.SyncWeblinkProvider.DeleteItemsByOwner(ftmPersonId);

            // Relationships
            var relationships = dataProvider.SyncRelationshipProvider.GetRelationshipsByPersonIdOrOtherId(ftmPersonId, ftmPersonId);
            // The query just before passes ftmPersonId as both ids, so relationships where this
            // person is on either side are returned and removed.
            if (relationships != null)
            {
                foreach (DataObjects.Relationship relationshipData in relationships)
                {
                    DeleteRelationship(relationshipData.AmtID, relationshipData.FtmID);
                }
            }

            // Note
            dataProvider.SyncNoteProvider.DeleteNoteBy(ftmPersonId, 0, false);
            // DeleteNoteBy is called once with each value of its last argument, with 0 as the
            // second argument, so note rows of both kinds selected by that flag are removed for
            // this owner.
            dataProvider.SyncNoteProvider.DeleteNoteBy(ftmPersonId, 0, true);

            // Citations
            var citations = GetCitationsByPerson(ftmPersonId);
            if (citations != null)
            {
                foreach (DataObjects.Citation citation in citations)
                {
                    // Citations use the object overload of DeleteCitation, as facts do, rather
                    // than the AMT-id overload used by DeleteMappings.
                    DeleteCitation(citation);
                }
            }

            // Media
            dataProvider.SyncArtifactReferenceProvider.DeleteByPersonFtmId(ftmPersonId);

            //FactDeletes
            dataProvider.SyncFactDeleteProvider.DeleteItemsByOwner(ftmPersonId);

            //Person
            dataProvider.SyncPersonProvider.DeletePerson(ftmPersonId);
        }

        #region Mappings Import

        /// <summary>
        /// A null dataProvider makes this a no-op. On failure the transaction is rolled back and
        /// the exception is swallowed, so the caller cannot tell whether the mappings were cleared.
        /// </summary>
        public void ClearMappings()
        {
            if (dataProvider == null)
                return;

            // Commit and Rollback both run inside the using block, so the transaction is disposed
            // whichever path is taken.
            using (var trans = dataProvider.BeginTransaction())
            {
                try
                {
                    this.dataProvider.SyncStateProvider.ClearMappings();
                    trans.Commit();
                }
                catch (Exception)
                {
                    trans.Rollback();
                }
            }
        }

        /// <summary>
        /// Converts current/total to a whole percentage and raises the event only when that
        /// percentage exceeds _lastProgress. This keeps reported values rising and drops repeats.
        /// For example, current 25 and total 200 give 12.5, which Convert.ToInt32 rounds to even,
        /// giving 12.
        /// </summary>
        private void ReportImportMappingsProgress(long current, long total)
        {
            // A zero total would divide by zero, so it is excluded. When current reaches total
            // nothing is reported, although 999 of 1000 still rounds up to 100.
            if (MappingsImportProgress != null && total > 0 && total > current)
            {
                try
                {
                    var progress = Convert.ToInt32((((double)current) / total) * 100);
                    // _lastProgress is only ever raised here, never lowered, so a later import
                    // reports nothing until the percentage passes the last value stored.
                    if (progress > _lastProgress && progress <= 100)
                    {
                        _lastProgress = progress;
                        // Any exception from the conversion or from an event handler is swallowed
                        // below, so progress reporting cannot abort an import.
                        this.OnMappingsImportProgress(_lastProgress);
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Runs per-person jobs in a fixed order: FamilySearch id, relationship notes, fact notes,
        /// citation notes and research note. It then maps artifact notes. No transaction is used,
        /// so work done before an exception stays applied.
        /// </summary>
        public void ImportFtmOnlyDataMappings(Project project)
        {
            try
            {
                foreach (Person personData in project.People)
                {
                    if (personData.Operation == OperationType.Delete)
                        continue;

                    // A non-numeric person Id throws here and reaches the outer catch, ending the
                    // import for all remaining people.
                    long ftmPersonId = long.Parse(personData.Id);

                    #region Job 2-A Pedigree/TIM Changes New/Exist FTMs
                    // The FamilySearch id is changed only for people already present in the tree
                    // data.
                    if (personData.FamilySearch != null)
                    {
                        string treeFsId = null;
                        var treePerson = this.dataProvider.SyncPersonProvider.GetDataPerson(ftmPersonId);
                        if (treePerson != null)
                        {
                            bool fsIdChanged = false;
                            // With a Delete operation, treeFsId stays null, so the stored id is
                            // cleared. A different incoming id replaces the stored one, and an
                            // equal id causes no update at all.
                            if (personData.FamilySearch.Operation == OperationType.Delete)
                            {
                                fsIdChanged = true;
                            }
                            else if (!personData.FamilySearch.FamilySearchId.Equals(treePerson.Item2)) // Item2 = fsId
                            {
                                fsIdChanged = true;
                                treeFsId = personData.FamilySearch.FamilySearchId;
                            }

                            if (fsIdChanged)
                            {
                                // A failed update is logged with the person and the incoming id,
                                // and the loop carries on; it is not rethrown like other errors in
                                // this method.
                                try
                                {
                                    this.dataProvider.SyncPersonProvider.UpdateFamilySearchId(ftmPersonId, treeFsId);
                                }
                                catch (Exception ex)
                                {
                                    SyncLog.AddLogEntry("Person: " + personData.ToString("f"));
                                    SyncLog.AddLogEntry("FamilySearchId: " + personData.FamilySearch.FamilySearchId);
                                    SyncLog.AddLogEntry(ex, "Mapping import error.");
                                }
                            }
                        }
                    }
                    #endregion

                    #region Job 2-B person-to-person relationship role/rtft fix-up
                    // A relationship note is mapped only when the relationship is not deleted, has
                    // a ClientId, and parses from its AMT id to a role other than None.
                    foreach (Relationship relationship in personData.Relationships)
                    {
                        if (relationship.Operation == OperationType.Delete)
                            continue;
                        if (string.IsNullOrEmpty(relationship.ClientId))
                            continue;

                        RelationshipComposite r = new RelationshipComposite();
                        r.ParseAmtRelationship(relationship.AmtId);
                        if (r.Role == Role.None)
                            continue;

                        if (relationship.RtfNote != null
                            && !string.IsNullOrEmpty(relationship.RtfNote.AmtId)
                            && !string.IsNullOrEmpty(relationship.RtfNote.Id)
                            && relationship.RtfNote.Operation != OperationType.Delete
                            && !relationship.RtfNote.SkipMapping)
                        {
                            Note note = relationship.RtfNote;
                            // UpdateNote receives the note's OwnerId plus the person and the
                            // owning object, here the relationship.
                            UpdateNote(note, note.OwnerId, personData, relationship);
                        }
                    }                    
                    #endregion

                    #region Job 2-E Facts notes mapping
                    // Fact notes pass the same five filters as relationship notes, and a failing
                    // filter simply moves on to the next fact.
                    foreach (Fact fact in personData.Facts)
                    {
                        if (fact.Operation == OperationType.Delete)
                            continue;

                        if (fact.RtfNote == null)
                            continue;
                        else if (string.IsNullOrEmpty(fact.RtfNote.AmtId))
                            continue;
                        else if (string.IsNullOrEmpty(fact.RtfNote.Id))
                            continue;
                        else if (fact.RtfNote.Operation == OperationType.Delete)
                            continue;
                        else if (fact.RtfNote.SkipMapping)
                            continue;

                        Note note = fact.RtfNote;
                        UpdateNote(note, note.OwnerId, personData, fact);
                    }
                    #endregion

                    #region Job 2-F Citations notes mapping
                    foreach (Citation citation in personData.Citations)
                    {
                        if (citation.Operation == OperationType.Delete)
                            continue;

                        if (citation.RtfNote == null)
                            continue;
                        else if (string.IsNullOrEmpty(citation.RtfNote.AmtId))
                            continue;
                        else if (string.IsNullOrEmpty(citation.RtfNote.Id))
                            continue;
                        else if (citation.RtfNote.Operation == OperationType.Delete)
                            continue;
                        else if (citation.RtfNote.SkipMapping)
                            continue;
                        // Unlike fact notes, a citation note that already has an FTM mapping is
                        // skipped, so existing mappings are not updated again.
                        if (dataProvider.SyncNoteProvider.GetItemFtmId(citation.RtfNote.AmtId) != null)
                            continue;

                        Note note = citation.RtfNote;
                        UpdateNote(note, note.OwnerId, personData, citation);
                    }
                    #endregion

                    #region Job 2-C TaskConfigData notes mapping
                    // The research note is owned by the person, so the person is passed both as
                    // the person and as the owning object.
                    if (personData.ResearchNote != null)
                    {
                        if (!string.IsNullOrEmpty(personData.ResearchNote.AmtId)
                            && !string.IsNullOrEmpty(personData.ResearchNote.Id)
                            && personData.ResearchNote.Operation != OperationType.Delete
                            && !personData.ResearchNote.SkipMapping)
                        {
                            Note note = personData.ResearchNote;
                            UpdateNote(note, note.OwnerId, personData, personData);
                        }
                    }
                    #endregion
                }

                // Artifact notes are not tied to a person, so UpdateNote receives null for the
                // person.
                foreach (var artifactData in project.Artifacts)
                {
                    if (artifactData.Operation == OperationType.Delete)
                        continue;

                    #region Job 2-D Artifact notes mapping
                    if (artifactData.RtfNote != null)
                    {
                        // These continues skip to the next artifact; because the note is the only
                        // work in this loop body, the effect is the same as skipping the note.
                        if (string.IsNullOrEmpty(artifactData.RtfNote.AmtId))
                            continue;
                        else if (string.IsNullOrEmpty(artifactData.RtfNote.Id))
                            continue;
                        else if (artifactData.RtfNote.Operation == OperationType.Delete)
                            continue;
                        else if (artifactData.RtfNote.SkipMapping)
                            continue;

                        Note note = artifactData.RtfNote;
                        UpdateNote(note, note.OwnerId, null, artifactData);
                    }
                    #endregion
                }
            }
            catch (Exception e)
            {
                // The failure is kept in Error for the caller, and the bare throw rethrows it with
                // its original stack trace.
                this.Error = e;
                throw;
            }
        }

        /// <summary>
        /// All person, fact and citation references for the project are added in one transaction,
        /// which commits only after every person is processed. Any exception rolls back everything
        /// added, sets Error and rethrows.
        /// </summary>
        public void ImportMediaReferenceMappings(Project project)
        {
            using (var trans = dataProvider.BeginTransaction())
            {
                try
                {
                    foreach (Person personData in project.People)
                    {
                        if (personData.Operation == OperationType.Delete)
                            continue;

                        // A person Id that is not numeric throws here, and the throw rolls back
                        // every reference added in this transaction.
                        long ftmOwnerId = Int64.Parse(personData.Id);
                        foreach (ArtifactReference refData in personData.Artifacts)
                        {
                            // References that are deleted or flagged SkipMapping add nothing for
                            // any of their person, fact or citation sub-references.
                            if (refData.Operation == OperationType.Delete)
                                continue;
                            if (refData.SkipMapping)
                                continue;

                            foreach (PersonReference personRefData in refData.PersonReferences)
                            {
                                if (personRefData.Operation == OperationType.Delete)
                                    continue;
                                // The existence check keeps a repeated import from adding the same
                                // person reference twice. For a person reference, both the owner
                                // id and the item id are the person's FTM id.
                                if (!dataProvider.SyncArtifactReferenceProvider.Exists(refData.AmtId, ftmOwnerId, (int)SyncManager.OwnerType.Person))
                                {
                                    try
                                    {
                                        // Person references are keyed by the person Id, whereas
                                        // fact and citation references below are keyed by their
                                        // ClientId.
                                        dataProvider.SyncArtifactReferenceProvider.AddArtifactReference(personData.Id, refData.AmtId, (int)ftmOwnerId, (int)ftmOwnerId, (int)OwnerType.Person, personRefData.CreateDate, personRefData.UpdateDate);
                                    }
                                    catch (Exception)
                                    {
                                        // The logged details identify the failing reference, and
                                        // the rethrow reaches the outer catch, which rolls back
                                        // the whole transaction.
                                        SyncLog.AddLogEntry("Person: " + personData.ToString("f"));
                                        SyncLog.AddLogEntry("Artifact: " + refData.ToString("f"));
                                        SyncLog.AddLogEntry("PRef: " + personRefData.ToString("f"));
                                        throw;
                                    }
                                }
                            }
                            // Fact references need a ClientId. FactComposite parses the fact's id
                            // out of it, and a non-numeric result throws and rolls back all
                            // references added so far.
                            foreach (FactReference factRefData in refData.FactReferences)
                            {
                                if (factRefData.Operation == OperationType.Delete)
                                    continue;
                                if (string.IsNullOrEmpty(factRefData.ClientId))
                                    continue;

                                FactComposite f = new FactComposite();
                                f.ParseFact(factRefData.ClientId);
                                long ftmFactId = Int64.Parse(f.Id);

                                // For facts and citations, the existence check also includes the
                                // ClientId, unlike the person check, which uses only the AMT id,
                                // the owner id and the type.
                                if (!dataProvider.SyncArtifactReferenceProvider.Exists(refData.AmtId, factRefData.ClientId, ftmFactId, (int)SyncManager.OwnerType.Fact))
                                {
                                    try
                                    {
                                        dataProvider.SyncArtifactReferenceProvider.AddArtifactReference(factRefData.ClientId, refData.AmtId, (int)ftmOwnerId, (int)ftmFactId, (int)OwnerType.Fact, factRefData.CreateDate, factRefData.UpdateDate);
                                    }
                                    catch (Exception)
                                    {
                                        SyncLog.AddLogEntry("Person: " + personData.ToString("f"));
                                        SyncLog.AddLogEntry("Artifact: " + refData.ToString("f"));
                                        SyncLog.AddLogEntry("ARef: " + factRefData.ToString("f"));
                                        throw;
                                    }
                                }
                            }

                            // Citation references follow the same steps as fact references, with
                            // CitationComposite supplying the citation id that is recorded as the
                            // item id under the person's owner id.
                            foreach (CitationReference citRefData in refData.CitationReferences)
                            {
                                if (citRefData.Operation == OperationType.Delete)
                                    continue;
                                if (string.IsNullOrEmpty(citRefData.ClientId))
                                    continue;

                                CitationComposite c = new CitationComposite();
                                c.ParseCitation(citRefData.ClientId);
                                long ftmCitationId = Int64.Parse(c.Id);

                                if (!dataProvider.SyncArtifactReferenceProvider.Exists(refData.AmtId, citRefData.ClientId, ftmCitationId, (int)SyncManager.OwnerType.Citation))
                                {
                                    try
                                    {
                                        dataProvider.SyncArtifactReferenceProvider.AddArtifactReference(citRefData.ClientId, refData.AmtId, (int)ftmOwnerId, (int)ftmCitationId, (int)OwnerType.Citation, citRefData.CreateDate, citRefData.UpdateDate);
                                    }
                                    catch (Exception)
                                    {
                                        SyncLog.AddLogEntry("Person: " + personData.ToString("f"));
                                        SyncLog.AddLogEntry("Artifact: " + refData.ToString("f"));
                                        SyncLog.AddLogEntry("CRef: " + citRefData.ToString("f"));
                                        throw;
                                    }
                                }
                            }
                        }
                    }

                    // Commit is reached only when no reference in the whole project threw.
                    trans.Commit();
                }
                catch (Exception e)
                {
                    trans.Rollback();
                    this.Error = e;
                    throw;
                }
            }

        }

        #endregion
    }
}
