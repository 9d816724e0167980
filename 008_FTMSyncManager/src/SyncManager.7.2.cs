using System;
using System.Collections.Generic;
using System.Linq;
using FTM.Sync.Data;
using FTM.Sync.Shared;
using FTM.Utilities.Logging;
using FTM.Utilities.Reconcile;
using FTM.Services.Data;
using FTMRec = FTM.Data.DF.Sync.DataObjects;
using Fact = FTM.Sync.Data.Fact;
using Task = System.Threading.Tasks.Task;
using FTM.Sync.Mapping;
using FTM.Shared;
using FTM.Data.DB;
using FTM.Data.NextDB;
using System.Transactions;
using IsolationLevel = System.Transactions.IsolationLevel;
using FTM.Sync.BRATAVO;
using FTM.Data.DF.Sync;
using us.ftmp.ATM;
using SourceTypes = FTM.Data.DF.Sync.SourceTypes;
using Source = FTM.Sync.Data.Source;

namespace FTM.Sync.Manager {
    public partial class SyncManager : IDisposable {

        /// <summary>Translate values after receiving an update from AMT and reading the project into the AMT cached database</summary>
        /// <param name="project">Project.</param>
        public void ChangeToFtmMappings(Project project) {

            // Sets the local ids from each item's ClientId. Items with no ClientId keep their
            // current values.
            foreach (var person in project.People) {
                foreach (Fact fact in person.Facts) {
                    if (!string.IsNullOrEmpty(fact.ClientId)) {
                        var comp = new FactComposite();
                        comp.ParseFact(fact.ClientId);

                        // Only the Id is taken from the parsed fact id; other fields stay as
                        // received.
                        fact.Id = comp.Id;
                    }
                }

                foreach (Relationship rel in person.Relationships) {
                    if (!string.IsNullOrEmpty(rel.ClientId)) {
                        var comp = new RelationshipComposite();
                        comp.ParseFtmRelationship(rel.ClientId);
                        rel.Id = comp.Id;
                        // Source and Target are overwritten along with Id, so the parsed ClientId
                        // decides the endpoints of the relationship.
                        rel.Source = comp.Source;
                        rel.Target = comp.Target;
                    }
                }

                foreach (Citation cit in person.Citations) {
                    if (!string.IsNullOrEmpty(cit.ClientId)) {
                        var comp = new CitationComposite();
                        comp.ParseCitation(cit.ClientId);
                        cit.Id = comp.Id;
                        // The citation owner taken from ClientId becomes the PersonId.
                        cit.PersonId = comp.OwnerId;
                    }
                }
            }
        }

        /// <summary>Translate values for sending a project out to AMT</summary>
        /// <param name="project">Project.</param>
        public void ReverseMappings(Project project) {

            foreach (var person in project.People) {
                var factIdMap = new Dictionary<string, string>();
                var citIdMap = new Dictionary<string, string>();
                // The person id is always replaced from the link lookup, so any incoming value is
                // discarded.
                person.Id = GetPersonFtmIdString(person.AmtId);
                // A delete with no local link means the person was never stored locally, so it is
                // left out of the change log rather than sent as a delete.
                if (string.IsNullOrEmpty(person.Id) && person.Operation == OperationType.Delete) //Check if person deletion that was added then deleted before SU
                {
                    person.IgnoreInChangeLog = true;
                }
                else if (!string.IsNullOrEmpty(person.Id) || person.Operation != OperationType.New) {
                    long personId = 0;
                    try {
                        personId = long.Parse(person.Id);
                    }
                    catch (Exception) {
                        SyncLog.AddLogEntry("Person: " + person.ToString("f"));
                        throw;
                    }
                    // A person that already has a local link cannot be new to the other side, so
                    // New becomes Update.
                    if (person.Operation == OperationType.New) {
                        person.Operation = OperationType.Update;
                    }
                    foreach (Fact fact in person.Facts) {
                        fact.ClientId = GetFactFtmId(fact.AmtId);
                        if (!string.IsNullOrEmpty(fact.ClientId)) {
                            if (fact.Operation == OperationType.New) {
                                fact.Operation = OperationType.Update;
                            }
                            var newFact = new FactComposite();
                            newFact.ParseFact(fact.ClientId);
                            fact.Id = newFact.Id;
                            // Any linked fact that is not self-closing and not a delete is sent as
                            // an Update, whatever its earlier operation was.
                            if (!fact.IsSelfClosing && fact.Operation != OperationType.Delete) {
                                fact.Operation = OperationType.Update;
                            }
                            // Maps remote fact ids to local ids so artifact fact references
                            // further down can find their local fact id. The first entry wins for
                            // duplicate AmtIds.
                            if (!factIdMap.ContainsKey(fact.AmtId)) {
                                factIdMap.Add(fact.AmtId, fact.Id);
                            }
                        }
                    }

                    foreach (var rel in person.Relationships) {
                        var r = dataProvider.SyncRelationshipProvider.GetRelationshipForAmtID(rel.AmtId);
                        if (r != null) {
                            rel.Id = r.OwnerID.ToString();
                            rel.ClientId = CheckClientId(r.FtmID);
                            rel.Source = r.PersonID.ToString();
                            rel.Target = r.OtherID.ToString();
                            if (!rel.IsSelfClosing && rel.Operation != OperationType.Delete) {
                                rel.Operation = OperationType.Update;
                            }
                            else {
                                // A linked relationship being deleted gets its Role taken from its
                                // remote id when that id parses.
                                if (rel.Operation == OperationType.Delete) {
                                    var relComp = new RelationshipComposite();
                                    if (relComp.ParseAmtRelationship(rel.AmtId))
                                        rel.Role = relComp.Role;
                                }
                            }
                        }
                        else {
                            // An unlinked relationship becomes New if it carries a change or has a
                            // Role set. Deletes keep their operation.
                            if ((rel.Operation != OperationType.Unchanged && rel.Operation != OperationType.Delete) || (rel.Role != default(Role))) {
                                if (rel.Operation != OperationType.Delete) {
                                    rel.Operation = OperationType.New;
                                }
                            }
                        }
                    }

                    foreach (var cit in person.Citations) {
                        var ftmCitation = dataProvider.SyncCitationProvider.GetCitation(cit.AmtId);
                        if (ftmCitation != null) {
                            if (cit.Operation == OperationType.New) {
                                cit.Operation = OperationType.Update;
                            }
                            cit.Id = ftmCitation.CitationID.ToString();
                            cit.ClientId = ftmCitation.FtmID;
                            cit.PersonId = person.Id;
                            // Add throws if two citations on one person share an AmtId and both
                            // are linked.
                            citIdMap.Add(cit.AmtId, cit.Id);
                        }
                        else {
                            // An update for a citation with no local link cannot be applied, so it
                            // is sent as New. References are still resolved either way.
                            if (cit.Operation == OperationType.Update) {
                                cit.Operation = OperationType.New;
                            }
                        }

                        foreach (var citRef in cit.References) {
                            var ftmCitRef = dataProvider.SyncCitationReferenceProvider.GetCitationReference(citRef.AmtId);
                            if (ftmCitRef != null) {
                                citRef.FactId = ftmCitRef.FactId.ToString();
                                citRef.PersonId = ftmCitRef.PersonId.ToString();
                                citRef.ClientId = CheckClientId(ftmCitRef.FtmId);
                                citRef.CitationId = ftmCitRef.CitationId.ToString();
                                if (!citRef.IsSelfClosing && citRef.Operation != OperationType.Delete) {
                                    citRef.Operation = OperationType.Update;
                                }
                            }
                            else {
                                if (citRef.Operation == OperationType.Update) {
                                    citRef.Operation = OperationType.New;
                                }
                            }
                        }
                    }

                    //Handle Note
                    if (person.Note != null) {
                        person.Note.Id = GetNoteFtmId(person.Note.AmtId);
                        // The note is marked Update only when no local note id was found.
                        if (!person.Note.IsSelfClosing && string.IsNullOrEmpty(person.Note.Id) && person.Note.Operation != OperationType.Delete) {
                            person.Note.Operation = OperationType.Update;
                        }
                    }

                    //Handle Artifact References
                    if (person.Artifacts != null) {
                        foreach (var artifactRef in person.Artifacts) {
                            var artFtmId = dataProvider.SyncArtifactProvider.GetItemFtmId(artifactRef.AmtId);
                            if (artFtmId != null) {
                                artifactRef.Id = artFtmId;
                                artifactRef.ClientId = artFtmId;
                                if (artifactRef.PersonReferences != null) {
                                    foreach (var persRef in artifactRef.PersonReferences) {
                                        // Every person reference under an artifact is looked up
                                        // with the same key (artifact and this person's id), so
                                        // all of them receive the same id.
                                        var PersRefFtmId = dataProvider.SyncArtifactReferenceProvider.GetArtifactReferenceFtmId(artifactRef.AmtId, personId, (int)ImageObjectReferenceTypes.Person);
                                        if (PersRefFtmId != null) {
                                            persRef.Id = PersRefFtmId;
                                            persRef.ClientId = PersRefFtmId;

                                        }
                                    }
                                }

                                if (artifactRef.FactReferences != null) {
                                    foreach (var factRef in artifactRef.FactReferences) {
                                        long factId;
                                        string factIdString;
                                        // Fact references resolve only through facts linked above
                                        // for this person; any that are unmatched or non-numeric
                                        // are left as they are.
                                        if (factIdMap.TryGetValue(factRef.AmtId, out factIdString) && long.TryParse(factIdString, out factId)) {
                                            var factRefFtmId = dataProvider.SyncArtifactReferenceProvider.GetArtifactReferenceFtmId(artifactRef.AmtId, factId, (int)ImageObjectReferenceTypes.Fact);
                                            if (factRefFtmId != null) {
                                                factRef.Id = factRefFtmId;
                                                factRef.ClientId = factRefFtmId;
                                                factRef.FactId = factId.ToString();

                                            }
                                        }
                                    }
                                }

                                if (artifactRef.CitationReferences != null) {
                                    foreach (var citRef in artifactRef.CitationReferences) {

                                        long citId;
                                        string citIdString;
                                        // Citation references likewise depend on citIdMap being
                                        // filled by the citation loop above, so that loop must run
                                        // first.
                                        if (citIdMap.TryGetValue(citRef.AmtId, out citIdString) && long.TryParse(citIdString, out citId)) {
                                            var citRefFtmId = dataProvider.SyncArtifactReferenceProvider.GetArtifactReferenceFtmId(artifactRef.AmtId, citId, (int)ImageObjectReferenceTypes.Citation);
                                            if (citRefFtmId != null) {
                                                citRef.Id = citRefFtmId;
                                                citRef.ClientId = citRefFtmId;
                                                citRef.CitationId = citId.ToString();

                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            foreach (var repo in project.Repositories) {
                repo.ClientId = GetRepositoryFtmId(repo.AmtId);
                // Repositories, sources and artifacts that already have a link and arrive as New
                // are marked Unchanged, because they already exist locally. Any other non-delete
                // operation becomes Update.
                if (!repo.IsSelfClosing && !string.IsNullOrEmpty(repo.ClientId) && repo.Operation != OperationType.Delete) {
                    if (repo.Operation == OperationType.New) {
                        repo.Operation = OperationType.Unchanged;
                    }
                    else {
                        repo.Operation = OperationType.Update;
                    }
                }
            }

            foreach (var source in project.Sources) {
                source.ClientId = GetSourceFtmId(source.AmtId);
                if (!source.IsSelfClosing && !string.IsNullOrEmpty(source.ClientId) && source.Operation != OperationType.Delete) {
                    if (source.Operation == OperationType.New) {
                        source.Operation = OperationType.Unchanged;
                    }
                    else {
                        source.Operation = OperationType.Update;
                    }
                }
            }

            foreach (var artifact in project.Artifacts) {
                var artFtmId = dataProvider.SyncArtifactProvider.GetItemFtmId(artifact.AmtId);
                if (artFtmId != null) {
                    artifact.ClientId = artFtmId;
                    if (artifact.Operation == OperationType.New) {
                        artifact.Operation = OperationType.Unchanged;

                    }
                }
            }

        }

        /// <summary>Checks for previous deleted entries without being sent to the project.  Deletes previously sent to project</summary>
        private void CheckMissingFTMDataAndFixit(IFtmDatabaseNext ftmDatabase, List<int> deletedPersonIds, ref Project project) {
            // Returns without change when there are no people or no database to check against, so
            // callers may pass an empty or null project.
            if ((project?.People?.Count ?? 0) == 0 || ftmDatabase == null)
                return;

            var deletedPeopleDictionary = new Dictionary<string, Person>();

            // Indexed loop on purpose: people appended to project.People inside the loop are
            // visited too, since Count is read again on each pass. Those appended entries then go
            // through the same checks.
            for (int i = 0; i < project.People.Count; i++) {
                var person = project.People[i];
                // Only people without a local id are examined; anyone already carrying an id is
                // left as is.
                if (string.IsNullOrEmpty(person.Id)) {
                    long personId = GetPersonFtmId(person.AmtId);
                    // A looked-up id of zero or less is treated as "no local record" by turning it
                    // into an empty string, so the later checks only need to test for emptiness.
                    var personIdString = personId > 0 ? personId.ToString() : string.Empty;
                    if (string.IsNullOrEmpty(personIdString) && person.Operation == OperationType.Delete) //Check if person deletion that was added then deleted before SU
                    {
                        person.IgnoreInChangeLog = true;
                        continue;
                    }
                    else {
                        // The person is linked remotely but has no local record, so it is forced
                        // to New and its sub-objects are marked New as well, letting the whole
                        // person be recreated locally.
                        if (string.IsNullOrEmpty(personIdString) && person.Operation != OperationType.New) {
                            person.Operation = OperationType.New;
                            SyncLog.AddLogEntry($"Fixing person to new with AMTID: {person.AmtId}");

                            //Find missing subtype objects
                            FindMissingPersonSubObjects(project, ftmDatabase, person, ref deletedPeopleDictionary);
                            ResetPersonOp(project, ftmDatabase, person, OperationType.Update, OperationType.New, ref deletedPeopleDictionary);

                            // People collected while resolving sub-objects are added to the
                            // project, and the dictionary is replaced so the next person starts
                            // with an empty set.
                            foreach (var p in deletedPeopleDictionary.Values) {
                                project.People.Add(p);
                            }

                            deletedPeopleDictionary = new Dictionary<string, Person>();
                        }

                        // A person with no local id that is now New needs no database check, so
                        // the rest of the loop is skipped.
                        if (string.IsNullOrEmpty(personIdString) && person.Operation == OperationType.New)
                            continue;

                        if (personId > 0) {
                            // Unchanged people are only checked against the database when their id
                            // is in deletedPersonIds; otherwise the lookup is skipped.
                            if (person.Operation == OperationType.Unchanged && (!deletedPersonIds.Contains((int) personId))) {
                                continue;
                            }

                            // The id maps to a person that no longer exists locally. The stale id
                            // is cleared, and unless the deletion was already known, the link is
                            // dropped and the person rebuilt as New.
                            if (ftmDatabase.DbPersonManager.Get((int) personId) == null) {

                                // Read before personId is reset to zero, because the membership
                                // test needs the old id.
                                var ignoreId = deletedPersonIds.Contains((int) personId);
                                personId = 0;
                                person.Id = string.Empty;
                                if (!ignoreId) {
                                    {
                                        DeletePerson(person.AmtId);
                                        if (person.Operation != OperationType.Delete) {
                                            //Find missing subtype objects
                                            FindMissingPersonSubObjects(project, ftmDatabase, person,
                                                ref deletedPeopleDictionary);
                                            ResetPersonOp(project, ftmDatabase, person, OperationType.Update,
                                                OperationType.New, ref deletedPeopleDictionary);

                                            foreach (var p in deletedPeopleDictionary.Values) {
                                                project.People.Add(p);
                                            }

                                            deletedPeopleDictionary = new Dictionary<string, Person>();
                                        }
                                    }
                                }
                            }
                            else {
                                // The local record exists, so a New person is sent as an Update.
                                if (person.Operation == OperationType.New) {
                                    person.Operation = OperationType.Update;
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
