using FTM.Data.DF.Utils;
using FTM.Sync.Data;
using FTM.Sync.Shared;
using System;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;

namespace FTM.Sync.Manager
{
    public partial class SyncManager : IDisposable
    {
        #region private methods
        /// <summary>
        /// Imports the mappings bulk.
        /// </summary>
        /// <param name="conn">The conn.</param>
        /// <param name="project">The project.</param>
        private void ImportMappingsBulk(SQLiteConnection conn, Project project)
        {
            // The maximum counts every person, artifact, source and repository, but repositories
            // that are skipped never advance the value, so the bar can stop below its maximum.
            // Example: 10 people and 2 repositories with one skipped end at 11 of 12.
            long progressMaximum = project.People.Count + project.Artifacts.Count + project.Sources.Count + project.Repositories.Count;
            long progressValue = 0;
            // All commands start as null so the finally block can dispose only those created
            // before an exception.
            SQLiteCommand cmdArtifact = null;
            SQLiteCommand cmdArtifactReference = null;
            SQLiteCommand cmdCitation = null;
            SQLiteCommand cmdCitationReference = null;
            SQLiteCommand cmdFact = null;
            SQLiteCommand cmdNote = null;
            SQLiteCommand cmdPerson = null;
            SQLiteCommand cmdRelationship = null;
            SQLiteCommand cmdSource = null;
            SQLiteCommand cmdWeblink = null;
            SQLiteCommand cmdRepository = null;
            try
            {
                // create a person command
                cmdPerson = new SQLiteCommand(conn);
                // Each command is prepared once, and each loop step only sets parameter values and
                // runs it again. Any field not set in a step keeps the value from the previous
                // row.
                cmdPerson.CommandText =
                    "Insert INTO Sync_Person (FtmId, AmtId) Values (@1, @2)";

                // create a parameter for our command
                var cmdPersonId = new SQLiteParameter("@1", DbType.Int64);
                var cmdPersonAmtId = new SQLiteParameter("@2", DbType.String);

                // add the parameters to the command
                cmdPerson.Parameters.Add(cmdPersonId);
                cmdPerson.Parameters.Add(cmdPersonAmtId);

                // create a fact command
                cmdFact = new SQLiteCommand(conn);
                cmdFact.CommandText =
                    "Insert INTO Sync_Fact (FtmId, AmtId, OwnerId) Values (@1, @2, @3)";

                // create a parameter for our command
                var cmdFactFtmId = new SQLiteParameter("@1", DbType.String);
                var cmdFactAmtId = new SQLiteParameter("@2", DbType.String);
                var cmdFactPersonId = new SQLiteParameter("@3", DbType.Int64);


                cmdFact.Parameters.Add(cmdFactFtmId);
                cmdFact.Parameters.Add(cmdFactAmtId);
                cmdFact.Parameters.Add(cmdFactPersonId);

                // create a relationship command
                cmdRelationship = new SQLiteCommand(conn);
                cmdRelationship.CommandText =
                    "Insert INTO Sync_Relationship (FtmId, AmtId, PersonId, OtherId, OwnerId, Type) Values (@1, @2, @3, @4, @5, @6)";

                // create a parameter for our command
                var cmdRelationshipFtmId = new SQLiteParameter("@1", DbType.String);
                var cmdRelationshipAmtId = new SQLiteParameter("@2", DbType.String);
                var cmdRelationshipSourceId = new SQLiteParameter("@3", DbType.Int64);
                var cmdRelationshipTargetId = new SQLiteParameter("@4", DbType.Int64);
                var cmdRelationshipOwnerId = new SQLiteParameter("@5", DbType.Int64);
                var cmdRelationshipType = new SQLiteParameter("@6", DbType.Int32);

                // add the parameters to the command
                cmdRelationship.Parameters.Add(cmdRelationshipFtmId);
                cmdRelationship.Parameters.Add(cmdRelationshipAmtId);
                cmdRelationship.Parameters.Add(cmdRelationshipSourceId);
                cmdRelationship.Parameters.Add(cmdRelationshipTargetId);
                cmdRelationship.Parameters.Add(cmdRelationshipOwnerId);
                cmdRelationship.Parameters.Add(cmdRelationshipType);

                // create a note command
                cmdNote = new SQLiteCommand(conn);
                // INSERT OR IGNORE is used only for notes, so a note whose row would break a
                // uniqueness rule is skipped silently, while a repeated person, fact,
                // relationship, weblink, citation, artifact, source or repository throws and ends
                // the whole import.
                cmdNote.CommandText =
                    "INSERT OR IGNORE INTO Sync_Note (FtmId, AmtId, OwnerId, OwnerType, IsResearchNote, IsPrivate) Values (@1, @2, @3, @4, @5, @6)";

                // create a parameter for our command
                var cmdNoteFtmId = new SQLiteParameter("@1", DbType.String);
                var cmdNoteAmtId = new SQLiteParameter("@2", DbType.String);
                var cmdNoteOwnerId = new SQLiteParameter("@3", DbType.Int64);
                var cmdNoteOwnerType = new SQLiteParameter("@4", DbType.Int16);
                var cmdNoteIsResearchNote = new SQLiteParameter("@5", DbType.Int16);
                var cmdNoteIsPrivate = new SQLiteParameter("@6", DbType.Int16);

                // add the parameters to the command
                cmdNote.Parameters.Add(cmdNoteFtmId);
                cmdNote.Parameters.Add(cmdNoteAmtId);
                cmdNote.Parameters.Add(cmdNoteOwnerId);
                cmdNote.Parameters.Add(cmdNoteOwnerType);
                cmdNote.Parameters.Add(cmdNoteIsResearchNote);
                cmdNote.Parameters.Add(cmdNoteIsPrivate);

                // create a weblink command
                cmdWeblink = new SQLiteCommand(conn);
                cmdWeblink.CommandText =
                    "Insert INTO Sync_Weblink (FtmId, AmtId, OwnerId) Values (@1, @2, @3)";

                // create a parameter for our command
                var cmdWeblinkFtmId = new SQLiteParameter("@1", DbType.Int64);
                var cmdWeblinkAmtId = new SQLiteParameter("@2", DbType.String);
                var cmdWeblinkPersonId = new SQLiteParameter("@3", DbType.Int64);

                // add the parameters to the command
                cmdWeblink.Parameters.Add(cmdWeblinkFtmId);
                cmdWeblink.Parameters.Add(cmdWeblinkAmtId);
                cmdWeblink.Parameters.Add(cmdWeblinkPersonId);

                // create an artifact command
                cmdArtifact = new SQLiteCommand(conn);
                cmdArtifact.CommandText =
                    "Insert INTO Sync_Artifact (FtmId, AmtId, Size) Values (@1, @2, @3)";

                // create a parameter for our command
                var cmdArtifactFtmId = new SQLiteParameter("@1", DbType.String);
                var cmdArtifactAmtId = new SQLiteParameter("@2", DbType.String);
                var cmdArtifactSize = new SQLiteParameter("@3", DbType.Int64);

                // add the parameters to the command
                cmdArtifact.Parameters.Add(cmdArtifactFtmId);
                cmdArtifact.Parameters.Add(cmdArtifactAmtId);
                cmdArtifact.Parameters.Add(cmdArtifactSize);

                // create an artifactReference command
                cmdArtifactReference = new SQLiteCommand(conn);
                cmdArtifactReference.CommandText =
                    "Insert INTO Sync_ArtifactReference (FtmId, AmtId, PersonId, OwnerId, Type) Values (@1, @2, @3, @4, @5)";

                // create a parameter for our command
                var cmdArtifactReferenceFtmId = new SQLiteParameter("@1", DbType.String);
                var cmdArtifactReferenceAmtId = new SQLiteParameter("@2", DbType.String);
                var cmdArtifactReferencePersonId = new SQLiteParameter("@3", DbType.Int64);
                var cmdArtifactReferenceOwnerId = new SQLiteParameter("@4", DbType.Int64);
                var cmdArtifactReferenceType = new SQLiteParameter("@5", DbType.Int32);

                // add the parameters to the command
                cmdArtifactReference.Parameters.Add(cmdArtifactReferenceFtmId);
                cmdArtifactReference.Parameters.Add(cmdArtifactReferenceAmtId);
                cmdArtifactReference.Parameters.Add(cmdArtifactReferencePersonId);
                cmdArtifactReference.Parameters.Add(cmdArtifactReferenceOwnerId);
                cmdArtifactReference.Parameters.Add(cmdArtifactReferenceType);

                // create a citation command
                cmdCitation = new SQLiteCommand(conn);
                cmdCitation.CommandText =
                    "Insert INTO Sync_Citation (FtmId, AmtId, OwnerId, CitationId) Values (@1, @2, @3, @4)";

                // create a parameter for our command
                var cmdCitationFtmId = new SQLiteParameter("@1", DbType.String);
                var cmdCitationAmtId = new SQLiteParameter("@2", DbType.String);
                var cmdCitationOwnerId = new SQLiteParameter("@3", DbType.Int64);
                var cmdCitationId = new SQLiteParameter("@4", DbType.Int64);

                // add the parameters to the command
                cmdCitation.Parameters.Add(cmdCitationFtmId);
                cmdCitation.Parameters.Add(cmdCitationAmtId);
                cmdCitation.Parameters.Add(cmdCitationOwnerId);
                cmdCitation.Parameters.Add(cmdCitationId);

                // create a citationReference command
                cmdCitationReference = new SQLiteCommand(conn);
                cmdCitationReference.CommandText =
                    "Insert INTO Sync_CitationReference (FtmId, AmtId, PersonId, FactId, CitationId) Values (@1, @2, @3, @4, @5)";

                // create a parameter for our command
                var cmdCitationReferenceFtmId = new SQLiteParameter("@1", DbType.String);
                var cmdCitationReferenceAmtId = new SQLiteParameter("@2", DbType.String);
                var cmdCitationReferencePersonId = new SQLiteParameter("@3", DbType.Int64);
                var cmdCitationReferenceFactId = new SQLiteParameter("@4", DbType.Int64);
                var cmdCitationReferenceCitationId = new SQLiteParameter("@5", DbType.Int64);

                // add the parameters to the command
                cmdCitationReference.Parameters.Add(cmdCitationReferenceFtmId);
                cmdCitationReference.Parameters.Add(cmdCitationReferenceAmtId);
                cmdCitationReference.Parameters.Add(cmdCitationReferencePersonId);
                cmdCitationReference.Parameters.Add(cmdCitationReferenceFactId);
                cmdCitationReference.Parameters.Add(cmdCitationReferenceCitationId);

                // create a managed source command
                cmdSource = new SQLiteCommand(conn);
                cmdSource.CommandText =
                    "Insert INTO Sync_Source (FtmId, AmtId) Values (@1, @2)";

                // create a parameter for our command
                var cmdSourceFtmId = new SQLiteParameter("@1", DbType.Int64);
                var cmdSourceAmtId = new SQLiteParameter("@2", DbType.String);

                // add the parameters to the command
                cmdSource.Parameters.Add(cmdSourceFtmId);
                cmdSource.Parameters.Add(cmdSourceAmtId);

                // create a managed repository command
                cmdRepository = new SQLiteCommand(conn);
                cmdRepository.CommandText =
                    "Insert INTO Sync_Repository (FtmId, AmtId) Values (@1, @2)";

                // create a parameter for our command
                var cmdRepositoryFtmId = new SQLiteParameter("@1", DbType.Int64);
                var cmdRepositoryAmtId = new SQLiteParameter("@2", DbType.String);

                // add the parameters to the command
                cmdRepository.Parameters.Add(cmdRepositoryFtmId);
                cmdRepository.Parameters.Add(cmdRepositoryAmtId);


                #region People
                foreach (Person person in project.People)
                {
                    this.ReportImportMappingsProgress(++progressValue, progressMaximum);

                    // This throws FormatException when the person id is not numeric, which ends
                    // the import with the rows already written left in place.
                    long personId = long.Parse(person.Id);

                    // set parameters for person
                    cmdPersonAmtId.Value = person.AmtId;
                    cmdPersonId.Value = personId;
                    // add person
                    cmdPerson.ExecuteNonQuery();

                    #region relationship
                    foreach (Relationship relationship in person.Relationships)
                    {
                        // Relationships with no ClientId or with Role.None have no mapping to
                        // store, and their notes are skipped with them.
                        if (string.IsNullOrEmpty(relationship.ClientId) || relationship.Role == Role.None)
                            continue;

                        // parse ftm relationship Id
                        var relationshipCompoiste = new RelationshipComposite();
                        relationshipCompoiste.ParseFtmRelationship(relationship.ClientId);

                        cmdRelationshipAmtId.Value = relationship.AmtId;
                        // The FtmId column takes the checked ClientId string, while the person,
                        // owner and target columns hold the numeric ids parsed from that same
                        // string.
                        cmdRelationshipFtmId.Value = this.CheckClientId(relationship.ClientId);
                        cmdRelationshipType.Value = (int)relationship.Role;
                        // Source, target and owner ids all come from the parsed ClientId and must
                        // be numeric; a value that does not parse throws.
                        cmdRelationshipSourceId.Value = long.Parse(relationshipCompoiste.Source);
                        cmdRelationshipTargetId.Value = long.Parse(relationshipCompoiste.Target);
                        cmdRelationshipOwnerId.Value = long.Parse(relationshipCompoiste.Id);
                        cmdRelationship.ExecuteNonQuery();

                        // set parameters for note
                        if (relationship.RtfNote != null && !relationship.RtfNote.SkipMapping && !string.IsNullOrEmpty(relationship.RtfNote.Id) && !string.IsNullOrEmpty(relationship.RtfNote.AmtId))
                        {
                            // set parameters for note
                            cmdNoteAmtId.Value = relationship.RtfNote.AmtId;
                            cmdNoteFtmId.Value = relationship.RtfNote.Id;
                            cmdNoteIsResearchNote.Value = 0;
                            cmdNoteIsPrivate.Value = relationship.RtfNote.IsPrivate ? 1 : 0;
                            // The owner here is relationship.Id, not the id parsed from ClientId,
                            // so the owner of a relationship note can differ from the OwnerId
                            // stored in Sync_Relationship for the same relationship.
                            cmdNoteOwnerId.Value = relationship.Id;
                            // add relationship note
                            cmdNote.ExecuteNonQuery();
                        }
                    }
                    #endregion

                    #region facts
                    foreach (Fact fact in person.Facts)
                    {
                        // Facts marked SkipMapping or with no ClientId are skipped together with
                        // their notes.
                        if (string.IsNullOrEmpty(fact.ClientId) || fact.SkipMapping)
                            continue;

                        // parse ftm clientId
                        var factComposite = new FactComposite();
                        factComposite.ParseFact(fact.ClientId);


                        // set parameters for fact
                        cmdFactAmtId.Value = fact.AmtId;
                        cmdFactFtmId.Value = this.CheckClientId(fact.ClientId);
                        cmdFactPersonId.Value = personId;
                        // add fact
                        cmdFact.ExecuteNonQuery();

                        // create a note
                        if (fact.RtfNote != null && !fact.RtfNote.SkipMapping && !string.IsNullOrEmpty(fact.RtfNote.Id) && !string.IsNullOrEmpty(fact.RtfNote.AmtId))
                        {
                            cmdNoteAmtId.Value = fact.RtfNote.AmtId;
                            cmdNoteFtmId.Value = fact.RtfNote.Id;
                            cmdNoteIsResearchNote.Value = 0;
                            cmdNoteIsPrivate.Value = fact.RtfNote.IsPrivate ? 1 : 0;
                            // The note owner is the id parsed from the fact ClientId, not the
                            // person, so the note links to the fact row rather than to the person
                            // row.
                            cmdNoteOwnerId.Value = factComposite.Id;
                            // add fact note
                            cmdNote.ExecuteNonQuery();
                        }
                    }
                    #endregion

                    // add weblinks
                    #region weblinks
                    foreach (Weblink weblink in person.Weblinks)
                    {
                        long weblinkId;
                        bool hasId = long.TryParse(weblink.ClientId, out weblinkId);
                        // A weblink is stored only when it has an online id and its ClientId
                        // parses to a positive number; any other weblink is dropped without a log
                        // entry.
                        if (!string.IsNullOrEmpty(weblink.AmtId) && hasId && weblinkId >= 1)
                        {
                            // set weblink parameters
                            cmdWeblinkAmtId.Value = weblink.AmtId;
                            cmdWeblinkFtmId.Value = weblinkId;
                            cmdWeblinkPersonId.Value = personId;
                            // add weblink
                            cmdWeblink.ExecuteNonQuery();
                        }
                    }
                    #endregion

                    #region citations
                    // A person's Citations can be null, so it is checked before the loop;
                    // Relationships, Facts, Weblinks and Artifacts are read without such a check.
                    if (person.Citations != null && person.Citations.Count > 0)
                    {
                        foreach (Citation citation in person.Citations)
                        {
                            // A citation without an online id, or one marked SkipMapping, is
                            // skipped together with its note and all of its references.
                            if (citation.SkipMapping || string.IsNullOrEmpty(citation.AmtId))
                                continue;

                            // parse fact id and citation id
                            var factCitation = new CitationComposite();
                            factCitation.ParseCitation(citation.ClientId);


                            // set citation parameters
                            cmdCitationFtmId.Value = this.CheckClientId(citation.ClientId);
                            cmdCitationAmtId.Value = citation.AmtId;
                            // The owner and citation ids are taken from the parsed ClientId and
                            // passed as they are into Int64 parameters.
                            cmdCitationOwnerId.Value = factCitation.OwnerId;
                            cmdCitationId.Value = factCitation.Id;
                            // set citation
                            cmdCitation.ExecuteNonQuery();

                            // set citation note parameters
                            if (citation.RtfNote != null && !citation.RtfNote.SkipMapping && !string.IsNullOrEmpty(citation.RtfNote.Id) && !string.IsNullOrEmpty(citation.RtfNote.AmtId))
                            {
                                // set parameters for note
                                cmdNoteAmtId.Value = citation.RtfNote.AmtId;
                                cmdNoteFtmId.Value = citation.RtfNote.Id;
                                cmdNoteIsResearchNote.Value = 0;
                                cmdNoteIsPrivate.Value = citation.RtfNote.IsPrivate ? 1 : 0;
                                cmdNoteOwnerId.Value = factCitation.Id;
                                // add citation note
                                cmdNote.ExecuteNonQuery();
                            }

                            // set citationReference parameters
                            foreach (CitationReference citationReference in citation.References)
                            {
                                if (string.IsNullOrEmpty(citationReference.ClientId) || citationReference.SkipMapping || string.IsNullOrEmpty(citationReference.AmtId))
                                    continue;

                                // parse fact id and citation id
                                var factCitationReference = new CitationReferenceComposite();
                                factCitationReference.ParseReference(citationReference.ClientId);


                                // create ids
                                cmdCitationReferenceFtmId.Value = this.CheckClientId(citationReference.ClientId);
                                cmdCitationReferenceAmtId.Value = citationReference.AmtId;
                                // All three ids come from the parsed ClientId and are parsed as
                                // long, so any part that is not numeric throws.
                                cmdCitationReferenceCitationId.Value = long.Parse(factCitationReference.CitationId);
                                cmdCitationReferencePersonId.Value = long.Parse(factCitationReference.PersonId);
                                cmdCitationReferenceFactId.Value = long.Parse(factCitationReference.FactId);
                                // set citationReference
                                cmdCitationReference.ExecuteNonQuery();
                            }
                        }
                    }
                    #endregion citations

                    #region records
                    // Unlike the other notes, the general person note is not checked for
                    // SkipMapping.
                    if (person.Note != null && !string.IsNullOrEmpty(person.Note.Id) && !string.IsNullOrEmpty(person.Note.AmtId))
                    {
                        cmdNoteAmtId.Value = person.Note.AmtId;
                        cmdNoteFtmId.Value = person.Note.Id;
                        cmdNoteIsResearchNote.Value = 0;
                        cmdNoteIsPrivate.Value = person.Note.IsPrivate ? 1 : 0;
                        cmdNoteOwnerId.Value = personId;
                        // OwnerType is set only for person notes, person research notes and
                        // artifact notes; relationship, fact and citation notes reuse whatever
                        // value the last of those left in the shared parameter, which is null if
                        // none has run yet.
                        cmdNoteOwnerType.Value = (short)person.Note.OwnerType;

                        // add person note
                        cmdNote.ExecuteNonQuery();
                    }

                    if (person.ResearchNote != null && !person.ResearchNote.SkipMapping && !string.IsNullOrEmpty(person.ResearchNote.Id) && !string.IsNullOrEmpty(person.ResearchNote.AmtId))
                    {
                        cmdNoteAmtId.Value = person.ResearchNote.AmtId;
                        cmdNoteFtmId.Value = person.ResearchNote.Id;
                        // This is the only place that stores 1, which marks the row as a research
                        // note.
                        cmdNoteIsResearchNote.Value = 1;
                        cmdNoteIsPrivate.Value = person.ResearchNote.IsPrivate ? 1 : 0;
                        cmdNoteOwnerId.Value = personId;
                        cmdNoteOwnerType.Value = (short)person.ResearchNote.OwnerType;
                        // add person research note
                        cmdNote.ExecuteNonQuery();
                    }

                    #endregion

                    #region artifacts

                    foreach (ArtifactReference artifactReference in person.Artifacts)
                    {
                        // An artifact reference with no online id produces none of its person,
                        // fact or citation rows.
                        if (string.IsNullOrEmpty(artifactReference.AmtId))
                            continue;

                        #region Person references
                        foreach (PersonReference personReference in artifactReference.PersonReferences)
                        {
                            // check for missing ids
                            if (string.IsNullOrEmpty(personReference.Id))
                                continue;

                            cmdArtifactReferenceAmtId.Value = artifactReference.AmtId;
                            cmdArtifactReferenceFtmId.Value = personReference.Id;

                            // init foreign keys
                            cmdArtifactReferencePersonId.Value = personId;
                            cmdArtifactReferenceOwnerId.Value = personId;
                            // indicates a person-level reference
                            cmdArtifactReferenceType.Value = 1;

                            //add personArtifactReference
                            cmdArtifactReference.ExecuteNonQuery();
                        }
                        #endregion

                        #region Fact references
                        foreach (FactReference factReference in artifactReference.FactReferences)
                        {
                            // check for missing ids
                            if (string.IsNullOrEmpty(factReference.ClientId))
                                continue;

                            // parse ftm clientId
                            var factComposite = new FactComposite();
                            factComposite.ParseFact(factReference.ClientId);
                            long factId = long.Parse(factComposite.Id);

                            cmdArtifactReferenceAmtId.Value = artifactReference.AmtId;
                            // FtmId takes factReference.Id, while the owner comes from parsing
                            // ClientId; only ClientId is checked for being empty.
                            cmdArtifactReferenceFtmId.Value = factReference.Id;

                            // init foreign keys
                            cmdArtifactReferencePersonId.Value = personId;
                            cmdArtifactReferenceOwnerId.Value = factId;
                            // indicates a fact-level reference
                            cmdArtifactReferenceType.Value = 2;

                            //add factArtifactReference
                            cmdArtifactReference.ExecuteNonQuery();
                        }
                        #endregion

                        #region CitationReferences
                        foreach (CitationReference citationReference in artifactReference.CitationReferences)
                        {
                            // check for missing ids
                            if (string.IsNullOrEmpty(citationReference.Id))
                                continue;

                            // parse ftm clientId
                            var factCitation = new CitationComposite();
                            factCitation.ParseCitation(citationReference.Id);

                            // A citation reference whose parsed id is not numeric is skipped here,
                            // not thrown, unlike the long.Parse calls elsewhere in this method.
                            if (long.TryParse(factCitation.Id, out var longId))
                            {
                                cmdArtifactReferenceAmtId.Value = artifactReference.AmtId;
                                cmdArtifactReferenceFtmId.Value = citationReference.Id;

                                // init foreign keys
                                cmdArtifactReferencePersonId.Value = personId;
                                cmdArtifactReferenceOwnerId.Value = longId;
                                // indicates a citation-level reference
                                cmdArtifactReferenceType.Value = 3;


                                //add citationArtifactReference
                                cmdArtifactReference.ExecuteNonQuery();
                            }
                        }
                        #endregion

                    }
                    #endregion
                }
                #endregion

                #region repositories
                if (project.Repositories != null && project.Repositories.Count > 0)
                {
                    foreach (Repository repository in project.Repositories)
                    {
                        if (repository.SkipMapping || string.IsNullOrEmpty(repository.AmtId))
                            continue;

                        // Progress is reported after the skip test, so skipped repositories do not
                        // count; sources and artifacts report before their skip tests.
                        this.ReportImportMappingsProgress(++progressValue, progressMaximum);

                        // set repository parameters
                        cmdRepositoryFtmId.Value = long.Parse(repository.ClientId);
                        cmdRepositoryAmtId.Value = repository.AmtId;
                        // add FtmId/AmtId pair
                        cmdRepository.ExecuteNonQuery();
                    }
                }
                #endregion repositories

                #region sources
                if (project.Sources != null && project.Sources.Count > 0)
                {
                    foreach (Source source in project.Sources)
                    {
                        this.ReportImportMappingsProgress(++progressValue, progressMaximum);

                        if (source.SkipMapping || string.IsNullOrEmpty(source.AmtId) || string.IsNullOrEmpty(source.ClientId))
                            continue;

                        // set source parameters
                        cmdSourceFtmId.Value = long.Parse(source.ClientId);
                        cmdSourceAmtId.Value = source.AmtId;
                        // add FtmId/AmtId pair
                        cmdSource.ExecuteNonQuery();
                    }
                }
                #endregion

                #region data files
                if (project.Artifacts != null && project.Artifacts.Count > 0)
                {
                    foreach (Artifact artifact in project.Artifacts)
                    {
                        this.ReportImportMappingsProgress(++progressValue, progressMaximum);

                        // Artifacts missing either id are logged and skipped rather than thrown,
                        // so one bad artifact does not stop the import.
                        if (string.IsNullOrEmpty(artifact.AmtId))
                        {
                            SyncLog.AddLogEntry("Artifact.AmtId is null or empty - skipped: " + artifact.ToString("f"));
                            continue;
                        }

                        if (string.IsNullOrEmpty(artifact.ClientId))
                        {
                            SyncLog.AddLogEntry("Artifact.ClientId is null or empty - skipped: " + artifact.ToString("f"));
                            continue;
                        }

                        // try to parse uploaded file size as long from string property
                        long longLength;
                        // When Size is missing or not a number, TryParse leaves 0, so the stored
                        // size is 0 and the artifact is not skipped.
                        long.TryParse(artifact.Size, out longLength);

                        // set artifact parameters
                        cmdArtifactAmtId.Value = artifact.AmtId;
                        cmdArtifactFtmId.Value = artifact.ClientId;
                        cmdArtifactSize.Value = longLength;
                        // set artifact
                        cmdArtifact.ExecuteNonQuery();
                        // set artifact note parameters
                        if (artifact.RtfNote != null && !artifact.RtfNote.SkipMapping && !string.IsNullOrEmpty(artifact.RtfNote.Id) && !string.IsNullOrEmpty(artifact.RtfNote.AmtId))
                        {
                            // set parameters for note
                            cmdNoteAmtId.Value = artifact.RtfNote.AmtId;
                            cmdNoteFtmId.Value = artifact.RtfNote.Id;
                            cmdNoteIsResearchNote.Value = 0;
                            cmdNoteIsPrivate.Value = artifact.RtfNote.IsPrivate ? 1 : 0;
                            cmdNoteOwnerId.Value = artifact.Id;
                            cmdNoteOwnerType.Value = (short)artifact.RtfNote.OwnerType;
                            // add artifact note
                            cmdNote.ExecuteNonQuery();
                        }
                    }
                }
                #endregion data file

            }
            finally
            {
                // Every command created is disposed whether the import finishes or throws.
                cmdArtifact?.Dispose();
                cmdArtifactReference?.Dispose();
                cmdCitation?.Dispose();
                cmdCitationReference?.Dispose();
                cmdFact?.Dispose();
                cmdNote?.Dispose();
                cmdPerson?.Dispose();
                cmdRelationship?.Dispose();
                cmdSource?.Dispose();
                cmdWeblink?.Dispose();
                cmdRepository?.Dispose();
            }
        }
        #endregion

        public void RemovePersonMappings(long personId)
        {
            // The relationship, fact and note rows are deleted before the person row, all in one
            // transaction, so either all links for the person go or none do.
            using (IDQTransaction transaction = dataProvider.BeginTransaction())
            {
                try
                {
                    this.dataProvider.SyncRelationshipProvider.DeleteRelationshipsByPersonId(personId);
                    this.dataProvider.SyncFactProvider.DeleteFactsForPerson(personId);
                    // This passes the person id with 0 and false; from the calls shown, their
                    // meaning is not stated.
                    this.dataProvider.SyncNoteProvider.DeleteNoteBy(personId, 0, false);
                    this.dataProvider.SyncPersonProvider.DeletePerson(personId);

                    transaction.Commit();
                }
                catch (Exception)
                {
                    // Any failure rolls back and is swallowed, so callers cannot tell that the
                    // mappings were left in place.
                    transaction.Rollback();
                }
            }
        }

        public void RemoveRelationshipMappings(long relationshipId)
        {
            // Only the relationship row is removed; this method runs no transaction and makes no
            // note deletion.
            this.dataProvider.SyncRelationshipProvider.DeleteRelationshipByID(relationshipId);
        }

        public void RemoveFactMappings(long factId)
        {
            // Only the fact row is removed, with no transaction.
            this.dataProvider.SyncFactProvider.DeleteFactByFactID(factId);
        }
    }
}
