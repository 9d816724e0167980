/*
 * Keeps the local sync mapping tables in step with the ids the remote service assigns, stored
 * through the shared `dataProvider`. `CombineMappings` works only in memory: it copies remote ids
 * from a returned mapping project onto the objects of an upload project, matching them by
 * `ClientId`. The `Import*` methods write key-to-remote-id dictionaries into the sync store for
 * persons, facts, citations, sources, repositories and artifacts. Most of those database methods
 * log the failing entry and throw `ImportMappingsException` at the first provider error, so later
 * entries in the same call are not processed. The rest of the file clears `IsTemplate` markers,
 * keeps a list of unsupported media excluded from upload, and deletes person, relationship or fact
 * mappings.
 */
using System;
using System.Collections.Generic;
using System.Linq;


using FTM;
using FTM.Sync.Data;
using FTM.Sync.Mapping;
using ArtifactReference = FTM.Sync.Data.ArtifactReference;
using Citation = FTM.Sync.Data.Citation;
using CitationReference = FTM.Sync.Data.CitationReference;
using Fact = FTM.Sync.Data.Fact;
using Person = FTM.Sync.Data.Person;
using Repository = FTM.Sync.Data.Repository;
using Source = FTM.Sync.Data.Source;
using Weblink = FTM.Sync.Data.Weblink;
using Artifact = FTM.Sync.Data.Artifact;
using FTM.Sync.Manager.Helpers;
using FTM.Sync.Shared;
using FTM.Data.NextDB;

using System.Data.SQLite;
using FTM.Shared;
using System.Data;
using FTM.Data.DB;
using FTM.Data;
using FTM.Data.DF.Sync;
using FTM.Data.DF.Utils;
using TaldaTor.Shared;
using MediaStatus = FTM.Data.DF.Sync.DataObjects.MediaStatus;

namespace FTM.Sync.Manager
{
    public partial class SyncManager : IDisposable
    {

        /// <summary>
        /// Walks the upload project and, for each item with a counterpart in `newMappings`, copies
        /// that counterpart's `AmtId` onto it. Persons and their notes, facts, weblinks, citations,
        /// citation references and artifact references are handled first, then project-level
        /// repositories and sources. The result is true when any looked-up item had no counterpart.
        /// For example, if an added person with ClientId "7" is absent from `newMappings.People`,
        /// the result is true and none of that person's children are remapped.
        /// </summary>
        public bool CombineMappings(Project ftmUpload, Project newMappings, Project amtDownload)
        {
            // A missing project returns false with nothing changed, the same result as a run where
            // every item matched.
            if (ftmUpload == null || newMappings == null || amtDownload == null)
                return false;
            bool entryAdded = false;

            if (ftmUpload.People != null && ftmUpload.People.Count > 0)
            {
                // new/updated persons
                foreach (Person person in ftmUpload.People)
                {
                    // A deleted person has no new remote id to receive, so its children are
                    // skipped as well.
                    if (person.Operation == OperationType.Delete)
                        continue;

                    // Matching is by `ClientId` only. If several mapping persons share one, the
                    // first one wins.
                    Person newPerson = newMappings.People.Where(p => p.ClientId == person.ClientId).FirstOrDefault();
                    if (newPerson != null)
                    {
                        // An updated person keeps the remote id it already has. It is overwritten
                        // only when the person is new or has no id yet.
                        if (person.Operation == OperationType.Add || string.IsNullOrEmpty(person.AmtId))
                            person.AmtId = newPerson.AmtId;
                    }
                    else
                    {
                        // Without a counterpart there is no `newPerson` to read child ids from, so
                        // the whole person is skipped after flagging the miss.
                        entryAdded = true;
                        continue;
                    }

                    // The note id is copied only when both sides carry a note and the ids differ.
                    if (person.Note != null && newPerson.Note != null && person.Note.AmtId != newPerson.Note.AmtId)
                        person.Note.AmtId = newPerson.Note.AmtId;
                    // Only facts marked Add whose `AmtId` is the empty string take part; a null
                    // `AmtId` does not match that filter. The filter is copied to a list before
                    // the loop sets `AmtId` on the facts.
                    if (person.Facts != null && person.Facts.Count > 0)
                    {
                        // new person's facts
                        foreach (Fact fact in person.Facts.Where(f => f.AmtId == "" && f.Operation == OperationType.Add).ToList())
                        {
                            Fact newFact = newPerson.Facts.Where(f => f.ClientId == fact.ClientId).FirstOrDefault();
                            if (newFact != null)
                            {
                                fact.AmtId = newFact.AmtId;
                            }
                            else
                            {
                                entryAdded = true;
                                continue;
                            }
                        }
                    }
                    // Only weblinks marked Add are remapped; updated or deleted weblinks keep
                    // their current id.
                    if (person.Weblinks != null && person.Weblinks.Count > 0)
                    {
                        // new person's weblinks
                        foreach (Weblink weblink in person.Weblinks)
                        {
                            if (weblink.Operation == OperationType.Add)
                            {
                                Weblink newWeblink = newPerson.Weblinks.Where(w => w.ClientId == weblink.ClientId).FirstOrDefault();
                                if (newWeblink != null)
                                {
                                    weblink.AmtId = newWeblink.AmtId;
                                }
                                else
                                {
                                    entryAdded = true;
                                    continue;
                                }
                            }
                        }
                    }
                    // Every citation except deleted ones is looked up. Its own id is replaced only
                    // when it was added, but its references are scanned in either case.
                    if (person.Citations != null && person.Citations.Count > 0)
                    {
                        // new/updated person's citations
                        foreach (Citation cite in person.Citations)
                        {
                            if (cite.Operation == OperationType.Delete)
                                continue;

                            Citation newCitation = newPerson.Citations.Where(c => c.ClientId == cite.ClientId).FirstOrDefault();
                            if (newCitation != null)
                            {
                                if (cite.Operation == OperationType.Add)
                                {
                                    // remap citation
                                    cite.AmtId = newCitation.AmtId;
                                }

                                // An updated citation can still hold newly added references, so
                                // each Add reference is matched by its own `ClientId` inside the
                                // matching citation.
                                foreach (CitationReference cRef in cite.References)
                                {
                                    if (cRef.Operation == OperationType.Add)
                                    {
                                        CitationReference newCitationRef = newCitation.References.Where(r => r.ClientId == cRef.ClientId).FirstOrDefault();
                                        if (newCitationRef != null)
                                        {
                                            cRef.AmtId = newCitationRef.AmtId;
                                        }
                                        else
                                        {
                                            entryAdded = true;
                                            continue;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Artifact references point to persons, citations and facts that may have just
                    // received ids, so they are filled in from `newPerson`.
                    if (person.Artifacts != null && person.Artifacts.Count > 0)
                    {
                        // artifacts
                        foreach (ArtifactReference aRef in person.Artifacts)
                        {
                            if (aRef.PersonReferences != null && aRef.PersonReferences.Count > 0)
                            {
                                foreach (PersonReference pRef in aRef.PersonReferences)
                                {
                                    // Any person reference without an id gets the current person's
                                    // new id, whichever person it named before.
                                    if (string.IsNullOrEmpty(pRef.AmtId))
                                    {
                                        pRef.AmtId = newPerson.AmtId;
                                    }
                                }
                            }

                            if (aRef.CitationReferences != null && aRef.CitationReferences.Count > 0)
                            {
                                foreach (CitationReference cRef in aRef.CitationReferences)
                                {
                                    if (cRef.Operation == OperationType.Add && string.IsNullOrEmpty(cRef.AmtId))
                                    {
                                        // The reference's `Id`, not its `ClientId`, is compared
                                        // with the citation's `ClientId`. An unmatched reference
                                        // is counted as a miss.
                                        Citation citation = newPerson.Citations.Where(c => c.ClientId == cRef.Id).FirstOrDefault();
                                        if (citation != null)
                                        {
                                            cRef.AmtId = citation.AmtId;
                                        }
                                        else
                                        {
                                            entryAdded = true;
                                            continue;
                                        }
                                    }
                                }
                            }
                            if (aRef.FactReferences != null && aRef.FactReferences.Count > 0)
                            {
                                foreach (FactReference fRef in aRef.FactReferences)
                                {
                                    if (fRef.Operation == OperationType.Add && string.IsNullOrEmpty(fRef.AmtId))
                                    {
                                        // Fact references are resolved the same way, comparing
                                        // `fRef.Id` with the fact's `ClientId` in the person's new
                                        // facts.
                                        Fact fact = newPerson.Facts.Where(f => f.ClientId == fRef.Id).FirstOrDefault();
                                        if (fact != null)
                                        {
                                            fRef.AmtId = fact.AmtId;
                                        }
                                        else
                                        {
                                            entryAdded = true;
                                            continue;
                                        }
                                    }
                                }
                            }

                        }
                    }
                }
            }

            // Repositories and sources sit at project level, outside persons. Only those marked
            // Add are remapped, using the matching lists of `newMappings`.
            if (ftmUpload.Repositories != null && ftmUpload.Repositories.Count > 0)
            {
                // new/updated repositories
                foreach (Repository repo in ftmUpload.Repositories)
                {
                    if (repo.Operation == OperationType.Add)
                    {
                        Repository newRepo = newMappings.Repositories.Where(r => r.ClientId == repo.ClientId).FirstOrDefault();
                        if (newRepo != null)
                        {
                            repo.AmtId = newRepo.AmtId;
                        }
                        else
                        {
                            entryAdded = true;
                            continue;
                        }
                    }
                }
            }

            if (ftmUpload.Sources != null && ftmUpload.Sources.Count > 0)
            {
                // new/updated sources
                foreach (Source src in ftmUpload.Sources)
                {
                    if (src.Operation == OperationType.Add)
                    {
                        Source newSrc = newMappings.Sources.Where(s => s.ClientId == src.ClientId).FirstOrDefault();
                        if (newSrc != null)
                        {
                            src.AmtId = newSrc.AmtId;
                        }
                        else
                        {
                            entryAdded = true;
                            continue;
                        }
                    }
                }
            }

            // The flag reports unmatched items only. It is not set for items that were remapped
            // successfully.
            return entryAdded;
        }


        /// <summary>
        /// Delegates the check to `SyncManagerReverseMapping` and returns its result unchanged.
        /// </summary>
        private static string CheckClientId(string clientId)
        {
            return SyncManagerReverseMapping.CheckClientId(clientId);

        }

        /// <summary>
        /// Records a local mapping for each artifact whose remote id is not yet linked to a local
        /// id. When the artifact's `ClientId` has no remote id in the store, a new row is added.
        /// Otherwise the existing row for that `ClientId` is updated to the new remote id. The row
        /// values come from the artifact itself, including its own `CreateDate` and `UpdateDate`.
        /// </summary>
        public void ImportArtifactMapping(List<Artifact> newArtifacts, DateTime createDate, DateTime updateDate)
        {
            if (newArtifacts == null || newArtifacts.Count == 0)
                return;

            foreach (Artifact artifact in newArtifacts)
            {
                // Artifacts already mapped by remote id are skipped, so running the import twice
                // does not add duplicate rows.
                if (!string.IsNullOrEmpty(artifact.AmtId) && dataProvider.SyncArtifactProvider.GetItemFtmId(artifact.AmtId) == null)
                {
                    if (!string.IsNullOrEmpty(artifact.ClientId))
                    {
                        string amtId = dataProvider.SyncArtifactProvider.GetItemAmtId(artifact.ClientId);
                        long size;
                        // An unparsable size leaves `size` at 0. For example, "12ab" is stored as
                        // 0 and does not raise an error.
                        long.TryParse(artifact.Size, out size);
                        if (string.IsNullOrEmpty(amtId))
                        {
                            try
                            {
                                // add it locally to the Sync db
                                dataProvider.SyncArtifactProvider.AddArtifact(artifact.ClientId, artifact.AmtId, size, artifact.Wid, artifact.Name, artifact.Date?.Value, artifact.Description, artifact.AmtWidth, artifact.AmtHeight, artifact.CreateDate, artifact.UpdateDate);
                            }
                            catch (System.Exception ex)
                            {
                                // The whole artifact is logged in its "f" format before the
                                // failure is rethrown, which stops processing of the remaining
                                // artifacts.
                                SyncLog.AddLogEntry(string.Format("Artifact: {0}", artifact.ToString("f")));
                                throw new ImportMappingsException("Add Artifact", ex);
                            }
                        }
                        else
                        {
                            try
                            {
                                dataProvider.SyncArtifactProvider.UpdateArtifactAmtIDForClientID(artifact.ClientId, artifact.AmtId, size, artifact.Wid, artifact.Name, artifact.Date?.Value, artifact.Description, artifact.AmtWidth, artifact.AmtHeight, artifact.CreateDate, artifact.UpdateDate);
                            }
                            catch (System.Exception ex)
                            {
                                SyncLog.AddLogEntry(string.Format("Artifact: {0}", artifact.ToString("f")));
                                throw new ImportMappingsException("Add-Update Artifact", ex);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each key is a local repository id in text form and each value is its remote id. A row is
        /// added only when the remote id is non-empty and not yet mapped, which the provider
        /// reports as local id 0.
        /// </summary>
        public void ImportRepositoryMapping(Dictionary<string, string> repoGidAMT, DateTime createDate, DateTime updateDate)
        {
            // repository gid -> amt
            foreach (KeyValuePair<string, string> entry in repoGidAMT)
            {
                if (!string.IsNullOrEmpty(entry.Value) && dataProvider.SyncRepositoryProvider.GetRepositoryFtmId(entry.Value) == 0) // only add if not there yet
                {
                    try
                    {
                        // `long.Parse` runs inside the try, so a non-numeric key is logged and
                        // rethrown as `ImportMappingsException` like any provider error.
                        dataProvider.SyncRepositoryProvider.AddRepository(long.Parse(entry.Key), entry.Value, createDate, updateDate, (int)OperationType.Add);
                    }
                    catch (System.Exception ex)
                    {
                        SyncLog.AddLogEntry("Repository adding problem: " + entry.Key + " / " + entry.Value);
                        throw new ImportMappingsException("Add (ImportRepositoryMapping) Repository", ex);
                    }
                }
            }
        }

        /// <summary>
        /// Clears the template flag for each remote id in order. The first failure is logged and
        /// rethrown, and the remaining ids are left untouched.
        /// </summary>
        public void SetRepositoryIsTemplateToNull(List<string> amtIdList)
        {
            foreach (var amtId in amtIdList)
            {
                try
                {
                    dataProvider.SyncRepositoryProvider.SetIsTemplateToNull(amtId);
                }
                catch (System.Exception ex)
                {
                    SyncLog.AddLogEntry("Repository set IsTemplate to Null problem, amtId: " + amtId);
                    throw new ImportMappingsException("(SetRepositoryIsTemplateToNull) Repository", ex);
                }
            }
        }


        /// <summary>
        /// Citation counterpart of the repository method above, with the same stop-at-first-failure
        /// behaviour.
        /// </summary>
        public void SetCitationsIsTemplateToNull(List<string> amtIdList)
        {
            foreach (string amtId in amtIdList)
            {
                try
                {
                    dataProvider.SyncCitationProvider.SetIsTemplateToNull(amtId);
                }
                catch (System.Exception ex)
                {
                    SyncLog.AddLogEntry($"Citation set IsTemplate to Null problem, amtId: {amtId}" );
                    throw new ImportMappingsException("(SetCitationsIsTemplateToNull) Citation", ex);
                }
            }
        }


        /// <summary>
        /// Source counterpart of the same pattern, with the same stop-at-first-failure behaviour.
        /// </summary>
        public void SetSourceIsTemplateToNull(List<string> amtIdList)
        {
            foreach (string amtId in amtIdList)
            {
                try
                {
                    dataProvider.SyncSourceProvider.SetIsTemplateToNull(amtId);
                }
                catch (System.Exception ex)
                {
                    SyncLog.AddLogEntry($"Source set IsTemplate to Null problem, amtId: {amtId}");
                    throw new ImportMappingsException("(SetSourceIsTemplateToNull) Source", ex);
                }
            }
        }

        /// <summary>
        /// Clears the flag on the person row, then looks up the person's local id and clears the
        /// flag on every fact that person owns.
        /// </summary>
        public void SetPersonAndFactsIsTemplateToNull(List<string> amtIdList)
        {
            foreach (var amtId in amtIdList)
            {
                try
                {
                    dataProvider.SyncPersonProvider.SetIsTemplateToNull(amtId);
                    long ftmId = dataProvider.SyncPersonProvider.GetPersonFtmId(amtId);
                    // A person with no local id, reported as 0 or less, has no owned facts to
                    // clear.
                    if (ftmId > 0)
                    {
                        dataProvider.SyncFactProvider.SetFactIsTemplateToNullByOwner(ftmId);
                    }
                }
                catch (System.Exception ex)
                {
                    SyncLog.AddLogEntry("Person set IsTemplate to Null problem, amtId: " + amtId);
                    throw new ImportMappingsException("(SetPersonAndFactsIsTemplateToNull) Person", ex);
                }
            }
        }

        /// <summary>
        /// Adds a source mapping for each non-empty remote id not yet known. If the key is a local
        /// source id that already carries some other remote id, that row is updated instead of a
        /// second row being added.
        /// </summary>
        public void ImportSourceMapping(Dictionary<string, string> sourceGidAMT, DateTime createDate, DateTime updateDate)
        {
            foreach (KeyValuePair<string, string> entry in sourceGidAMT)
            {
                if (!string.IsNullOrEmpty(entry.Value) && dataProvider.SyncSourceProvider.GetSourceFtmId(entry.Value) == 0) // only add if not there yet
                {

                    var entryKey = entry.Key;

                    string searchAmtID = string.Empty;
                    // When the key is not numeric, `searchAmtID` stays empty and the add branch is
                    // taken. There `long.Parse` then fails, and the failure is logged and
                    // rethrown.
                    if (long.TryParse(entryKey, out long newId))
                    {
                        searchAmtID = dataProvider.SyncSourceProvider.GetSourceAmtId(newId);
                    }

                    if (string.IsNullOrEmpty(searchAmtID))
                    {
                        try
                        {
                            dataProvider.SyncSourceProvider.AddSource(long.Parse(entryKey), entry.Value, createDate, updateDate, (int)OperationType.Add);
                        }
                        catch (System.Exception ex)
                        {
                            SyncLog.AddLogEntry("Source adding problem: " + entry.Key + " / " + entry.Value);
                            throw new ImportMappingsException("Add (ImportSourceMapping) Source", ex);
                        }
                    }
                    else
                    {
                        try
                        {
                            // `newId` is the key parsed above; this branch is reached only when
                            // that parse succeeded.
                            dataProvider.SyncSourceProvider.UpdateSourceByFTMID(newId, entry.Value, createDate, updateDate);
                        }
                        catch (System.Exception ex)
                        {
                            SyncLog.AddLogEntry("Source adding problem: " + entry.Key + " / " + entry.Value);
                            throw new ImportMappingsException("Add-UpdateByFtmID (ImportSourceMapping) Source", ex);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Ensures the person rows that own citations exist first, then adds citation mappings.
        /// Citation keys are composite values that `CitationComposite` splits into an owner id and
        /// a citation id.
        /// </summary>
        public void ImportCitationsMapping(Dictionary<string, string> personGidAMT, Dictionary<string, string> citationsGidAMT, DateTime createDate, DateTime updateDate)
        {
            // add person if there is not already one there
            if (personGidAMT?.Count > 0)
            {
                foreach (KeyValuePair<string, string> entry in personGidAMT)
                {
                    long ftmId;
                    if (long.TryParse(entry.Key, out ftmId))
                    {
                        // Keys that parse to 0 are skipped, and persons that already have a remote
                        // id are left as they are.
                        if (ftmId != 0) // only add if not there yet
                        {
                            if (dataProvider.SyncPersonProvider.GetPersonAmtId(ftmId) == null)
                            {
                                try
                                {
                                    dataProvider.SyncPersonProvider.AddPerson(ftmId, entry.Value, null, createDate, updateDate, (int)OperationType.Add);
                                }
                                catch (System.Exception ex)
                                {
                                    SyncLog.AddLogEntry("Person adding problem: " + entry.Key + " / " + entry.Value);
                                    throw new ImportMappingsException("Add (ImportCitationsMapping) Person", ex);
                                }
                            }
                        }
                    }
                }
            }

            foreach (KeyValuePair<string, string> entry in citationsGidAMT)
            {
                if (!string.IsNullOrEmpty(entry.Value))
                {
                    string existingAmtID = dataProvider.SyncCitationProvider.GetItemAmtId(entry.Key);
                    string existingFtmID = dataProvider.SyncCitationProvider.GetItemFtmId(entry.Value);
                    // Checking both directions keeps either the local key or the remote id from
                    // being mapped twice.
                    if (string.IsNullOrEmpty(existingAmtID) && string.IsNullOrEmpty(existingFtmID))
                    {
                        CitationComposite parser = new CitationComposite();
                        parser.ParseCitation(entry.Key);

                        // Both parts of the parsed key must be numeric, because they are stored as
                        // the citation's id and owner.
                        if (long.TryParse(parser.OwnerId, out long owner) && long.TryParse(parser.Id, out long id))
                        {
                            try
                            {
                                dataProvider.SyncCitationProvider.AddCitation(entry.Key, entry.Value, id, owner, createDate, updateDate, (int)OperationType.Add);
                            }
                            catch (System.Exception ex)
                            {
                                SyncLog.AddLogEntry("Citation adding problem: " + entry.Key + " / " + entry.Value);
                                throw new ImportMappingsException("Add (ImportCitationsMapping) Citation", ex);
                            }
                        }
                        else
                        {
                            // A key that cannot be parsed is only logged. Unlike provider
                            // failures, it does not stop the import.
                            SyncLog.AddLogEntry("Citation adding problem (Can't parse Key): " + entry.Key + " / " + entry.Value);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds missing person mappings the same way as the citation import. Then it maps each fact
        /// by its composite key, whose owner part must be a numeric local person id.
        /// </summary>
        public void ImportPersonAndFactMapping(Dictionary<string, string> personGidAMT, Dictionary<string, string> factGidAMT, DateTime createDate, DateTime updateDate)
        {
            // person
            if (personGidAMT != null)
            {
                foreach (KeyValuePair<string, string> entry in personGidAMT)
                {
                    long ftmId;
                    if (long.TryParse(entry.Key, out ftmId))
                    {
                        if (ftmId != 0) // only add if not there yet
                        {
                            if (dataProvider.SyncPersonProvider.GetPersonAmtId(ftmId) == null)
                            {
                                try
                                {
                                    dataProvider.SyncPersonProvider.AddPerson(ftmId, entry.Value, null, createDate, updateDate, (int)OperationType.Add);
                                }
                                catch (System.Exception ex)
                                {
                                    SyncLog.AddLogEntry("Person adding problem: " + entry.Key + " / " + entry.Value);
                                    throw new ImportMappingsException("Add (ImportPersonAndFactMapping) Person", ex);
                                }
                            }
                        }
                    }
                }
            }

            // facts
            if (factGidAMT != null)
            {
                foreach (KeyValuePair<string, string> entry in factGidAMT)
                {
                    if (!string.IsNullOrEmpty(entry.Value))
                    {
                        string amtId = entry.Value;
                        string gId = entry.Key;
                        try
                        {
                            FactComposite fact = new FactComposite();
                            // A fact key that `FactComposite` cannot parse, or one with a
                            // non-numeric owner, is skipped without being logged.
                            if (fact.ParseFact(gId))
                            {
                                if (!string.IsNullOrEmpty(fact.Owner) && long.TryParse(fact.Owner, out long ownerId))
                                {
                                    // An existing row is first repaired in place by the key. A new
                                    // row is added only when that reports false and no remote id
                                    // is stored for the key yet.
                                    if (!dataProvider.SyncFactProvider.UpdateFactWithBadFtmId(gId, amtId, ownerId, createDate, updateDate))
                                    {
                                        if (string.IsNullOrEmpty(dataProvider.SyncFactProvider.GetFactAmtId(gId)))
                                        {
                                            dataProvider.SyncFactProvider.AddFact(gId, amtId, ownerId, createDate, updateDate, (int)OperationType.Add);
                                        }
                                    }
                                }
                            }
                        }
                        catch (System.Exception ex)
                        {
                            SyncLog.AddLogEntry("Person fact adding problem: " + entry.Key + "/" + entry.Value);
                            throw new ImportMappingsException("Add (ImportFactMapping) Fact", ex);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clears the template flag in all five stores one after another, with no transaction and
        /// no error handling. A failure stops the sequence part-way.
        /// </summary>
        public void BulkClearIsTeplate()
        {
            dataProvider.SyncPersonProvider.ClearAllIsTeplate();
            dataProvider.SyncFactProvider.ClearAllIsTeplate();
            dataProvider.SyncRepositoryProvider.ClearAllIsTeplate();
            dataProvider.SyncSourceProvider.ClearAllIsTeplate();
            dataProvider.SyncCitationProvider.ClearAllIsTeplate();
        }

        /// <summary>
        /// Moves the mappings of a citation that was replicated under a new local id. Only rows of
        /// the old citation owned by `personId` are repointed to `newFtmId` and `citationId`. Then
        /// each reference of the old citation for that person is rewritten with a composite id
        /// rebuilt from the new citation id, the person and the reference's fact id.
        /// </summary>
        public void UpdateReplicatedCitation(int personId, string newFtmId, int oldCitationId, int citationId)
        {
            var items = dataProvider.SyncCitationProvider.GetCitations(oldCitationId);
            foreach (var c in items)
            {
                if (c.OwnerID == personId)
                {
                    dataProvider.SyncCitationProvider.UpdateCitationWithBadFtmId(c.AmtID, newFtmId, citationId, personId);
                }
            }

            // after the citation, update the citation reference to match the new one
            var citationRefs = dataProvider.SyncCitationReferenceProvider.GetCitationReferences(oldCitationId, personId);
            if (citationRefs != null)
            {
                foreach (var citationRef in citationRefs)
                {
                    string compFtmId = SyncTransforms.Default.GetCitationReferenceCompositeId(citationId, personId, citationRef.FactId);
                    dataProvider.SyncCitationReferenceProvider.UpdateCitationReference(compFtmId, citationRef.AmtId, citationRef.FactId, personId, citationId);
                }

            }
        }

        /// <summary>
        /// Add ftmMediaId to exclude from uplod list
        /// </summary>
        /// <param name="ftmMediaId"></param>
        public void IgnoreUnsupportedMedia(int ftmMediaId)
        {
            // Inserts an Unsupported media row only when the check reports false. That check also
            // reports true when the provider is missing or the lookup fails, so no row is inserted
            // in those cases.
            if (!IsMediaUnsupported(ftmMediaId))
            {
                try
                {
                    // Apart from the status and the local media id, the row holds empty strings
                    // and nulls.
                    DataProvider.SyncMediaProvider.InsertMedia(String.Empty, MediaStatus.Unsupported, String.Empty, null, ftmMediaId, null, null);

                }
                catch (Exception ex)
                {
                    // Insert failures are only logged, so callers cannot tell whether the item was
                    // excluded.
                    SyncLog.AddLogEntry(ex, "Can't ignore unsupported media");
                }
            }
        }

        /// <summary>
        /// Check if unsupported media item is located in uplod exclude list
        /// </summary>
        /// <param name="ftmMediaId"></param>
        public bool IsMediaUnsupported(int ftmMediaId)
        {
            // With no media provider, the item counts as unsupported and so stays excluded from
            // upload.
            if(DataProvider?.SyncMediaProvider == null)
            {
                return true;
            }
            try
            {
                var mediaEntity = DataProvider.SyncMediaProvider.GetMediaByFtmId(ftmMediaId);
                // A media id with no row yields false, so only a row stored with status
                // Unsupported counts.
                return mediaEntity?.Status == MediaStatus.Unsupported;

            }
            catch (Exception ex)
            {
                SyncLog.AddLogEntry($"Can't get ignore unsupported media {ftmMediaId}");
                // Lookup errors are also treated as unsupported. When in doubt, the item is kept
                // off the upload list.
                return true;
            }
        }

        /// <summary>
        /// Remove ftmMediaId from uplod exclude list
        /// </summary>
        /// <param name="ftmMediaId"></param>
        public void RemoveFromUnsupportedList(int ftmMediaId)
        {
            // Removal is attempted only when the check reports the item as excluded. Removal
            // failures are logged and swallowed.
            if(!IsMediaUnsupported(ftmMediaId))
            {
                return;
            }
            
            try
            {
                DataProvider.SyncMediaProvider.RemoveMediaItem(ftmMediaId);
            }
            catch (Exception ex)
            {
                SyncLog.AddLogEntry(ex, "Can't ignore unsupported media");
            }
        }

        public void Cancel()
        {
            // Only sets this instance's `_cancelHandled` field; nothing else here reacts to it.
            _cancelHandled = true;
        }

        public void MakeRecoverIfNeed()
        {
        }

        /// <summary>
        /// Clears both server-time markers and saves the settings. Any failure, in either reading
        /// or saving, is silently ignored.
        /// </summary>
        private void MakeSuccessRestore()
        {
            try
            {
                FtmSyncSetting settings = GetSettings();
                settings.CrashUpdateByAncServerTime = string.Empty;
                settings.StartUpdateByAncServerTime = string.Empty;
                SetSetting(settings);
            }
            catch
            {
            }
        }


        public void RemovePersonMappings(long personId)
        {
            // The person's relationship, fact and note mappings are deleted before the person row,
            // inside one transaction, so either all four deletions are committed or none are.
            using (IDQTransaction transaction = dataProvider.BeginTransaction())
            {
                try
                {
                    this.dataProvider.SyncRelationshipProvider.DeleteRelationshipsByPersonId(personId);
                    this.dataProvider.SyncFactProvider.DeleteFactsForPerson(personId);
                    this.dataProvider.SyncNoteProvider.DeleteNoteBy(personId, 0, false);
                    this.dataProvider.SyncPersonProvider.DeletePerson(personId);

                    transaction.Commit();
                }
                catch (Exception)
                {
                    // After the rollback the exception is swallowed, and the caller is not told
                    // the removal failed.
                    transaction.Rollback();
                }
            }
        }

        /// <summary>
        /// A single deletion by relationship id, without a transaction or error handling.
        /// </summary>
        public void RemoveRelationshipMappings(long relationshipId)
        {
            this.dataProvider.SyncRelationshipProvider.DeleteRelationshipByID(relationshipId);
        }

        /// <summary>
        /// A single deletion by fact id, without a transaction or error handling.
        /// </summary>
        public void RemoveFactMappings(long factId)
        {
            this.dataProvider.SyncFactProvider.DeleteFactByFactID(factId);
        }


        #region properties

        public Exception DownloadException { get; set; }

        #endregion
    }
}
