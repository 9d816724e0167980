/*
 * Wraps the sync data provider with lookups, deletes and conversions over the mapping records that
 * pair an FtmId with an AmtId for notes, repositories, sources, citations, facts, people,
 * relationships, media and settings. Almost every method first calls IsSyncDataBaseExists and
 * returns a neutral value (empty string, empty list, null, 0 or false) or does nothing when it
 * fails, so callers must tell "no database" apart from "not mapped" only by these values. Raw DF
 * data objects come back from the provider, and several methods convert them into FTM.Sync.Data
 * types, with BuildArtifactReferences grouping media rows by AmtId into nested references. The
 * relationship and fact providers expose a temporary index that one method creates and two others
 * delete or drop. Settings are stored as name/value strings, with booleans written as "1" or "0".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using FTM.Data.DF.Sync;
using FTM.Data.DF.Sync.DataObjects;
using FTM.Shared;
using FTM.Sync.Data;
using FTM.Sync.Mapping;
using Setting = FTM.Data.DF.Sync.DataObjects.Setting;
using Date = FTM.Sync.Data.Date;
using Relationship = FTM.Sync.Data.Relationship;
using CitationReference = FTM.Data.DF.Sync.DataObjects.CitationReference;
using FactReference = FTM.Sync.Data.FactReference;
using PersonReference = FTM.Sync.Data.PersonReference;
using ArtifactReference = FTM.Sync.Data.ArtifactReference;
using Fact = FTM.Sync.Data.Fact;
using Artifact = FTM.Sync.Data.Artifact;

namespace FTM.Sync.Manager
{
    public partial class SyncManager : IDisposable
    {
        #region Public methods

        #region Note

        /// <summary>
        /// Returns the AmtId mapped to a note FtmId; both a missing database and a null from the
        /// provider give an empty string, so callers should test with string.IsNullOrEmpty rather
        /// than against null.
        /// </summary>
        public string GetNoteAmtId(string ftmId)
        {
            if (!IsSyncDataBaseExists()) return string.Empty;

            return dataProvider.SyncNoteProvider.GetItemAmtId(ftmId) ?? string.Empty;
        }

        /// <summary>
        /// Forwards ownerType as its integer value and isResearchNote unchanged; with the defaults
        /// it asks for an ordinary note owned by a person. Returns null when the sync database is
        /// missing.
        /// </summary>
        public FTM.Data.DF.Sync.DataObjects.Note GetNote(long ownerId, NoteOwnerType ownerType = NoteOwnerType.Person, bool isResearchNote = false)
        {
            if (!IsSyncDataBaseExists()) return null;

            return dataProvider.SyncNoteProvider.GetNote(ownerId, (int)ownerType, isResearchNote);
        }
        #endregion Note

        #region Repository

        /// <summary>
        /// A numeric FtmId of 0 counts as "not mapped", so an unknown AmtId gives an empty string
        /// rather than "0"; a provider result of 42 gives "42".
        /// </summary>
        public string GetRepositoryFtmId(string amtId)
        {
            if (!IsSyncDataBaseExists()) return string.Empty;

            var ftmId = dataProvider.SyncRepositoryProvider.GetRepositoryFtmId(amtId);
            if (ftmId == 0)
            { 
                return string.Empty;
            }
            else
            {
                return ftmId.ToString();
            }
        }

        /// <summary>
        /// A null AmtId from the provider becomes an empty string, the same result as a missing
        /// database.
        /// </summary>
        public string GetRepositoryAmtId(long ftmId)
        {
            if (!IsSyncDataBaseExists()) return string.Empty;

            return dataProvider.SyncRepositoryProvider.GetRepositoryAmtId(ftmId) ?? string.Empty;
        }

        /// <summary>
        /// Returns a new empty list rather than null when the database is missing, so callers can
        /// enumerate at once; the relationship, fact and citation getters below return null
        /// instead.
        /// </summary>
        public List<FTM.Data.DF.Sync.DataObjects.Repository> GetRepositories()
        {
            if (!IsSyncDataBaseExists()) return new List<FTM.Data.DF.Sync.DataObjects.Repository>();

            return dataProvider.SyncRepositoryProvider.GetAllRepositories();
        }

        /// <summary>
        /// Does nothing when the database is missing; otherwise the provider removes the repository
        /// mapping keyed by AmtId.
        /// </summary>
        public void DeleteRepository(string amtId)
        {
            if (!IsSyncDataBaseExists()) return;

            dataProvider.SyncRepositoryProvider.DeleteRepository(amtId);
        }
        #endregion Repository

        #region Media Tags
        /// <summary>
        /// Deletes the media tag record keyed by the person AmtId and the media AmtId together.
        /// </summary>
        public void DeleteCrop(string personAmtID, string mediaAmtID)
        {
            if (!IsSyncDataBaseExists()) return;

            dataProvider.SyncMediaTagProvider.DeleteTag(personAmtID, mediaAmtID);
        }
        #endregion Media Tags

        #region Source
        /// <summary>
        /// Same rule as GetRepositoryFtmId: a stored FtmId of 0 means no source is mapped and gives
        /// an empty string.
        /// </summary>
        public string GetSourceFtmId(string amtId)
        {
            if (!IsSyncDataBaseExists()) return string.Empty;

            var ftmId = dataProvider.SyncSourceProvider.GetSourceFtmId(amtId);
            if (ftmId == 0)
            { 
                return string.Empty;
            }
            else
            {
                return ftmId.ToString();
            }
        }

        /// <summary>
        /// Coalesces a null AmtId to an empty string, matching GetRepositoryAmtId.
        /// </summary>
        public string GetSourceAmtId(long ftmId)
        {
            if (!IsSyncDataBaseExists()) return string.Empty;

            return dataProvider.SyncSourceProvider.GetSourceAmtId(ftmId) ?? string.Empty;
        }

        /// <summary>
        /// Empty list, not null, when the database is missing.
        /// </summary>
        public List<FTM.Data.DF.Sync.DataObjects.Source> GetSources()
        {
            if (!IsSyncDataBaseExists()) return new List<FTM.Data.DF.Sync.DataObjects.Source>();

            return dataProvider.SyncSourceProvider.GetAllSources();
        }

        public void DeleteSource(string amtId)
        {
            if (!IsSyncDataBaseExists()) return;

            dataProvider.SyncSourceProvider.DeleteSource(amtId);
        }
        #endregion Source

        #region Relationship

        /// <summary>
        /// Returns null when the database is missing; GetRelationships depends on this null to
        /// produce an empty list.
        /// </summary>
        public List<FTM.Data.DF.Sync.DataObjects.Relationship> GetFtmRelationships(long personId)
        {
            if (!IsSyncDataBaseExists()) return null;

            return dataProvider.SyncRelationshipProvider.GetRelationshipsForPersonID(personId);
        }

        #endregion Relationship

        #region Fact

        /// <summary>
        /// Returns null when the database is missing; GetFacts turns that null into an empty list.
        /// </summary>
        public List<FTM.Data.DF.Sync.DataObjects.Fact> GetFtmFacts(long ownerId)
        {
            if (!IsSyncDataBaseExists()) return null;

            return dataProvider.SyncFactProvider.GetFactsForOwner(ownerId);
        }

        /// <summary>
        /// Async form of GetFtmFacts that awaits the provider; it has the same null result when the
        /// database is missing.
        /// </summary>
        public async Task<List<FTM.Data.DF.Sync.DataObjects.Fact>> GetFtmFactsAsync(long ownerId)
        {
            if (!IsSyncDataBaseExists()) return null;

            return await dataProvider.SyncFactProvider.GetFactsForOwnerAsync(ownerId);
        }

        #endregion Fact

        #region Citation

        /// <summary>
        /// Returns every reference of the citation across all persons; the overload below narrows
        /// the result to one person.
        /// </summary>
        public List<FTM.Data.DF.Sync.DataObjects.CitationReference> GetCitationReferences(long citationId)
        {
            if (!IsSyncDataBaseExists()) return null;

            return dataProvider.SyncCitationReferenceProvider.GetCitationReferencesForCitationId(citationId);
        }
        
        /// <summary>
        /// Narrows the references of citationId to those belonging to personId.
        /// </summary>
        public List<FTM.Data.DF.Sync.DataObjects.CitationReference> GetCitationReferences(long citationId, long personId)
        {
            if (!IsSyncDataBaseExists()) return null;

            return dataProvider.SyncCitationReferenceProvider.GetCitationReferences(citationId, personId);
        }

        /// <summary>
        /// Returns null when the database is missing; otherwise the provider's single reference for
        /// this AmtId.
        /// </summary>
        public FTM.Data.DF.Sync.DataObjects.CitationReference GetCitationReference(string amtId)
        {
            if (!IsSyncDataBaseExists()) return null;

            return dataProvider.SyncCitationReferenceProvider.GetCitationReference(amtId);
        }

        /// <summary>
        /// Reads only the string and never the database, so it works even without a sync database.
        /// A reference is treated as person-only when its AmtId ends in '_': "abc_" gives true,
        /// "abc" gives false, and null or "" give false before the index is read.
        /// </summary>
        public bool IsCitationReferenceToPersonOnlyOnAMT(string amtId)
        {
            if (string.IsNullOrEmpty(amtId))
                return false;

            return amtId[amtId.Length - 1] == '_';
        }

        /// <summary>
        /// Removes the citation reference row or rows with this AmtId.
        /// </summary>
        public void DeleteCitationReference(string amtId)
        {
            if (!IsSyncDataBaseExists()) return;

            dataProvider.SyncCitationReferenceProvider.DeleteByAmtId(amtId);
        }

        /// <summary>
        /// Returns null when the database is missing; otherwise the citation records for this
        /// citation id.
        /// </summary>
        public List<FTM.Data.DF.Sync.DataObjects.Citation> GetCitations(long citationId)
        {
            if (!IsSyncDataBaseExists()) return null;

            return dataProvider.SyncCitationProvider.GetCitations(citationId);
        }

        /// <summary>
        /// The person id is passed as the owner id of the citations.
        /// </summary>
        public List<FTM.Data.DF.Sync.DataObjects.Citation> GetCitationsByPerson(long personId)
        {
            if (!IsSyncDataBaseExists()) return null;

            return dataProvider.SyncCitationProvider.GetCitationsForOwner(personId);
        }

        /// <summary>
        /// Returns only the AmtIds of the person's citations, or null when the database is missing.
        /// </summary>
        public List<string> GetCitationAmtIdsByPerson(long personId)
        {
            if (!IsSyncDataBaseExists()) return null;

            return dataProvider.SyncCitationProvider.GetCitationAmtIdsForOwner(personId);
        }
        
        /// <summary>
        /// A fact id of 0 stands for "no fact", so this returns the citation references that are
        /// not attached to any fact, across all persons.
        /// </summary>
        public List<CitationReference> GetCitationsNotLinkedToAFact()
        {
            if (!IsSyncDataBaseExists()) return null;

            return dataProvider.SyncCitationReferenceProvider.GetCitationReferencesForFactId(0);
        }

        /// <summary>
        /// Same fact id 0 query, limited to one person's citation references.
        /// </summary>
        public List<CitationReference> GetCitationsNotLinkedToAFact(long personId)
        {
            if (!IsSyncDataBaseExists()) return null;

            return dataProvider.SyncCitationReferenceProvider.GetCitationReferencesForFactIdAndPersonId(0, personId);
        }

        /// <summary>
        /// Coalesces a null AmtId to an empty string, like the other AmtId getters.
        /// </summary>
        public String GetCitationAmtId(string ftmId)
        {
            if (!IsSyncDataBaseExists()) return string.Empty;

            return dataProvider.SyncCitationProvider.GetItemAmtId(ftmId) ?? string.Empty;
        }

        /// <summary>
        /// Any non-positive id from the provider collapses to 0, as does a missing database, so 0
        /// always means "no citation": -1 or 0 give 0, and 17 gives 17.
        /// </summary>
        public long GetCitationCitationId(string amtId)
        {
            if (!IsSyncDataBaseExists()) return 0;

            var citationId = dataProvider.SyncCitationProvider.GetCitationId(amtId);
            if (citationId > 0)
            { 
                return citationId;
            }

            return 0;
        }

        #endregion Citation

        #region Template

        /// <summary>
        /// The short-circuit &amp;&amp; keeps the provider from being called when the database is
        /// missing, and the result is then false.
        /// </summary>
        public bool IsTemplatePerson(string amtId)
        {
            return IsSyncDataBaseExists() && dataProvider.SyncPersonProvider.IsTemplate(amtId);
        }

        /// <summary>
        /// A fact's template status is checked together with its owner id, unlike the other
        /// template checks, which use the AmtId alone.
        /// </summary>
        public bool IsTemplateFact(string amtId, long ownerId)
        {
            return IsSyncDataBaseExists() && dataProvider.SyncFactProvider.IsTemplate(amtId, ownerId);
        }

        public bool IsTemplateRepository(string amtId)
        {
            return IsSyncDataBaseExists() && dataProvider.SyncRepositoryProvider.IsTemplate(amtId);
        }

        public bool IsTemplateSource(string amtId)
        {
            return IsSyncDataBaseExists() && dataProvider.SyncSourceProvider.IsTemplate(amtId);
        }

        /// <summary>
        /// Like the other template checks, this gives false without touching the provider when the
        /// database is missing.
        /// </summary>
        public bool IsTemplateCitation(string amtId)
        {
            return IsSyncDataBaseExists() && dataProvider.SyncCitationProvider.IsTemplate(amtId);
        }

        /// <summary>
        /// Loads the citation by AmtId and hands it to the overload, which ignores a null result,
        /// so an unknown AmtId deletes nothing.
        /// </summary>
        public void DeleteCitation(string amtId)
        {
            if (!IsSyncDataBaseExists()) return;

            var entry = dataProvider.SyncCitationProvider.GetCitation(amtId);
            DeleteCitation(entry);
        }

        /// <summary>
        /// Removes the citation's dependent rows before the citation row itself: its note, then its
        /// citation references and artifact references, both scoped to this citation id and owner
        /// id, and finally the citation mapping by AmtId.
        /// </summary>
        public void DeleteCitation(FTM.Data.DF.Sync.DataObjects.Citation entry)
        {
            if (!IsSyncDataBaseExists()) return;

            if (entry != null)
            {
                // Delete note
                if (long.TryParse(entry.FtmID, out var id))
                {
                    // The note is keyed by the numeric FtmID; when FtmID is not a number (for
                    // example null or "abc") only the note deletion is skipped and the other
                    // deletes still run.
                    dataProvider.SyncNoteProvider.DeleteNoteBy(id, (int)NoteOwnerType.Citation);
                }

                // Only the references of this citation under this owner are removed, so the same
                // citation's references under other persons stay.
                dataProvider.SyncCitationReferenceProvider.DeleteByCitationIdAndPersonId(entry.CitationID, entry.OwnerID);
                // Removes artifact references whose owner is this citation, restricted to the
                // citation's person.
                dataProvider.SyncArtifactReferenceProvider.DeleteByPersonAndOwnerOfType(entry.OwnerID, entry.CitationID, (int)OwnerType.Citation);
                // The citation mapping row is deleted last, after its note and references.
                dataProvider.SyncCitationProvider.DeleteCitationByAmtId(entry.AmtID);
            }
        }
        #endregion Template

        #region Person

        /// <summary>
        /// Empty list rather than null when the database is missing.
        /// </summary>
        public List<FTM.Data.DF.Sync.DataObjects.Person> GetPeople()
        {
            if (!IsSyncDataBaseExists()) return new List<FTM.Data.DF.Sync.DataObjects.Person>();

            return dataProvider.SyncPersonProvider.GetAllPersons();
        }
        /// <summary>
        /// Builds a sync Person from the provider's pair: Item1 becomes AmtId and Item2 becomes
        /// FamilySearchStored, while Id is the numeric personId as text and Note is left null.
        /// Returns null when the database is missing or the person has no mapping.
        /// </summary>
        public FTM.Sync.Data.Person GetPerson(long personId)
        {
            if (!IsSyncDataBaseExists()) return null;

            var personPair = dataProvider.SyncPersonProvider.GetDataPerson(personId);

            if (personPair != null)
            {
                return new FTM.Sync.Data.Person
                {
                    Id = personId.ToString(),
                    AmtId = personPair.Item1,
                    FamilySearchStored = personPair.Item2,
                    Note = null
                };
            }
            else
            {
                return null;
            }
        }

        #endregion Person
        #region Persons

        /// <summary>
        /// Converts DF relationships into sync Relationships. Every entry gets Nature Couple, Role
        /// is cast from the stored integer Type, Source is PersonID and Target is OtherID. The
        /// result is an empty list rather than null when GetFtmRelationships returns null.
        /// </summary>
        public List<Relationship> GetRelationships(long personId)
        {
            var relationships = new List<Relationship>();
            var ftmRelationships = GetFtmRelationships(personId);

            if (ftmRelationships != null)
            {
                foreach (var ftmDevice in ftmRelationships)
                {
                    relationships.Add(new Relationship
                    {
                        Id = ftmDevice.ID.ToString(),
                        AmtId = ftmDevice.AmtID,
                        ClientId = ftmDevice.FtmID,
                        Nature = RelationshipNature.Couple,
                        Role = (Data.Role)ftmDevice.Type,
                        Source = ftmDevice.PersonID.ToString(),
                        Target = ftmDevice.OtherID.ToString(),
                    });
                }
            }
            return relationships;
        }
        /// <summary>
        /// Has the relationship provider create a temporary index on person id, the key
        /// GetFtmRelationships queries by; the two methods below remove it again.
        /// </summary>
        public void ImprovePerformanceOfGetRelationships()
        {
            if (!IsSyncDataBaseExists()) return;

            dataProvider.SyncRelationshipProvider.CreateTemporaryIndexForPersonId();
        }
        /// <summary>
        /// Deletes the temporary person id index through the provider; does nothing without a
        /// database.
        /// </summary>
        public void DisablePerformanceOfGetRelationships()
        {
            if (!IsSyncDataBaseExists()) return;

            dataProvider.SyncRelationshipProvider.DeleteTemporaryIndexForPersonId();
        }

        /// <summary>
        /// Drops the temporary person id index, a separate provider operation from the delete
        /// above.
        /// </summary>
        public void DropPerformanceOfGetRelationships()
        {
            if (!IsSyncDataBaseExists())
            {
                return;
            }
            this.dataProvider.SyncRelationshipProvider.DropTemporaryIndexForPersonId();
        }
        #endregion Persons

        #region Media References

        /// <summary>
        /// Loads every DF artifact reference with this media AmtId and groups them into sync
        /// references.
        /// </summary>
        public List<ArtifactReference> GetArtifactReferences(string amtId)
        {
            if (!IsSyncDataBaseExists()) return new List<ArtifactReference>();

            var dfreferences = dataProvider.SyncArtifactReferenceProvider.GetArtifactReferencesByAmtId(amtId);

            return BuildArtifactReferences(dfreferences);
        }
        /// <summary>
        /// Same as the overload above, restricted to references belonging to personId.
        /// </summary>
        public List<ArtifactReference> GetArtifactReferences(string amtId, long personId)
        {
            if (!IsSyncDataBaseExists()) return new List<ArtifactReference>();

            var dfreferences = dataProvider.SyncArtifactReferenceProvider.GetArtifactReferencesByAmtIdAndPersonId(amtId, personId);

            return BuildArtifactReferences(dfreferences);
        }

        /// <summary>
        /// Counts raw DF rows, not grouped references: three rows sharing one AmtId give 3 here but
        /// a single ArtifactReference from GetArtifactReferences.
        /// </summary>
        public int GetArtifactReferencesCount(string amtId)
        {
            if (!IsSyncDataBaseExists()) return 0;

            var dfreferences = dataProvider.SyncArtifactReferenceProvider.GetArtifactReferencesByAmtId(amtId);

            return dfreferences.Count;
        }

        /// <summary>
        /// Loads every artifact reference of the person and groups them by media AmtId.
        /// </summary>
        public List<ArtifactReference> GetMediaReferences(long personId)
        {
            if (!IsSyncDataBaseExists()) return new List<ArtifactReference>();

            var dfreferences = dataProvider.SyncArtifactReferenceProvider.GetArtifactReferencesByPersonId(personId);

            return BuildArtifactReferences(dfreferences);
        }

        /// <summary>
        /// ownerType is the integer form of OwnerType, the same value that BuildArtifactReferences
        /// filters on.
        /// </summary>
        public List<ArtifactReference> GetMediaReferences(string ftmClientId, long ownerId, int ownerType)
        {
            if (!IsSyncDataBaseExists()) return new List<ArtifactReference>();

            var dfreferences = dataProvider.SyncArtifactReferenceProvider.GetArtifactReferencesByFtmIdAndOwnerIdOfType(ftmClientId, ownerId, ownerType);

            return BuildArtifactReferences(dfreferences);
        }

        /// <summary>
        /// Gives false when the database is missing, so "no database" and "no mapping" look the
        /// same to callers.
        /// </summary>
        public bool ExistsMediaReferenceMapping(string amtId, string ftmClientId, long ownerId, int ownerType)
        {
            if (!IsSyncDataBaseExists()) return false;

            return dataProvider.SyncArtifactReferenceProvider.Exists(amtId, ftmClientId, ownerId, ownerType);
        }

        /// <summary>
        /// Builds a list of DF ArtifactReferences into a list of Sync References.
        /// </summary>
        /// <param name="references">DF ArtifactReferences.</param>
        /// <returns>A list of sync references (with all their sub references and nested).</returns>
        private List<ArtifactReference> BuildArtifactReferences(IEnumerable<FTM.Data.DF.Sync.DataObjects.ArtifactReference> references)
        {
            // Gives the same empty result as its callers when the database is missing.
            if (!IsSyncDataBaseExists()) return new List<ArtifactReference>();

            // Keyed by media AmtId, so all DF rows that share an AmtId merge into one sync
            // reference carrying several sub references.
            var syncReferencesDictionary = new Dictionary<string, ArtifactReference>();

            // A null input gives an empty list rather than null.
            if (references == null)
            {
                return syncReferencesDictionary.Values.ToList();
            }

            // One out variable is shared by the three loops. Rows are handled citation rows first,
            // then fact rows, then person rows, and rows of any other Type are dropped. Only the
            // citation loop sets Id on a new reference. For rows (A, Citation) and (A, Person),
            // the result is one reference A whose Id comes from the citation row, with one
            // citation sub reference and one person sub reference.
            ArtifactReference syncReference = null;

            // Citation references.
            foreach (var reference in references.Where(r => r.Type == (int)OwnerType.Citation))
            {
                // Create a new if not exists.
                if (!syncReferencesDictionary.TryGetValue(reference.AmtId, out syncReference))
                {
                    syncReference = new ArtifactReference
                    {
                        Id = reference.FtmId,
                        AmtId = reference.AmtId,
                        ClientId = reference.FtmId,
                    };

                    syncReferencesDictionary.Add(reference.AmtId, syncReference);
                }

                // The citation AmtId is looked up by the row's owner id, and the first of possibly
                // several is used. When none is found, the sub reference falls back to the media
                // AmtId.
                var citationAmtid = dataProvider.SyncCitationProvider.GetAmtIds(reference.OwnerId)?.FirstOrDefault();

                syncReference.AddCitationReference(new FTM.Sync.Data.CitationReference
                {
                    Id = reference.FtmId,
                    AmtId = citationAmtid ?? reference.AmtId,
                    CitationId = reference.OwnerId.ToString(),
                    ClientId = reference.FtmId,
                });
            }

            // Fact references.
            foreach (var reference in references.Where(r => r.Type == (int)OwnerType.Fact))
            {
                // Create a new if not exists.
                if (!syncReferencesDictionary.TryGetValue(reference.AmtId, out syncReference))
                {
                    // A reference first created here has no Id, because only the citation loop
                    // sets one.
                    syncReference = new ArtifactReference
                    {
                        AmtId = reference.AmtId,
                        ClientId = reference.FtmId,
                    };

                    syncReferencesDictionary.Add(reference.AmtId, syncReference);
                }

                // Unlike the other loops, the fact AmtId is looked up by the row's FtmId rather
                // than its OwnerId, and it falls back to the media AmtId when null.
                var factAmtid = dataProvider.SyncFactProvider.GetFactAmtId(reference.FtmId);

                syncReference.AddFactReference(new FactReference
                {
                    Id = reference.FtmId,
                    AmtId = factAmtid ?? reference.AmtId,
                    FactId = reference.OwnerId.ToString(),
                    ClientId = reference.FtmId,
                });
            }

            // Person references.
            foreach (var reference in references.Where(r => r.Type == (int)OwnerType.Person))
            {
                // Create a new if not exists.
                if (!syncReferencesDictionary.TryGetValue(reference.AmtId, out syncReference))
                {
                    // A reference first created here also has no Id; a citation row for the same
                    // AmtId would already have created it in the first loop.
                    syncReference = new ArtifactReference
                    {
                        AmtId = reference.AmtId,
                        ClientId = reference.FtmId,
                    };

                    syncReferencesDictionary.Add(reference.AmtId, syncReference);
                }

                // The person AmtId is looked up by owner id and falls back to the media AmtId when
                // null.
                var personAmtid = dataProvider.SyncPersonProvider.GetPersonAmtId(reference.OwnerId);

                // The sub reference's Id is the owner (person) id, whereas citation and fact sub
                // references use the row's FtmId.
                syncReference.AddPersonReference(new PersonReference
                {
                    AmtId = personAmtid ?? reference.AmtId,
                    Id = reference.OwnerId.ToString(),
                    ClientId = reference.FtmId,
                });
            }

            return syncReferencesDictionary.Values.ToList();
        }
        #endregion Media References

        #region Media

        /// <summary>
        /// Coalesces a null FtmId to an empty string; GetArtifactFtmIdByAmtId below returns the
        /// provider result without this coalescing.
        /// </summary>
        public string GetMediaFtmId(string amtId)
        {
            if (!IsSyncDataBaseExists()) return string.Empty;

            return dataProvider.SyncArtifactProvider.GetItemFtmId(amtId) ?? string.Empty;
        }

        #endregion Media

        #region Facts

        /// <summary>
        /// Empty list both when the database is missing and when GetFtmFacts returns null.
        /// </summary>
        public List<Fact> GetFacts(long ownerId)
        {
            var factsList = new List<Fact>();

            if (!IsSyncDataBaseExists()) return factsList;

            var facts = GetFtmFacts(ownerId);

            if (facts != null)
            {
                DfFact2SyncFact(facts, factsList);
            }
            return factsList;
        }
        /// <summary>
        /// Creates the temporary owner id index on the fact table, the key GetFtmFacts queries by.
        /// </summary>
        public void ImprovePerformanceOfGetFacts()
        {
            if (!IsSyncDataBaseExists()) return;

            dataProvider.SyncFactProvider.CreateTemporaryIndexForOwnerId();
        }

        /// <summary>
        /// Deletes the temporary owner id index through the fact provider.
        /// </summary>
        public void DisablePerformanceOfGetFacts()
        {
            if (!IsSyncDataBaseExists()) return;

            dataProvider.SyncFactProvider.DeleteTemporaryIndexForOwnerId();
        }

        /// <summary>
        /// Drops the temporary owner id index, separately from the delete above.
        /// </summary>
        public void DropPerformanceOfGetFacts()
        {
            if (!IsSyncDataBaseExists())
                return;

            dataProvider.SyncFactProvider.DropTemporaryIndexForOwnerId();
        }

        /// <summary>
        /// Async form of GetFacts with the same empty-list results.
        /// </summary>
        public async Task<List<Fact>> GetFactsAsync(long ownerId)
        {
            var factsList = new List<Fact>();

            if (!IsSyncDataBaseExists()) return factsList;

            var facts = await GetFtmFactsAsync(ownerId);

            if (facts != null)
            {
                DfFact2SyncFact(facts, factsList);
            }
            return factsList;
        }

        /// <summary>
        /// Appends to the caller's list instead of returning a new one; Id and ClientId both
        /// receive the DF FtmID.
        /// </summary>
        private void DfFact2SyncFact(List<FTM.Data.DF.Sync.DataObjects.Fact> facts, List<Fact> factsList)
        {
            foreach (var item in facts)
            {
                factsList.Add(new Fact
                {
                    Id = item.FtmID,
                    AmtId = item.AmtID,
                    ClientId = item.FtmID,
                });
            }
        }

        #endregion Facts

        #region Deleted Facts

        /// <summary>
        /// Returns the AmtIds recorded as deleted facts for this owner, or null when the database
        /// is missing.
        /// </summary>
        public List<string> GetFactsDeleted(long ownerId)
        {
            if (!IsSyncDataBaseExists()) return null;
            return dataProvider.SyncFactDeleteProvider.GetAmtIdByOwner(ownerId);
        }

        /// <summary>
        /// Async form of GetFactsDeleted; it also returns null without a database.
        /// </summary>
        public async Task<List<string>> GetFactsDeletedAsync(long ownerId)
        {
            if (!IsSyncDataBaseExists()) return null;
            return await dataProvider.SyncFactDeleteProvider.GetAmtIdByOwnerAsync(ownerId);
        }

        #endregion Deleted Facts

        #region Artifacts

        /// <summary>
        /// Converts every stored artifact: Size becomes text and FtmFileDate is parsed with
        /// Date.Parse. AmtHeight and AmtWidth are not copied here, unlike in GetArtifactByAmtId.
        /// </summary>
        public List<Artifact> GetArtifacts()
        {
            var artifactList = new List<Artifact>();

            if (!IsSyncDataBaseExists()) return artifactList;

            var ftmArtifacts = dataProvider.SyncArtifactProvider.GetAllArtifacts();

            foreach (var item in ftmArtifacts)
            {
                artifactList.Add(new Artifact
                {
                    AmtId = item.AmtId,
                    ClientId = item.FtmId,
                    Size = item.Size.ToString(),
                    Wid = item.FtmWid,
                    Name = item.FtmFileCaption,
                    Description = item.FtmFileDescription,
                    Date = Date.Parse(item.FtmFileDate)
                });
            }
            return artifactList;
        }

        /// <summary>
        /// Returns null when the database is missing or no artifact has this AmtId; otherwise the
        /// same conversion as GetArtifacts, plus AmtHeight and AmtWidth.
        /// </summary>
        public Artifact GetArtifactByAmtId(string amtMediaId)
        {
            Artifact artifact = null;

            if (IsSyncDataBaseExists())
            {
                FTM.Data.DF.Sync.DataObjects.Artifact item;

                item = dataProvider.SyncArtifactProvider.GetArtifactsByAmtID(amtMediaId);

                if (item != null)
                {
                    return new Artifact
                    {
                        AmtId = item.AmtId,
                        ClientId = item.FtmId,
                        Size = item.Size.ToString(),
                        Wid = item.FtmWid,
                        Name = item.FtmFileCaption,
                        Description = item.FtmFileDescription,
                        Date = Date.Parse(item.FtmFileDate),
                        AmtHeight = item.AmtHeight,
                        AmtWidth = item.AmtWidth,
                    };
                }
            }
            return artifact;
        }

        /// <summary>
        /// Returns false without a database; otherwise the provider's result for re-keying the
        /// artifact from currentFtmId to newFtmId.
        /// </summary>
        public bool UpdateArtifactFtmId(string currentFtmId, string newFtmId)
        {
            if (!IsSyncDataBaseExists()) return false;

            return dataProvider.SyncArtifactProvider.UpdateArtifactFtmId(currentFtmId, newFtmId);
        }

        /// <summary>
        /// Returns the provider result as it is, without the empty-string coalescing used by the
        /// note and citation getters.
        /// </summary>
        public string GetArtifactAmtIdByFtmId(string ftmId)
        {
            if (!IsSyncDataBaseExists()) return string.Empty;

            return dataProvider.SyncArtifactProvider.GetItemAmtId(ftmId);
        }

        public string GetArtifactFtmIdByAmtId(string amtId)
        {
            if (!IsSyncDataBaseExists()) return string.Empty;

            return dataProvider.SyncArtifactProvider.GetItemFtmId(amtId);
        }

        /// <summary>
        /// Returns null without a database, so callers cannot tell that case apart from an artifact
        /// with no watermark id.
        /// </summary>
        public long? GetArtifactWatermarkIDByFtmID(string ftmID)
        {
            if (!IsSyncDataBaseExists()) return null;

            return dataProvider.SyncArtifactProvider.GetArtifactWatermarkIDByFtmID(ftmID);
        }

        /// <summary>
        /// Does nothing when no FtmId is mapped for amtId. Otherwise it removes the artifact's note
        /// (only when the FtmId is numeric), then every reference with this AmtId, then the
        /// artifact mapping itself.
        /// </summary>
        public void DeleteArtifact(string amtId)
        {
            if (!IsSyncDataBaseExists()) return;

            var artifactFtmID = dataProvider.SyncArtifactProvider.GetItemFtmId(amtId);

            if (artifactFtmID != null)
            {
                // Delete note
                if (long.TryParse(artifactFtmID, out var id))
                {
                    dataProvider.SyncNoteProvider.DeleteNoteBy(id, (int)NoteOwnerType.Artifact);
                }

                dataProvider.SyncArtifactReferenceProvider.DeleteByAmtId(amtId);
                dataProvider.SyncArtifactProvider.DeleteArtifact(amtId);
            }
        }

        /// <summary>
        /// Removes only the references of this media owned by the given owner and type, leaving its
        /// other references.
        /// </summary>
        public void DeleteArtifactReferences(string amtId, long ownerId, OwnerType ownerType)
        {
            if (!IsSyncDataBaseExists()) return;

            dataProvider.SyncArtifactReferenceProvider.DeleteByAmtIdAndOwnerOfType(amtId, ownerId, (int)ownerType);
        }

        /// <summary>
        /// Removes every reference of this media, whatever its owner.
        /// </summary>
        public void DeleteArtifactReferences(string amtId)
        {
            if (!IsSyncDataBaseExists()) return;

            dataProvider.SyncArtifactReferenceProvider.DeleteByAmtId(amtId);
        }

        #endregion Artifacts

        #region Media tags

        /// <summary>
        /// Returns null when the database is missing, not an empty list.
        /// </summary>
        public List<FTM.Data.DF.Sync.DataObjects.MediaTag> GetMediaTagListByPerson(string amtPersonId)
        {
            if (!IsSyncDataBaseExists()) return null;

            return dataProvider.SyncMediaTagProvider.GetMediaTagsByPersonAmtId(amtPersonId);
        }

        #endregion Media tags

        #region Settings

        /// <summary>
        /// Starts from a default FtmSyncSetting and overwrites only the fields whose names it
        /// finds. A flag is true only when its stored value is exactly "1", so "true" or "01" read
        /// as false. Unknown names are ignored. An exception stops reading and returns whatever was
        /// filled in so far.
        /// </summary>
        public FtmSyncSetting GetSettings()
        {
            var ftmSyncSettings = new FtmSyncSetting();

            if (!IsSyncDataBaseExists()) return ftmSyncSettings;

            try
            {
                // Besides the database itself, the sync tables must exist; otherwise the defaults
                // are returned.
                if (dataProvider != null && dataProvider.IsDatabaseSyncTablesExist())
                {
                    var ftmSettings = dataProvider.SyncSettingsProvider.GetSettings();

                    // The null-conditional comparison is false for a null list, so a null result
                    // skips the loop.
                    if (ftmSettings?.Count > 0)
                    {
                        foreach (var setting in ftmSettings)
                        {
                            if (setting.Name == SettingAutoUpdate)
                            {
                                ftmSyncSettings.AutoUpdate = (setting.StringValue == "1");
                            }
                            else if (setting.Name == SettingIncludePrivateFacts)
                            {
                                ftmSyncSettings.IncludePrivateFacts = setting.StringValue == "1";
                            }
                            else if (setting.Name == SettingIncludePrivateNotes)
                            {
                                ftmSyncSettings.IncludePrivateNotes = setting.StringValue == "1";
                            }
                            else if (setting.Name == SettingIsRunningInPortableMode)
                            {
                                ftmSyncSettings.IsRunningInPortableMode = setting.StringValue == "1";
                            }
                            else if (setting.Name == SettingWasMigratedFrom2012)
                            {
                                ftmSyncSettings.WasMigratedFrom2012 = setting.StringValue == "1";
                            }
                            else if (setting.Name == SettingCustomMachineName)
                            {
                                ftmSyncSettings.CustomMachineName = setting.StringValue;
                            }
                            else if (setting.Name == SettingLastFtmFilePath)
                            {
                                ftmSyncSettings.LastFtmFilePath = setting.StringValue;
                            }
                            else if (setting.Name == SettingLastOpenedOnMachine)
                            {
                                ftmSyncSettings.LastOpenedOnMachine = setting.StringValue;
                            }
                            else if (setting.Name == SettingTemporaryImageMediaID)
                            {
                                ftmSyncSettings.TemporaryImageMediaID = setting.StringValue;
                            }
                            else if (setting.Name == SettingStartUpdateByAncServerTime)
                            {
                                ftmSyncSettings.StartUpdateByAncServerTime = setting.StringValue;
                            }
                            else if (setting.Name == SettingCrashUpdateByAncServerTime)
                            {
                                ftmSyncSettings.CrashUpdateByAncServerTime = setting.StringValue;
                            }
                            else if (setting.Name == SettingFTMSyncID)
                            {
                                ftmSyncSettings.FTMSyncID = setting.StringValue;
                            }
                            else if (setting.Name == SettingSyncErrorLogID)
                            {
                                ftmSyncSettings.SyncErrorLogID = setting.StringValue;
                            }
                        }
                    }
                }
            }
            catch
            {
            }

            return ftmSyncSettings;
        }

        /// <summary>
        /// Writes all thirteen settings on every call. Booleans are written as "1" or "0", matching
        /// the exact "1" test in GetSettings, so a round trip keeps them. String settings are
        /// written as they are, including null.
        /// </summary>
        public void SetSetting(FtmSyncSetting ftmSettings)
        {
            if (!IsSyncDataBaseExists()) return;

            var settings = new List<Setting>() {
                      new Setting() { Name = SettingAutoUpdate, StringValue = ftmSettings.AutoUpdate ? "1" : "0" }
                    , new Setting() { Name = SettingIncludePrivateFacts, StringValue = ftmSettings.IncludePrivateFacts ? "1" : "0" }
                    , new Setting() { Name = SettingIncludePrivateNotes, StringValue = ftmSettings.IncludePrivateNotes ? "1" : "0" }
                    , new Setting() { Name = SettingWasMigratedFrom2012, StringValue = ftmSettings.WasMigratedFrom2012 ? "1" : "0" }
                    , new Setting() { Name = SettingIsRunningInPortableMode, StringValue = ftmSettings.IsRunningInPortableMode ? "1" : "0" }
                    , new Setting() { Name = SettingCustomMachineName, StringValue = ftmSettings.CustomMachineName }
                    , new Setting() { Name = SettingLastFtmFilePath, StringValue = ftmSettings.LastFtmFilePath }
                    , new Setting() { Name = SettingLastOpenedOnMachine, StringValue = ftmSettings.LastOpenedOnMachine }
                    , new Setting() { Name = SettingTemporaryImageMediaID, StringValue = ftmSettings.TemporaryImageMediaID }
                    , new Setting() { Name = SettingStartUpdateByAncServerTime, StringValue = ftmSettings.StartUpdateByAncServerTime}
                    , new Setting() { Name = SettingCrashUpdateByAncServerTime, StringValue = ftmSettings.CrashUpdateByAncServerTime}
                    , new Setting() { Name = SettingFTMSyncID, StringValue = ftmSettings.FTMSyncID}
                    , new Setting() { Name = SettingSyncErrorLogID, StringValue = ftmSettings.SyncErrorLogID}
                };

            // The whole list is passed to the provider in a single SetSettings call.
            dataProvider.SyncSettingsProvider.SetSettings(settings);
        }
        #endregion Settings
        #endregion Public methods
    }
}
