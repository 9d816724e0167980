using System;
using System.Data.SQLite;
using System.Collections.Generic;
using Ionic.Zip;
using System.Xml.Serialization;

using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.CompositeUI.Utility;
using Microsoft.Practices.CompositeUI.EventBroker;

using Artifact = FTM.Sync.Data.Artifact;
using Citation = FTM.Sync.Data.Citation;
using Event = FTM.Sync.Data.Event;
using Fact = FTM.Sync.Data.Fact;
using FTM.Sync.Data;
using Note = FTM.Sync.Data.Note;
using Person = FTM.Sync.Data.Person;
using Identity = FTM.Sync.Data.Identity;
using AmtID = FTM.Sync.Data.AmtID;
using Relationship = FTM.Sync.Data.Relationship;
using Source = FTM.Sync.Data.Source;
using Repository = FTM.Sync.Data.Repository;

using FTM.Data.DF.Comparator;
using FTM.Data.DF.DbAdapters;
using FTM.Data.DF.DbProviders;
using FTM.Data.DF.DbSerializers;
using FTM.Data.DF.DbSerializers.Constraints;
using FTM.Data.DF.DbSerializers.Filters;
using FTM.Data.DF.Sync;
using FTM.Data.DF.Sync.DataObjects;
using FTM.Data.DF.Utils;
using FTM.Shared;
using FTM.Shared.Controls;
using FTM.Sync.Mapping;
using FTM.Sync.Shared;
using ProviderType = FTM.Data.DF.Sync.ProviderType;
using SyncException = FTM.Data.DF.Sync.SyncException;
using FTM.Data.DF.DbProviders.Filters;
using FTM.Services.Data;
using TaldaTor.Shared.Services;
using Microsoft.Win32;
using FamilyTreeManager.Presentation;
using FTM.Data.DB;
using FTM.Data.NextDB;
using Sync.BRATAVO;


namespace FTM.Sync.Manager
{
    public partial class SyncManager : IDisposable
    {
        public void ImportMappings(Project project, bool isPreValidateImport = false)
        {
            // The total counts only top-level items. Relationships, facts, citations and
            // references nested in a person do not advance progress. For example, 10 people, 2
            // artifacts, 3 sources and 1 repository give a total of 16 steps.
            var total = project.People.Count + project.Artifacts.Count + project.Sources.Count + project.Repositories.Count;
            long processed = 0;
            try
            {
                foreach (var person in project.People)
                {
                    ReportImportMappingsProgress(++processed, total);
                    if (person.Operation != OperationType.Remove && !person.SkipMapping)
                    {
                        // A person without an Id cannot be keyed locally. It is logged and
                        // skipped, but it still counts toward progress.
                        if (string.IsNullOrEmpty(person.Id))
                        {
                            SyncLog.AddLogEntry("Person: " + person.ToString("f"));
                            continue;
                        }

                        // A non-numeric Id throws here. The outer catch wraps it, and the whole
                        // import stops.
                        var personFtmId = long.Parse(person.Id);

                        // A new mapping is written only for operations other than Update. An
                        // Update for an unmapped person adds nothing.
                        var nAddPerson = person.Operation != OperationType.Update;
                        var newPerson = new PersonEntity();

                        var addedPerson = dataProvider.SyncPersonProvider.GetPersonAmtId(personFtmId);

                        // check if exists already
                        if (addedPerson == null)
                        {
                            if (person.Operation != OperationType.Update)
                            {
                                newPerson.createDate = DateTime.UtcNow;
                                newPerson.amtId = person.AmtId;
                                newPerson.ftmId = long.Parse(person.Id);
                            }
                        }
                        // update AmtId if not equal
                        else if (isPreValidateImport && newPerson.amtId != person.AmtId)
                        {
                            newPerson.amtId = person.AmtId;
                        }
                        else nAddPerson = false;

                        // Every failure inside the person loop except note failures is logged with
                        // context, then rethrown as ImportMappingsException. The first bad item
                        // ends the import.
                        if (nAddPerson)
                        {
                            try
                            {
                                newPerson.modifyDate = DateTime.UtcNow;
                                dataProvider.SyncPersonProvider.AddPerson(newPerson.ftmId, newPerson.amtId, newPerson.familySearchId, newPerson.createDate, newPerson.modifyDate);
                            }
                            catch (Exception ex)
                            {
                                SyncLog.AddLogEntry("Person: " + person.ToString("f"));
                                throw new ImportMappingsException("Add Person", ex);
                            }
                        }

                        // Only relationships depend on this flag. Facts, citations, the note and
                        // artifact references below sit outside this block, so they are written in
                        // pre-validate mode as well.
                        if (!isPreValidateImport)
                        {
                            //Relationships
                            foreach (Relationship relat in person.Relationships)
                            {
                                if (relat.Operation != OperationType.Remove && !string.IsNullOrEmpty(relat.ClientId))
                                {
                                    var relationshipComposite = new RelationshipComposite();
                                    relationshipComposite.ParseAmtRelationship(relat.AmtId);

                                    // Relationships whose role is AttachedPerson are never mapped.
                                    if (relationshipComposite.Role != Role.AttachedPerson)
                                    {
                                        if (relat.ClientId != null)
                                        {
                                            try
                                            {
                                                // The bad AmtId is repaired before the lookup below,
                                                // so that the lookup can find the corrected row
                                                // instead of adding a second one. A failed repair is
                                                // only logged, and the import carries on.
                                                if (dataProvider.SyncRelationshipProvider.UpdateRelationshipWithBadAmtId(relat.AmtId, relat.ClientId))
                                                {
                                                    SyncLog.AddLogEntry("Wrong Relationship AmtId detected! Person: " + person.ToString("f") + " Relationship: " + relat.ToString("f"));
                                                }
                                            }
                                            catch (Exception ex)
                                            {
                                                SyncLog.AddLogEntry(ex, "Couldn't fix AmtId");
                                            }
                                        }
                                        // The lookup matches on either id, so a relationship known
                                        // under only one of them is not added again.
                                        var relationship = dataProvider.SyncRelationshipProvider.GetRelationshipForAmtIdOrFtmId(relat.AmtId, relat.ClientId);
                                        if (relationship == null)
                                        {
                                            var compositeRel = new RelationshipComposite();
                                            compositeRel.ParseFtmRelationship(relat.ClientId);

                                            relationship = new FTM.Data.DF.Sync.DataObjects.Relationship()
                                            {
                                                FtmID = relat.ClientId,
                                                AmtID = relat.AmtId,
                                                Type = (int)relat.Role,
                                                PersonID = long.Parse(compositeRel.Source),
                                                OtherID = long.Parse(compositeRel.Target),
                                                OwnerID = long.Parse(compositeRel.Id),
                                                CreatedTime = relat.CreateDate,
                                                ModifiedTime = relat.UpdateDate
                                            };
                                            try
                                            {
                                                dataProvider.SyncRelationshipProvider.AddRelationship(relationship);
                                            }
                                            catch (Exception ex)
                                            {
                                                SyncLog.AddLogEntry("Person: " + person.ToString("f"));
                                                SyncLog.AddLogEntry("Relationship: " + relat.ToString("f"));
                                                throw new ImportMappingsException("Add Relationship", ex);
                                            }
                                        }
                                    }
                                }
                            }
                        }

                            // Facts
                            foreach (Fact resFact in person.Facts)
                            {
                                if (resFact.Operation != OperationType.Remove && !resFact.SkipMapping && !resFact.IsPrivate
                                    && !string.IsNullOrEmpty(resFact.ClientId) && !string.IsNullOrEmpty(resFact.AmtId))
                                {
                                    {
                                        try
                                        {
                                            // The fact is added only when the bad-id repair
                                            // changed nothing and the ClientId has no AmtId mapped
                                            // yet. This keeps a second import of the same project
                                            // from duplicating facts.
                                            if (!dataProvider.SyncFactProvider.UpdateFactWithBadFtmId(
                                                    resFact.ClientId
                                                    , resFact.AmtId
                                                    , personFtmId
                                                    , resFact.CreateDate, resFact.UpdateDate))
                                                if (string.IsNullOrEmpty(dataProvider.SyncFactProvider.GetFactAmtId(resFact.ClientId)))
                                                    dataProvider.SyncFactProvider.AddFact(
                                                        resFact.ClientId
                                                        , resFact.AmtId
                                                        , personFtmId
                                                        , resFact.CreateDate
                                                        , resFact.UpdateDate);
                                        }
                                        catch (Exception ex)
                                        {
                                            SyncLog.AddLogEntry("Person: " + person.ToString("f"));
                                            SyncLog.AddLogEntry("Fact: " + resFact.ToString("f"));
                                            throw new ImportMappingsException("Add Fact", ex);
                                        }
                                    }
                                }
                            }

                            //Citations
                            foreach (Citation resCit in person.Citations)
                            {
                                if (resCit.Operation != OperationType.Remove && !resCit.SkipMapping)
                                {
                                    // A citation missing either id cannot be mapped. It is logged
                                    // and skipped together with its references.
                                    if (string.IsNullOrEmpty(resCit.AmtId) || string.IsNullOrEmpty(resCit.ClientId))
                                    {
                                        SyncLog.AddLogEntry("(Empty Citation) Person: " + person.ToString("f"));
                                        SyncLog.AddLogEntry("(Empty Citation) Citation: " + resCit.ToString("f"));
                                        continue;
                                    }

                                    long citationLocalId = 0;
                                    bool isClientIdFixed = false;
                                    var clientCitationId = dataProvider.SyncCitationProvider.GetItemAmtId(resCit.ClientId);
                                    var amtCitatitonId = dataProvider.SyncCitationProvider.GetItemFtmId(resCit.AmtId);

                                    // There are three cases. If neither id is mapped, the citation
                                    // is added. If only the ClientId is mapped on an Add, its
                                    // stored FtmId is repaired. Otherwise the existing local id is
                                    // looked up by AmtId, and the references below use it.
                                    if (string.IsNullOrEmpty(clientCitationId) && string.IsNullOrEmpty(amtCitatitonId))
                                    {
                                        var citationComposite = new CitationComposite();
                                        citationComposite.ParseCitation(resCit.ClientId);

                                        // A citation ClientId without an owner part belongs to the
                                        // person being processed.
                                        var ownerId = string.IsNullOrEmpty(citationComposite.OwnerId) ? personFtmId : long.Parse(citationComposite.OwnerId);
                                        citationLocalId = long.Parse(citationComposite.Id);
                                        try
                                        {
                                            dataProvider.SyncCitationProvider.AddCitation(
                                            resCit.ClientId
                                            , resCit.AmtId
                                            , citationLocalId
                                            , ownerId
                                            , resCit.CreateDate, resCit.UpdateDate);
                                        }
                                        catch (Exception ex)
                                        {
                                            SyncLog.AddLogEntry("Person: " + person.ToString("f"));
                                            SyncLog.AddLogEntry("Citation: " + resCit.ToString("f"));
                                            throw new ImportMappingsException("Add Citation", ex);
                                        }
                                    }
                                    else if (resCit.Operation == OperationType.Add
                                        && !string.IsNullOrEmpty(clientCitationId)
                                        && string.IsNullOrEmpty(amtCitatitonId))//case: this citation was created by mergeWith2, and its client id is bad
                                    {
                                        isClientIdFixed = true;
                                        var citationComposite = new CitationComposite();
                                        citationComposite.ParseCitation(resCit.ClientId);

                                        var ownerId = string.IsNullOrEmpty(citationComposite.OwnerId) ? personFtmId : long.Parse(citationComposite.OwnerId);
                                        citationLocalId = long.Parse(citationComposite.Id);

                                        try
                                        {
                                            dataProvider.SyncCitationProvider.UpdateCitationWithBadFtmId(resCit.AmtId, resCit.ClientId, citationLocalId, ownerId);
                                        }
                                        catch (Exception ex)
                                        {
                                            SyncLog.AddLogEntry("Person: " + person.ToString("f"));
                                            SyncLog.AddLogEntry("Citation: " + resCit.ToString("f"));
                                            throw new ImportMappingsException("Update Citation With Bad FtmId", ex);
                                        }
                                    }
                                    else
                                    {
                                        citationLocalId = dataProvider.SyncCitationProvider.GetCitationId(resCit.AmtId);
                                    }

                                    foreach (CitationReference resCRef in resCit.References)
                                    {
                                        if (resCRef.Operation != OperationType.Remove
                                            && !resCRef.SkipMapping
                                            && !string.IsNullOrEmpty(resCRef.AmtId)
                                            && !string.IsNullOrEmpty(resCRef.ClientId))
                                        {
                                            // This holds the FtmId found for the AmtId despite its
                                            // name. A null result means the AmtId is not mapped
                                            // yet.
                                            var referenceAmtId = dataProvider.SyncCitationReferenceProvider.GetItemFtmId(resCRef.AmtId);

                                            if (referenceAmtId == null && resCRef.ClientId != null)
                                            {
                                                // The AmtId is unknown, but the ClientId is already
                                                // mapped under another AmtId. The stored AmtId is
                                                // repaired to the incoming one, and referenceAmtId
                                                // becomes non-null, so no duplicate row is added
                                                // below. A failed repair is only logged.
                                                referenceAmtId = dataProvider.SyncCitationReferenceProvider.GetItemAmtId(resCRef.ClientId);
                                                if (referenceAmtId != null)
                                                {

                                                    SyncLog.AddLogEntry("Wrong Citation Reference AmtId detected! Person: " + person.ToString("f") + " Citation: " + resCit.ToString("f") + "Reference: " + resCRef.ToString("f"));
                                                    SyncLog.AddLogEntry("Fix AmtId: original-" + referenceAmtId + ", new-" + resCRef.AmtId);
                                                    try
                                                    {

                                                        dataProvider.SyncCitationReferenceProvider.UpdateCitationReferenceWithBadAmtId(resCRef.ClientId, resCRef.AmtId);
                                                    }
                                                    catch (Exception ex)
                                                    {
                                                        SyncLog.AddLogEntry(ex, "Couldn't fix AmtId");
                                                    }
                                                }
                                            }

                                            if (referenceAmtId == null)
                                            {
                                                var citReference = new CitationReferenceComposite();
                                                citReference.ParseReference(resCRef.ClientId);

                                                // PersonId and FactId must parse as numbers. A
                                                // malformed reference ClientId throws, and the outer
                                                // catch reports it.
                                                var personId = long.Parse(citReference.PersonId);
                                                var factId = long.Parse(citReference.FactId);

                                                try
                                                {
                                                    dataProvider.SyncCitationReferenceProvider.AddCitationReference(resCRef.ClientId, resCRef.AmtId, factId, personId, citationLocalId, resCRef.CreateDate, resCRef.UpdateDate);
                                                }
                                                catch (Exception ex)
                                                {
                                                    // Adding the reference failed, probably because a
                                                    // mapping already exists for the same citation, fact
                                                    // and person. If the incoming reference does not
                                                    // point at the person only on AMT, but the stored
                                                    // one does, the stored one is replaced by the
                                                    // incoming one. Any other failure is logged and
                                                    // rethrown.
                                                    bool hasChanged = false;

                                                    if (!IsCitationReferenceToPersonOnlyOnAMT(resCRef.AmtId))
                                                    {
                                                        string theAmtId = dataProvider.SyncCitationReferenceProvider.GetCitationAmtId(citationLocalId, factId, personId);
                                                        if (theAmtId != null && IsCitationReferenceToPersonOnlyOnAMT(theAmtId))
                                                        {
                                                            dataProvider.SyncCitationReferenceProvider.DeleteByAmtId(theAmtId);
                                                            dataProvider.SyncCitationReferenceProvider.AddCitationReference(resCRef.ClientId, resCRef.AmtId, factId, personId, citationLocalId, resCRef.CreateDate, resCRef.UpdateDate);
                                                            hasChanged = true;
                                                        }
                                                    }
                                                    if (!hasChanged)
                                                    {
                                                        SyncLog.AddLogEntry("Person: " + person.ToString("f"));
                                                        SyncLog.AddLogEntry("Citation: " + resCit.ToString("f"));
                                                        SyncLog.AddLogEntry("Reference: " + resCRef.ToString("f"));
                                                        throw new ImportMappingsException("Add Citation Reference", ex);
                                                    }
                                                }
                                            }
                                            else if (isClientIdFixed)
                                            {
                                                try
                                                {
                                                    dataProvider.SyncCitationReferenceProvider.UpdateCitationReference(
                                                        resCRef.AmtId
                                                        , resCRef.ClientId
                                                        , citationLocalId);
                                                }
                                                catch (Exception ex)
                                                {
                                                    SyncLog.AddLogEntry("Person: " + person.ToString("f"));
                                                    SyncLog.AddLogEntry("Citation: " + resCit.ToString("f"));
                                                    SyncLog.AddLogEntry("Reference: " + resCRef.ToString("f"));
                                                    throw new ImportMappingsException("Update Citation Reference", ex);
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            // Notes
                            if (person.Note != null && !string.IsNullOrEmpty(person.Note.AmtId) && !string.IsNullOrEmpty(person.Note.Id) && person.Note.Operation != OperationType.Remove)
                            {
                                Note note = person.Note;
                                // The note's own OwnerId is passed as the owner id, and the person
                                // is used both for logging context and as the owner object.
                                UpdateNote(note, note.OwnerId, person, person);
                            }

                            // Artifacts

                            var artifactReferenceProvider = dataProvider.SyncArtifactReferenceProvider;

                            foreach (var artifact in person.Artifacts)
                            {
                                if (artifact.Operation != OperationType.Remove && !artifact.SkipMapping)
                                {
                                    foreach (var personRef in artifact.PersonReferences)
                                    {
                                        // Type 1 is used here for references to the person. The
                                        // person's own id is passed both as the owner and as the
                                        // referenced item. The casts to int truncate ids above
                                        // Int32.MaxValue.
                                        if (personRef.Operation != OperationType.Remove && !artifactReferenceProvider.Exists(artifact.AmtId, personFtmId, 1))
                                        {
                                            try
                                            {
                                                artifactReferenceProvider.AddArtifactReference(person.Id, artifact.AmtId, (int)personFtmId, (int)personFtmId, 1, personRef.CreateDate, personRef.UpdateDate);
                                            }
                                            catch (Exception ex)
                                            {
                                                SyncLog.AddLogEntry("Person: " + person.ToString("f"));
                                                SyncLog.AddLogEntry("Artifact: " + artifact.ToString("f"));
                                                SyncLog.AddLogEntry("PRef: " + personRef.ToString("f"));
                                                throw new ImportMappingsException("Add Artifact Reference", ex);
                                            }
                                        }
                                    }

                                    // Type 2 is used for fact references. The fact id comes from
                                    // the composite ClientId, and long.Parse throws on a
                                    // non-numeric part, which aborts the import through the outer
                                    // catch.
                                    foreach (var factRef in artifact.FactReferences)
                                    {
                                        if (factRef.Operation != OperationType.Remove && !string.IsNullOrEmpty(factRef.ClientId))
                                        {
                                            var factComposite = new FactComposite();
                                            factComposite.ParseFact(factRef.ClientId);
                                            var factId = long.Parse(factComposite.Id);

                                            if (!artifactReferenceProvider.Exists(artifact.AmtId, factRef.ClientId, factId, 2))
                                            {
                                                try
                                                {
                                                    artifactReferenceProvider.AddArtifactReference(factRef.ClientId, artifact.AmtId, (int)personFtmId, (int)factId, 2, factRef.CreateDate, factRef.UpdateDate);
                                                }
                                                catch (Exception ex)
                                                {
                                                    SyncLog.AddLogEntry("Person: " + person.ToString("f"));
                                                    SyncLog.AddLogEntry("Artifact: " + artifact.ToString("f"));
                                                    SyncLog.AddLogEntry("ARef: " + factRef.ToString("f"));
                                                    throw new ImportMappingsException("AddArtifactReference", ex);
                                                }
                                            }
                                        }
                                    }

                                    // Type 3 is used for citation references, with the citation id
                                    // taken from the composite ClientId.
                                    foreach (var citationRef in artifact.CitationReferences)
                                    {
                                        if (citationRef.Operation != OperationType.Remove && !string.IsNullOrEmpty(citationRef.ClientId))
                                        {
                                            var citationComposite = new CitationComposite();
                                            citationComposite.ParseCitation(citationRef.ClientId);
                                            var citationId = long.Parse(citationComposite.Id);

                                            if (!artifactReferenceProvider.Exists(artifact.AmtId, citationRef.ClientId, citationId, 3))
                                            {
                                                try
                                                {
                                                    artifactReferenceProvider.AddArtifactReference(citationRef.ClientId, artifact.AmtId, (int)personFtmId, (int)citationId, 3, citationRef.CreateDate, citationRef.UpdateDate);
                                                }
                                                catch (Exception ex)
                                                {
                                                    SyncLog.AddLogEntry("Person: " + person.ToString("f"));
                                                    SyncLog.AddLogEntry("Artifact: " + artifact.ToString("f"));
                                                    SyncLog.AddLogEntry("CRef: " + citationRef.ToString("f"));
                                                    throw new ImportMappingsException("Add Artifact Reference", ex);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                    }
                }

                // Repositories
                foreach (var repository in project.Repositories)
                {
                    ReportImportMappingsProgress(++processed, total);
                    // GetRepositoryFtmId returns 0 for an AmtId that is not mapped. Only those
                    // repositories are added, so running the import again does not duplicate them.
                    if (repository.Operation != OperationType.Remove && !repository.SkipMapping && !string.IsNullOrEmpty(repository.AmtId)
                        && dataProvider.SyncRepositoryProvider.GetRepositoryFtmId(repository.AmtId) == 0)
                    {
                        try
                        {
                            // long.Parse throws on a missing or non-numeric ClientId, and the
                            // failure is reported as "Add Repository".
                            dataProvider.SyncRepositoryProvider.AddRepository(long.Parse(repository.ClientId), repository.AmtId, repository.CreateDate, repository.UpdateDate);
                        }
                        catch (Exception ex)
                        {
                            SyncLog.AddLogEntry("Repository: " + repository.ToString("f"));
                            throw new ImportMappingsException("Add Repository", ex);
                        }
                    }
                }

                // Sources
                foreach (var source in project.Sources)
                {
                    ReportImportMappingsProgress(++processed, total);
                    // As with repositories, 0 means the source's AmtId has no mapping yet.
                    if (source.Operation != OperationType.Remove && !source.SkipMapping && !string.IsNullOrEmpty(source.AmtId)
                        && dataProvider.SyncSourceProvider.GetSourceFtmId(source.AmtId) == 0)
                    {
                        try
                        {
                            dataProvider.SyncSourceProvider.AddSource(long.Parse(source.ClientId), source.AmtId, source.CreateDate, source.UpdateDate);
                        }
                        catch (Exception ex)
                        {
                            SyncLog.AddLogEntry("Source: " + source.ToString("f"));
                            throw new ImportMappingsException("Add Source", ex);
                        }
                    }
                }

                // Artifacts
                foreach (var artifact in project.Artifacts)
                {
                    ReportImportMappingsProgress(++processed, total);
                    // The check is on Id, but ClientId and AmtId are what get stored. A null FtmId
                    // lookup means the artifact is unmapped.
                    if (artifact.Operation != OperationType.Remove && artifact.Id != null
                        && dataProvider.SyncArtifactProvider.GetItemFtmId(artifact.AmtId) == null)
                    {
                        try
                        {
                            var result = 0L;
                            // A Size that is missing or not numeric is stored as 0 instead of
                            // failing the artifact.
                            long.TryParse(artifact.Size, out result);
                            dataProvider.SyncArtifactProvider.AddArtifact(artifact.ClientId, artifact.AmtId, result, artifact.CreateDate, artifact.UpdateDate);
                        }
                        catch (Exception ex)
                        {
                            SyncLog.AddLogEntry("Artifact: " + artifact.ToString("f"));
                            throw new ImportMappingsException("Add Artifact", ex);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The failure is kept in Error for callers that inspect the manager afterwards. It
                // is also rethrown, wrapping any inner ImportMappingsException once more.
                Error = ex;
                throw new ImportMappingsException("Import Mappings", ex);
            }
        }

        /// <summary>
        /// This repairs or adds the note mapping. Unlike the other mappings, failures here are
        /// logged and swallowed, so a bad note never aborts the import.
        /// </summary>
        private void UpdateNote(Note note, long ownerId, Person person, object owner)
        {
            var noteIsUpdated = false;

            Action<Exception> reportException = (e) =>
            {
                if (person != null)
                    SyncLog.AddLogEntry("Person: " + person.ToString("f"));
                if (owner != null)
                    SyncLog.AddLogEntry(owner.GetType().Name + ": " + owner);
                SyncLog.AddLogEntry("Note: " + note.ToString("f"));
                SyncLog.AddLogEntry(e, "Mapping import error.");
            };

            try
            {
                // A failure here is silently discarded, and ChangeNoteAmtId is tried next. Only a
                // failure of that second call is logged.
                noteIsUpdated = dataProvider.SyncNoteProvider.UpdateNoteWithBadAmtId(ownerId, (int)note.OwnerType, note.IsResearchNote, note.AmtId, note.Id);
            }
            catch
            {
                try
                {
                    noteIsUpdated = dataProvider.SyncNoteProvider.ChangeNoteAmtId(note.Id, note.AmtId);
                }
                catch (Exception ex)
                {
                    reportException(ex);
                }
            }

            // The note is added when neither update touched a row, or when both threw.
            if (!noteIsUpdated)
            {
                try
                {
                    dataProvider.SyncNoteProvider.AddNote(note.AmtId, note.Id, ownerId, (int)note.OwnerType, note.IsResearchNote, note.IsPrivate, note.CreateDate, note.UpdateDate);
                }
                catch (Exception ex)
                {
                    reportException(ex);
                }
            }
        }

        /// <summary>
        /// This runs the bulk import on the provider's connection inside one transaction. Any
        /// exception rolls back every mapping written so far and is rethrown unchanged.
        /// </summary>
        public void ImportMappingsBulk(Project project)
        {
            using (var transaction = dataProvider.BeginTransaction())
            {
                try
                {
                    dataProvider.ExecuteAction(conn => ImportMappingsBulk(conn, project));
                    transaction.Commit();
                }
                catch
                {
                    // The rollback runs before the rethrow, so the sync database is left as it was
                    // before the call.
                    transaction.Rollback();
                    throw;
                }
            }
        }
    }
}
