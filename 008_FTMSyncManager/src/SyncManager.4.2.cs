using System;
using System.Collections.Concurrent;

using Ionic.Zip;
using System.Diagnostics;

using Microsoft.Practices.CompositeUI;

using FTM.Data.DF;

using FTM.Shared;
using FTM.Services.Data;
using FTM.Services.Data.Client;

using FTM.Sync;
using FTM.Sync.Data;
using FTM.Sync.Mapping;
using FTM.Sync.Shared;
using FTM.Data.DF.Sync;
using FTM.Services.Data.Proxy;

namespace FTM.Sync.Manager {
    public partial class SyncManager : IDisposable {

        #region Mapping Data

        /// <summary>
        /// Clear the FTM mappings. This must be done before downloading a change
        /// </summary>
        public void ClearMappings() {
            // Without a data provider this does nothing. A failed clear is rolled back and not
            // rethrown, so callers cannot tell it failed and sync goes on with the old mappings.
            if (dataProvider != null) {
                using (var transaction = dataProvider.BeginTransaction()) {
                    try {
                        this.dataProvider.SyncStateProvider.ClearMappings();

                        transaction.Commit();
                    } catch (Exception) {
                        transaction.Rollback();
                    }
                }
            }
        }

        /// <summary>
        /// Raises the import progress event only with percentages that keep rising, so listeners
        /// never see progress go backwards or repeat.
        /// </summary>
        private void ReportImportMappingsProgress(long current, long total) {
            if (MappingsImportProgress != null) {
                // Nothing is reported when total is zero or current has reached total. A finished
                // import therefore never reports 100 from here.
                if (total > 0 && total > current) {
                    try {
                        // Convert.ToInt32 rounds half to even. For example, 37 of 200 gives 18.5
                        // and reports 18, while 3 of 8 gives 37.5 and reports 38.
                        int progress = Convert.ToInt32((((double)current) / ((double)total)) * 100);
                        // A value at or below the last one reported is dropped, so several items
                        // that map to the same percent raise only one event.
                        if (progress > _lastProgress && progress <= 100) {
                            _lastProgress = progress;

                            OnMappingsImportProgress(_lastProgress);
                        }
                    } catch { }
                }
            }
        }

        /// <summary>
        /// We've gotten a project with data only (no new tree data) FTM 110. We
        /// still need to do importing of IdMappings and MediaReferences
        /// </summary>
        /// <param name="project"></param>
        public void ImportFtmOnlyDataMappings(Project project) {
            // This method opens no transaction of its own. Each provider call commits on its own
            // terms, and a later failure does not undo earlier updates.
            try {
                foreach (Person person in project.People) {
                    if (person.Operation != OperationType.Delete) {
                        // A person Id that is not numeric throws here. The outer catch records it
                        // in Error and rethrows, so the rest of the project is skipped.
                        long personId = Int64.Parse(person.Id);

                        // Id mappings and notes and SORs
                        // Data
                        if (person.FamilySearch != null) {
                            string fsId = null;
                            Tuple<string, string> currentRec = this.dataProvider.SyncPersonProvider.GetDataPerson(personId);

                            // Only people who already have a local data record are touched. A
                            // FamilySearch block for an unknown person is ignored.
                            if (currentRec != null) {
                                bool doUpdate = false;
                                // On delete fsId stays null, so the stored FamilySearch ID is
                                // cleared rather than replaced.
                                if (person.FamilySearch.Operation == OperationType.Delete) {
                                    doUpdate = true;
                                } else {
                                    // Equals is called on the incoming ID, so the comparison is
                                    // case-sensitive and an unchanged ID causes no write.
                                    if (!person.FamilySearch.FamilySearchId.Equals(currentRec.Item2)) {
                                        doUpdate = true;
                                        fsId = person.FamilySearch.FamilySearchId;
                                    }
                                }

                                if (doUpdate) {
                                    try {
                                    this.dataProvider.SyncPersonProvider.UpdateFamilySearchId(personId, fsId);
                                    } catch (Exception ex) {
                                        SyncLog.AddLogEntry("Person: " + person.ToString("f"), null);
                                        SyncLog.AddLogEntry("FamilySearchId: " + person.FamilySearch.FamilySearchId, null);
                                        SyncLog.AddLogEntry(ex, "Mapping import error.", null);
                                    }
                                }
                            }
                        }

                        // SORs

                        foreach (Relationship relationship in person.Relationships) {
                            // Relationships without a ClientId have no local counterpart to attach
                            // a note to, so they are skipped.
                            if (relationship.Operation != OperationType.Delete && !String.IsNullOrEmpty(relationship.ClientId)) {
                                RelationshipComposite relComposite = new RelationshipComposite();
                                relComposite.ParseAmtRelationship(relationship.AmtId);

                                // The note is linked only when the relationship's AmtId parses to
                                // a real role, and the note itself is live, mapped on both sides
                                // and not flagged SkipMapping.
                                if (relComposite.Role != Role.None && relationship.RtfNote != null && !String.IsNullOrEmpty(relationship.RtfNote.AmtId) && !String.IsNullOrEmpty(relationship.RtfNote.Id) && relationship.RtfNote.Operation != OperationType.Delete && !relationship.RtfNote.SkipMapping) {
                                    Note note = relationship.RtfNote;

                                    UpdateNote(note, note.OwnerId, person, relationship);
                                }
                            }
                        }

                        // Facts

                        foreach (Fact fact in person.Facts) {
                            if (fact.Operation != OperationType.Delete && fact.RtfNote != null && !String.IsNullOrEmpty(fact.RtfNote.AmtId) && !String.IsNullOrEmpty(fact.RtfNote.Id) && fact.RtfNote.Operation != OperationType.Delete && !fact.RtfNote.SkipMapping) {
                                Note note = fact.RtfNote;

                                UpdateNote(note, note.OwnerId, person, fact);
                            }
                        }

                        // Citation Notes

                        foreach (Citation citation in person.Citations) {
                            // Special case -- don't do add if the mapping exists
                            if (citation.Operation != OperationType.Delete && citation.RtfNote != null && !String.IsNullOrEmpty(citation.RtfNote.AmtId) && !String.IsNullOrEmpty(citation.RtfNote.Id) && citation.RtfNote.Operation != OperationType.Delete && !citation.RtfNote.SkipMapping && this.dataProvider.SyncNoteProvider.GetItemFtmId(citation.RtfNote.AmtId) == null) {
                                Note note = citation.RtfNote;

                                UpdateNote(note, note.OwnerId, person, citation);
                            }
                        }

                        // Person notes

                        if (person.ResearchNote != null && !String.IsNullOrEmpty(person.ResearchNote.AmtId) && !String.IsNullOrEmpty(person.ResearchNote.Id) && person.ResearchNote.Operation != OperationType.Delete && !person.ResearchNote.SkipMapping) {
                            Note note = person.ResearchNote;
                            // For a research note the person is both the context and the owner
                            // object.
                            UpdateNote(note, note.OwnerId, person, person);
                        }
                    }
                }

                foreach (Artifact artifact in project.Artifacts) {// Id mappings and notes.
                    if (artifact.Operation != OperationType.Delete && artifact.RtfNote != null && !String.IsNullOrEmpty(artifact.RtfNote.AmtId) && !String.IsNullOrEmpty(artifact.RtfNote.Id) && artifact.RtfNote.Operation != OperationType.Delete && !artifact.RtfNote.SkipMapping) {
                        Note note = artifact.RtfNote;
                        // Media notes belong to no person, so null is passed as the person
                        // context.
                        UpdateNote(note, note.OwnerId, null, artifact);
                    }
                }
            } catch (Exception ex) {
                Error = ex;
                throw;
            }
        }

        /// <summary>
        /// We've gotten a project with data only (no new tree data) FTM 110. We
        /// still need to do importing of IdMappings and MediaReferences
        /// </summary>
        /// <param name="project"></param>
        public void ImportMediaReferenceMappings(Project project) {
            // All media references for the whole project share one transaction. Any failure rolls
            // back every reference added in this call, sets Error and rethrows.
            using (var transaction = this.dataProvider.BeginTransaction()) {

                try {
                    // Media References
                    foreach (Person person in project.People) {
                        Int64 personId = Int64.Parse(person.Id);

                        foreach (ArtifactReference artifactRef in person.Artifacts) {
                            // First add all person refs
                            if (artifactRef.Operation != OperationType.Delete && !artifactRef.SkipMapping) {
                                foreach (PersonReference personRef in artifactRef.PersonReferences) {
                                    // The Exists check makes re-running the import skip references
                                    // that are already stored instead of duplicating them.
                                    if (personRef.Operation != OperationType.Delete && !this.dataProvider.SyncArtifactReferenceProvider.Exists(artifactRef.AmtId, personId, OwnerType.Person)) {
                                        try {
                                            // For a person reference the person is both the owning
                                            // person and the owner, so personId fills both slots.
                                            this.dataProvider.SyncArtifactReferenceProvider.AddArtifactReference(person.Id, artifactRef.AmtId, (int)personId, (int)personId, (int)OwnerType.Person, personRef.CreateDate, personRef.UpdateDate);
                                        } catch (Exception) {
                                            SyncLog.AddLogEntry("Person: " + person.ToString("f"), null);
                                            SyncLog.AddLogEntry("Artifact: " + artifactRef.ToString("f"), null);
                                            SyncLog.AddLogEntry("PRef: " + personRef.ToString("f"), null);
                                            // The three log lines give context for the failure,
                                            // and rethrowing hands control to the outer catch so
                                            // the transaction is rolled back.
                                            throw;
                                        }
                                    }
                                }

                                // Then all fact refs
                                foreach (FactReference factRef in artifactRef.FactReferences) {
                                    if (factRef.Operation != OperationType.Delete && !String.IsNullOrEmpty(factRef.ClientId)) {
                                        FactComposite factComposite = new FactComposite();
                                        // The fact's local numeric Id is taken from its composite
                                        // ClientId. A ClientId that does not parse to a number
                                        // throws and rolls back the whole import.
                                        factComposite.ParseFact(factRef.ClientId);

                                        Int64 factId = Int64.Parse(factComposite.Id);

                                        if (!this.dataProvider.SyncArtifactReferenceProvider.Exists(artifactRef.AmtId, factRef.ClientId, factId, OwnerType.Fact)) {
                                            try {
                                                this.dataProvider.SyncArtifactReferenceProvider.AddArtifactReference(factRef.ClientId, artifactRef.AmtId, (int)personId, (int)factId, (int)OwnerType.Fact, factRef.CreateDate, factRef.UpdateDate);
                                            } catch (Exception) {
                                                SyncLog.AddLogEntry("Person: " + person.ToString("f"), null);
                                                SyncLog.AddLogEntry("Artifact: " + artifactRef.ToString("f"), null);
                                                SyncLog.AddLogEntry("ARef: " + factRef.ToString("f"), null);
                                                throw;
                                            }
                                        }
                                    }
                                }

                                // Then all citation refs
                                foreach (CitationReference citationRef in artifactRef.CitationReferences) {
                                    // This assert only fires in debug builds. In release builds
                                    // the check below is what skips a citation reference with an
                                    // empty ClientId.
                                    System.Diagnostics.Debug.Assert(!String.IsNullOrEmpty(citationRef.ClientId), "I don't know how this could not be set.");

                                    if (citationRef.Operation != OperationType.Delete && !String.IsNullOrEmpty(citationRef.ClientId)) {
                                        CitationComposite citationComposite = new CitationComposite();
                                        citationComposite.ParseCitation(citationRef.ClientId);

                                        // The citation's local Id comes from its composite
                                        // ClientId, in the same way as for facts.
                                        Int64 citationId = Int64.Parse(citationComposite.Id);

                                        if (!this.dataProvider.SyncArtifactReferenceProvider.Exists(artifactRef.AmtId, citationRef.CitationId, citationId, OwnerType.Citation)) {
                                            try {
                                                this.dataProvider.SyncArtifactReferenceProvider.AddArtifactReference(citationRef.ClientId, artifactRef.AmtId, (int)personId, (int)citationId, (int)OwnerType.Citation, citationRef.CreateDate, citationRef.UpdateDate);
                                            } catch (Exception) {
                                                SyncLog.AddLogEntry("Person: " + person.ToString("f"), null);
                                                SyncLog.AddLogEntry("Artifact: " + artifactRef.ToString("f"), null);
                                                SyncLog.AddLogEntry("CRef: " + citationRef.ToString("f"), null);
                                                throw;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // The commit runs only after every person's person, fact and citation
                    // references have been added.
                    transaction.Commit();
                } catch (Exception ex) {
                    transaction.Rollback();
                    Error = ex;
                    throw;
                }
            }
        }
        #endregion
    }

}
