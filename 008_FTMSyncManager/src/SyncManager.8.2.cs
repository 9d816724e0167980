namespace FTM.Sync.Manager
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using FTM.Data.DB;
    using FTM.Data.DF.Sync;
    using FTM.Data.DF.Sync.DataObjects;
    using FTM.Data.NextDB;
    using FTM.Shared;
    using FTM.Sync.Data;
    using FTM.Sync.Shared;

    using TaldaTor.Shared.Interfaces;

    using Relationship = FTM.Data.DF.Sync.DataObjects.Relationship;

    /// <summary>
    /// The sync manager.
    /// </summary>
    public partial class SyncManager : IDisposable
    {
        #region Public Methods and Operators

        /// <summary>
        ///     Reverse FTM to AMT
        /// </summary>
        /// <param name="project">
        ///     The project.
        /// </param>
        /// <param name="ftmDatabase">
        ///     The ftmDatabase.
        /// </param>
        /// <param name="fullOnlineTree">
        ///     full online tree
        /// </param>
        public void ReverseMappingsNew(Project project, IFtmDatabaseNext ftmDatabase, Project fullOnlineTree)
        {
            // Placeholder persons created while repairing relations, keyed by AMT id so each
            // target is added only once; they are flushed into the project after the
            // missing-people pass or at the end of the method.
            var personMap = new Dictionary<string, Person>();
            var personUpdateList = new List<string>();

            // Get deleted in last sync.
            var currentState = GetCurrentState();
            // Local ids of persons deleted in the desktop database since the last sync; duplicates
            // are skipped so each id appears once.
            var personIds = new List<int>();
            if (currentState != null)
            {
                // The window runs from the last sync time up to now in UTC; with no current state
                // no deletes are read and the list stays empty.
                var deleted = ftmDatabase.DbDeletedManager.GetDeletes(currentState.LastSync, DateTime.UtcNow);
                if (deleted != null)
                {
                    // IsAssignableFrom also counts item types derived from IDbPerson as deleted
                    // persons.
                    var deletedPersons = deleted.Where(c => typeof(IDbPerson).IsAssignableFrom(c.ItemType)).ToList();
                    foreach (var person in deletedPersons)
                    {
                        if (!personIds.Contains(person.ItemID))
                        {
                            personIds.Add(person.ItemID);
                        }
                    }
                }
            }

            // This must run before the retry pass below, because it is what fills
            // project.MissingPeople and takes the locally deleted person ids into account.
            CheckMissingFTMDataAndFixit(ftmDatabase, personIds, ref project);
            if (project.MissingPeople != null && project.MissingPeople.Count > 0
                && fullOnlineTree != null && fullOnlineTree.People != null && fullOnlineTree.People.Count > 0)
            {
                // retries stays true only if every missing person was replaced by its full online
                // copy; the first one that cannot be replaced stops the loop, and the whole
                // MissingPeople list is then kept.
                var retries = true;
                foreach (var missingPerson in project.MissingPeople)
                {
                    var fixedMissingPerson = false;
                    var changedPerson = project.People.FirstOrDefault(p => p.AmtId == missingPerson.AmtId);
                    if (changedPerson != null || missingPerson.HasMissingRelationships)
                    {
                        var fullOnlinePerson = fullOnlineTree.People.FirstOrDefault(p => p.AmtId == missingPerson.AmtId);
                        if (fullOnlinePerson != null)
                        {
                            ResetPersonOp(
                                project,
                                ftmDatabase,
                                fullOnlinePerson,
                                OperationType.Change,
                                OperationType.New,
                                ref personMap);
                            if (changedPerson != null)
                            {
                                project.People.Remove(changedPerson);
                            }

                            project.People.Add(fullOnlinePerson);
                            fixedMissingPerson = true;
                            // personUpdateList marks persons already replaced by their full online
                            // copy, so the person loop below does not park them in MissingPeople
                            // again.
                            if (!personUpdateList.Contains(fullOnlinePerson.AmtId))
                            {
                                personUpdateList.Add(fullOnlinePerson.AmtId);
                            }
                        }
                    }

                    if (!fixedMissingPerson)
                    {
                        retries = false;
                        break;
                    }
                }

                if (retries)
                {
                    project.MissingPeople = new List<Person>();
                }

                // Persons gathered in personMap by ResetPersonOp are split here: those still
                // having missing relationships go to MissingPeople, the rest join People.
                if (personMap.Count > 0)
                {
                    // E.g. person parent
                    foreach (var parentPerson in personMap.Values)
                    {
                        if (parentPerson.HasMissingRelationships && !project.MissingPeople.Contains(parentPerson))
                        {
                            project.MissingPeople.Add(parentPerson);
                        }
                        else if (!parentPerson.HasMissingRelationships)
                        {
                            project.People.Add(parentPerson);
                        }
                    }

                    // personMap is reset so the AddRange at the end of the method does not add
                    // these persons a second time.
                    personMap = new Dictionary<string, Person>();
                }
            }

            #region Artifacts

            // Fix id's using last mapping ftmid
            foreach (Artifact artifact in project.Artifacts)
            {
                // A null result means the sync base has no mapping for this artifact.
                string ftmID = this.dataProvider.SyncArtifactProvider.GetItemFtmId(artifact.AmtId);

                if (ftmID != null)
                {
                    // Ids are set even for a Delete so that the delete targets the local item.
                    artifact.ClientId = ftmID;
                    artifact.Id = ftmID;

                    if (artifact.Operation == OperationType.Delete)
                    {
                        continue;
                    }

                    int artifactId;
                    bool changeToNew = true;
                    // A non-numeric FTM id leaves changeToNew true, so the artifact is re-sent as
                    // new with its ids cleared.
                    if (int.TryParse(ftmID, out artifactId))
                    {
                        var dbArtifact = ftmDatabase.DbMediaFileManager.Get(artifactId);
                        // Same keeps its ids even when the media file is absent locally; any other
                        // operation on a missing file drops the sync base entry and re-sends the
                        // artifact as new.
                        if (dbArtifact != null || artifact.Operation == OperationType.Same)
                        {
                            changeToNew = false;
                        }
                        else
                        {
                            artifact.IsMissingInFtm = true;
                            SyncLog.AddLogEntry(
                                "Can't find Artifact (DeleteArtifact from Syncbase) (FTMID/AMTID):" + artifactId + " "
                                + artifact.AmtId);
                            this.DeleteArtifact(artifact.AmtId);
                        }

                        // dbArtifact can be null here when the operation was Same, hence the
                        // null-conditional check.
                        if (!string.IsNullOrEmpty(dbArtifact?.FileName))
                        {
                            var fileName = dbArtifact.FileName;
                            // A "~\" prefix is relative to the media directory; Substring(1) keeps
                            // the backslash, so "~\a.jpg" becomes MediaDirectory + "\a.jpg".
                            if (fileName.IndexOf("~\\").Equals(0))
                            {
                                fileName = ftmDatabase.MediaDirectory + fileName.Substring(1);
                            }

                            // Ignored files become no-ops; continue skips the New/Same adjustment
                            // below.
                            if (Utils.IsFileIgnoredForSync(fileName))
                            {
                                artifact.IgnoreInChangeLog = true;
                                artifact.Operation = OperationType.Same;
                                artifact.IsSelfClosing = true;
                                continue;
                            }
                        }
                    }

                    if (changeToNew)
                    {
                        artifact.Operation = OperationType.New; // to be sure, add new artifact
                        artifact.ClientId = string.Empty;
                        artifact.Id = string.Empty;
                    }
                    else
                    {
                        // The artifact already exists locally, so it is not added again.
                        if (artifact.Operation == OperationType.New)
                        {
                            artifact.Operation = OperationType.Same;
                        }
                    }
                }
                else if (artifact.Operation != OperationType.Delete && artifact.Operation != OperationType.New)
                {
                    artifact.Operation = OperationType.New; // to be sure, add new artifact
                    SyncLog.AddLogEntry("Fixed Artifact (AMTID):" + artifact.AmtId);
                }
            }

            #endregion

            #region Persons

            // An index loop is used because People grows during the loop when placeholder target
            // persons are added below; persons added this way are also visited by later
            // iterations.
            for (int persCount = 0; persCount < project.People.Count; persCount++)
            {
                Person p = project.People[persCount];

                // Dictionaries needed for reverse mapping
                var factAmtFtmIdLookup = new Dictionary<string, string>();
                var citeAmtFtmIdLookup = new Dictionary<string, string>();

                // Set missing person ftmId with AMT/FTMID relation in Syncbase
                if (string.IsNullOrEmpty(p.Id))
                {
                    long personFtmId = this.GetPersonFtmId(p.AmtId);
                    // A sync base value of 0 or less means no mapping and leaves Id empty.
                    p.Id = personFtmId > 0 ? personFtmId.ToString() : string.Empty;
                    // A delete of a person that never had a local id has nothing to act on, so it
                    // is kept out of the change log.
                    if (string.IsNullOrEmpty(p.Id) && p.Operation == OperationType.Delete)
                    {
                        p.IgnoreInChangeLog = true;
                        continue;
                    }

                    if (string.IsNullOrEmpty(p.Id) && p.Operation != OperationType.New)
                    {
                        p.Operation = OperationType.New;
                        SyncLog.AddLogEntry("Fixing person to new with AMTID: " + p.AmtId);
                    }

                    // Changed online but unknown locally: its sub-objects are gathered and the
                    // person is parked in MissingPeople, unless its full online copy was already
                    // swapped in above.
                    if (string.IsNullOrEmpty(p.Id) && (p.Operation == OperationType.Change || personUpdateList.Contains(p.AmtId)))
                    {
                        p.Id = string.Empty;
                        this.FindMissingPersonSubObjects(project, ftmDatabase, p, ref personMap);

                        if (!personUpdateList.Contains(p.AmtId) && !project.MissingPeople.Contains(p))
                        {
                            project.MissingPeople.Add(p);
                            SyncLog.AddLogEntry(
                                "Adding to missing person - changed in AMT but without FtmId in FTM (empty FtmId): " +
                                p.AmtId);
                        }

                        continue;
                    }

                    // A new person without a local id needs no further mapping.
                    if (string.IsNullOrEmpty(p.Id) && p.Operation == OperationType.New)
                    {
                        continue;
                    }

                    if (personFtmId > 0)
                    {
                        // Set delete
                        if (p.Operation != OperationType.Same || personIds.Contains((int)personFtmId))
                        {
                            var dbPerson = ftmDatabase.DbPersonManager.Get((int)personFtmId);
                            if (dbPerson == null)
                            {
                                // set delete
                                bool isDeleted = personIds.Contains((int)personFtmId);
                                
                                personFtmId = 0;
                                p.Id = string.Empty;
                                if(isDeleted)
                                {
                                    continue;
                                }
                                DeletePerson(p.AmtId);
                                if (p.Operation == OperationType.Delete)
                                {
                                    continue;
                                }

                                this.FindMissingPersonSubObjects(project, ftmDatabase, p, ref personMap);

                                if (!personUpdateList.Contains(p.AmtId) && !project.MissingPeople.Contains(p))
                                {
                                    project.MissingPeople.Add(p);
                                    SyncLog.AddLogEntry(
                                        "Adding to missing person - changed in AMT but with FtmId which is absent in FTM (AMT/FTM) : " + p.AmtId + "/" + personFtmId);
                                }

                                continue;
                            }

                            // The local record exists, so a New operation becomes Change to avoid
                            // adding it twice.
                            if (p.Operation == OperationType.New)
                            {
                                p.Operation = OperationType.Change;
                            }
                        }
                    }

                    // Lets fix facts
                    foreach (Fact fact in p.Facts) // Changed facts
                    {
                        // ClientId holds a composite value; ParseFact extracts the plain local id
                        // from it.
                        fact.ClientId = this.GetFactFtmId(fact.AmtId);
                        if (!string.IsNullOrEmpty(fact.ClientId))
                        {
                            var factComposite = new FactComposite();
                            factComposite.ParseFact(fact.ClientId);
                            fact.Id = factComposite.Id;

                            int dataId = 0;
                            // A fact id that is zero or not numeric leaves the operation
                            // unchanged.
                            if (int.TryParse(fact.Id, out dataId) && dataId > 0)
                            {
                                var ftmFact = ftmDatabase.DbFactManager.Get(dataId);
                                if (ftmFact != null)
                                {
                                    if (fact.Operation == OperationType.New)
                                    {
                                        fact.Operation = OperationType.Change;
                                    }

                                    // For duplicate AMT ids the first mapping is kept.
                                    if (!factAmtFtmIdLookup.ContainsKey(fact.AmtId))
                                    {
                                        factAmtFtmIdLookup.Add(fact.AmtId, fact.Id);
                                    }
                                }
                                else
                                {
                                    fact.Id = string.Empty;
                                    fact.ClientId = string.Empty;
                                    // The stale sync base mapping is removed and a Change becomes
                                    // New, because the local fact is gone.
                                    this.DeleteFact(fact.AmtId, true);
                                    if (fact.Operation == OperationType.Change)
                                    {
                                        fact.Operation = OperationType.New;
                                    }
                                }
                            }
                        }
                        else if (fact.Operation != OperationType.Delete)
                        {
                            fact.Operation = OperationType.New;
                            SyncLog.AddLogEntry("Fixing person fact to new with AMTID: P/F " + p.AmtId + "/" + fact.AmtId);
                        }
                    }

                    // Lets fix relations

                    // Relations
                    foreach (Relationship rel in p.Relationships)
                    {
                        bool inverted = false;
                        string amtId = rel.AmtId;

                        // The AMT relationship id is composite; parsing it yields the role, source
                        // and target used below.
                        var amtComposite = new RelationshipComposite();
                        amtComposite.ParseAmtRelationship(amtId);
                        Relationship relationship = this.dataProvider.SyncRelationshipProvider.GetRelationshipForAmtID(amtId);

                        if (relationship == null)
                        {
                            // alternate relationship - for inverted ids
                            var relationTriple =
                                amtComposite.GetAlternateAmtId()
                                    .Select(x => new { amtId = x, relationship = this.dataProvider.SyncRelationshipProvider.GetRelationshipForAmtID(x) })
                                    .FirstOrDefault(x => x.relationship != null);
                            if (relationTriple != null)
                            {
                                amtId = relationTriple.amtId;
                                relationship = relationTriple.relationship;
                                inverted = true;
                            }
                        }

                        if (relationship != null)
                        {
                            // Fixes data from db
                            if (relationship.OwnerID == 0 && !string.IsNullOrEmpty(relationship.FtmID))
                            {
                                var ftmComposite = new RelationshipComposite();
                                if (ftmComposite.ParseFtmRelationship(relationship.FtmID))
                                {
                                    long ownerId = 0;
                                    if (long.TryParse(ftmComposite.Id, out ownerId))
                                    {
                                        relationship.OwnerID = ownerId;
                                    }
                                }
                            }

                            rel.Id = relationship.OwnerID.ToString();
                            rel.ClientId = this.CheckClientId(relationship.FtmID);
                            rel.Source = (inverted ? relationship.OtherID : relationship.PersonID).ToString();
                            rel.Target = (inverted ? relationship.PersonID : relationship.OtherID).ToString();
                            rel.Role = amtComposite.Role;

                            // Self-closing relations keep their operation.
                            if (!rel.IsSelfClosing && rel.Operation != OperationType.Delete)
                            {
                                rel.Operation = OperationType.Change;
                            }

                            if (rel.Operation != OperationType.Delete)
                            {
                                IDbRelationship ftmRel = null;
                                IDbChildRelationship ftmChildRel = null;

                                // Partner roles are looked up in the relationship table; every
                                // other role is looked up in the child relationship table.
                                if (rel.Role == Role.Partner || rel.Role == Role.Partner2)
                                {
                                    // partner relations
                                    ftmRel = ftmDatabase.DbRelationshipManager.Get((int)relationship.OwnerID);
                                }
                                else
                                {
                                    // Child - Parent relation
                                    ftmChildRel =
                                        ftmDatabase.DbChildRelationshipManager.Get((int)relationship.OwnerID);
                                }

                                // Parsing rel.AmtId again resets amtComposite to the relation's
                                // own id, so Source, Target and Role below refer to this person's
                                // view even when an alternate id was matched above.
                                if (ftmRel == null && ftmChildRel == null && amtComposite.ParseAmtRelationship(rel.AmtId))
                                {
                                    // No relation found
                                    string targetAmtID = p.AmtId.Equals(amtComposite.Source)
                                                             ? amtComposite.Target
                                                             : amtComposite.Source;
                                    Person targetPerson =
                                        project.People.FirstOrDefault(candidate => candidate.AmtId == targetAmtID);

                                    // If person doesn't exist in sync fle or references not exists
                                    // Create person
                                    bool personCreateExists = targetPerson == null;

                                    bool addRelations = true;

                                    if (!personCreateExists)
                                    {
                                        // Relations are added when the target has no relation
                                        // whose Target equals rel.Source as set above.
                                        addRelations = targetPerson.Relationships.FirstOrDefault(x => x.Target == rel.Source) == null;
                                    }

                                    if (personCreateExists || addRelations)
                                    {
                                        bool ignorePerson = false;
                                        var ignoreFtmId = GetPersonFtmId(targetAmtID);
                                        // A target mapped to a local id that no longer exists in
                                        // the database is skipped.
                                        if (ignoreFtmId > 0 && ftmDatabase.DbPersonManager.Get((int)ignoreFtmId) == null)
                                        {
                                            // ignore this person
                                            //- it is deleted
                                            ignorePerson = true;
                                        }

                                        if (!ignorePerson)
                                        {
                                            if (personCreateExists)
                                            {
                                                // The placeholder carries only ids; when the target
                                                // has no mapping, ignoreFtmId is 0 and Id becomes
                                                // "0".
                                                targetPerson = new Person();
                                                targetPerson.IsSelfClosing = false;
                                                targetPerson.Operation = OperationType.Change;
                                                targetPerson.AmtId = targetAmtID;
                                                targetPerson.Id = ignoreFtmId.ToString();
                                                targetPerson.ClientId = targetPerson.Id;
                                                project.People.Add(targetPerson);
                                                SyncLog.AddLogEntry(
                                                    "Missing FTM Data, Relations. Add TargetPerson to project with AMTID/FTMID "
                                                    + targetPerson.AmtId + "/" + targetPerson.Id);
                                            }

                                            if (addRelations)
                                            {
                                                rel.Operation =
                                                    OperationType.New; // Set operation for relation in project entry to new
                                                rel.ClientId = null; // New relation sync list entry
                                                rel.Id = null;
                                                // The relation is now new, so Source and Target hold
                                                // AMT ids instead of local ids.
                                                rel.Source = (inverted ? targetAmtID : p.AmtId).ToString();
                                                rel.Target = (inverted ? p.AmtId : targetAmtID).ToString();
                                                if (amtComposite.Role == Role.Partner
                                                    || amtComposite.Role == Role.Partner2
                                                    || amtComposite.Role == Role.Witness || amtComposite.Role == Role.Child)
                                                {
                                                    // When inverted, amtId already is the alternate id,
                                                    // which is the target's own view of the relation.
                                                    string targetRelAmtId = amtId;

                                                    if (!inverted)
                                                    {
                                                        targetRelAmtId = amtComposite.GetAlternateAmtId().FirstOrDefault();
                                                    }

                                                    AddReverseRelationToTarget(
                                                        ref targetPerson,
                                                        targetRelAmtId,
                                                        rel.Nature,
                                                        rel.Operation);
                                                }
                                                else if (amtComposite.Role == Role.Parent)
                                                {
                                                    string targetRelAmtId = amtId;

                                                    if (!inverted)
                                                    {
                                                        // The id is built from the target and this person
                                                        // plus a suffix chosen from this person's sex fact,
                                                        // e.g. target "A" and person "B" give "A_B_1", or
                                                        // "A_B_2" when the sex translates to male.
                                                        targetRelAmtId = targetPerson.AmtId + "_" + p.AmtId + "_1";
                                                        var sex = p.Facts.FirstOrDefault(
                                                            x => x.Token == FactTokenName.Sex);
                                                        if (sex != null
                                                            && Utils.TranslateSex(sex.Value) == Sex.Male)
                                                        {
                                                            targetRelAmtId = targetPerson.AmtId + "_" + p.AmtId + "_2";
                                                        }
                                                    }

                                                    AddReverseRelationToTarget(
                                                        ref targetPerson,
                                                        targetRelAmtId,
                                                        rel.Nature,
                                                        rel.Operation);
                                                }
                                            }

                                            // Only the first placeholder per AMT id is kept.
                                            if (!personMap.ContainsKey(targetAmtID))
                                            {
                                                personMap.Add(targetAmtID, targetPerson);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // IT'a new relationship  - can't fix even if added to map
                            if ((rel.Operation != OperationType.Same && rel.Operation != OperationType.Delete)
                                || rel.Role != Role.Parent)
                            {
                                if (rel.Operation != OperationType.Delete)
                                {
                                    rel.Operation = OperationType.New;
                                }
                            }
                        }
                    }

                    // Fix Citations
                    foreach (Citation cite in p.Citations)
                    {
                        IDbSource ftmCitation = null;
                        var amtCitation = this.dataProvider.SyncCitationProvider.GetCitation(cite.AmtId);
                        if (amtCitation != null)
                        {
                            if (cite.Operation == OperationType.New)
                            {
                                cite.Operation = OperationType.Change;
                            }

                            ftmCitation = ftmDatabase.DbCitationManager.Get((int)amtCitation.CitationID);
                            if (ftmCitation != null)
                            {
                                cite.Id = amtCitation.CitationID.ToString();
                                cite.ClientId = amtCitation.FtmID;
                                cite.PersonId = p.Id;

                                // A duplicate AMT id is logged and the first mapping is kept.
                                if (citeAmtFtmIdLookup.ContainsKey(cite.AmtId))
                                {
                                    SyncLog.AddLogEntry("citeAmtFtmIdLookup problem: Person: " + p.ToString("f"));
                                    SyncLog.AddLogEntry("citeAmtFtmIdLookup problem: Citation: " + cite.ToString("f"));
                                    SyncLog.AddLogEntry(
                                        "citeAmtFtmIdLookup problem: Old ID in map: " + citeAmtFtmIdLookup[cite.AmtId]);
                                }
                                else
                                {
                                    citeAmtFtmIdLookup.Add(cite.AmtId, cite.Id);
                                }
                            }
                            else
                            {
                                cite.Id = string.Empty;
                                cite.ClientId = string.Empty;
                                cite.PersonId = string.Empty;

                                // deleteFlag is false on every path here, so the citation is
                                // re-sent as new and its sync base entry is removed.
                                if (!cite.IsSelfClosing)
                                {
                                    bool deleteFlag = false;
                                    if (!string.IsNullOrEmpty(cite.SourceId))
                                    {
                                        // Find in project
                                        var projSource = project.Sources.FirstOrDefault(s => s.AmtId == cite.SourceId);

                                        if (projSource != null)
                                        {
                                            // Not delete source is added later to FTM
                                            deleteFlag = false;
                                        }
                                    }
                                    else
                                    {
                                        deleteFlag = false;
                                    }

                                    if (deleteFlag)
                                    {
                                        if (!project.MissingCitations.Contains(cite))
                                        {
                                            project.MissingCitations.Add(cite);
                                            SyncLog.AddLogEntry(
                                                "Adding to missing citations - changed citation AMT but CitationId which is not found in FTM (AMT/CitationId) : "
                                                + cite.AmtId + "/" + amtCitation.CitationID + "/" + amtCitation.ID);
                                        }
                                    }
                                    else
                                    {
                                        cite.Operation = OperationType.New;
                                        this.DeleteCitation(cite.AmtId);
                                    }
                                }
                            }
                        }
                        else if (cite.Operation == OperationType.Change || cite.Operation == OperationType.New)
                        {
                            // With no sync base entry, a changed or new citation has its source
                            // checked against the project and then the local database.
                            bool deleteFlag = true;
                            if (!string.IsNullOrEmpty(cite.SourceId))
                            {
                                // Find in project
                                var projSource = project.Sources.FirstOrDefault(s => s.AmtId == cite.SourceId);

                                if (projSource != null)
                                {
                                    // Not delete source is added later to FTM
                                    deleteFlag = false;
                                }
                                else
                                {
                                    // Source not exists in project - check FTM database by using Syncbase
                                    int ftmSourceId;
                                    string sourceFtmID = this.GetSourceFtmId(cite.SourceId);
                                    if (!string.IsNullOrEmpty(sourceFtmID)
                                        && int.TryParse(sourceFtmID, out ftmSourceId))
                                    {
                                        if (ftmSourceId > 0)
                                        {
                                            // Check FTM source
                                            var ftmSource = ftmDatabase.DbMasterSourceManager.Get(ftmSourceId);
                                            if (ftmSource != null)
                                            {
                                                // exists not delete
                                                deleteFlag = false;
                                            }
                                        }
                                    }

                                    // When the source is found nowhere, SourceId is cleared and
                                    // deleteFlag reset, so the citation is sent as new without a
                                    // source instead of being parked.
                                    if (deleteFlag)
                                    {
                                        cite.SourceId = "";

                                        // Set cancel delete flag for different catch
                                        deleteFlag = false;
                                    }
                                }
                            }
                            else
                            {
                                deleteFlag = false;
                            }

                            if (deleteFlag)
                            {
                                if (!project.MissingCitations.Contains(cite))
                                {
                                    project.MissingCitations.Add(cite);
                                    SyncLog.AddLogEntry(
                                        "Adding to missing citations - changed citation AMT but Source ID of citation is not found in FTM (AMT/CitationId) : "
                                        + cite.AmtId + "/" + amtCitation.CitationID + "/s:" + cite.SourceId);
                                }
                            }
                            else
                            {
                                cite.Id = "";
                                cite.ClientId = "";
                                cite.PersonId = string.Empty;
                                cite.Operation = OperationType.New;
                            }
                        }

                        // set links
                        foreach (CitationReference cref in cite.References)
                        {
                            // References are processed even when the citation is absent locally;
                            // ftmCitation is then null, so no link is found and the reference is
                            // reset.
                            CitationReference citeRef = this.dataProvider.SyncCitationReferenceProvider.GetCitationReference(cref.AmtId);

                            if (citeRef != null)
                            {
                                bool linkExists = false;
                                if (ftmCitation != null)
                                {
                                    var fact = ftmDatabase.DbFactManager.Get((int)citeRef.FactId);
                                    if (fact != null)
                                    {
                                        // check if citation ref is with link
                                        var link = ftmDatabase.DbCitationLinkManager.GetSourceLink(ftmCitation, fact);
                                        if (link != null)
                                        {
                                            linkExists = true;

                                            // Set link
                                            cref.Id = this.CheckClientId(citeRef.FtmId);
                                            cref.FactId = citeRef.FactId.ToString();
                                            cref.PersonId = citeRef.PersonId.ToString();
                                            cref.ClientId = this.CheckClientId(citeRef.FtmId);
                                            cref.CitationId = citeRef.CitationId.ToString();

                                            // A self-closing reference or citation is marked Same
                                            // rather than Change.
                                            if (!cref.IsSelfClosing && !cite.IsSelfClosing && (cref.Operation != OperationType.Delete))
                                            {
                                                cref.Operation = OperationType.Change;
                                            }
                                            else if (cref.Operation != OperationType.Delete)
                                            {
                                                cref.Operation = OperationType.Same;
                                            }
                                        }
                                    }
                                }

                                // fix link
                                if (!linkExists && cref.Operation != OperationType.Delete)
                                {
                                    cref.Id = string.Empty;
                                    cref.ClientId = string.Empty;
                                    if (!cref.IsSelfClosing)
                                    {
                                        cref.Operation = OperationType.New;
                                    }
                                }
                            }
                            else if (cref.Operation == OperationType.Change || cref.Operation == OperationType.New)
                            {
                                cref.Operation = OperationType.New;
                            }
                        }
                    }

                    // Notes
                    if (p.Note != null)
                    {
                        p.Note.Id = this.GetNoteFtmId(p.Note.AmtId);
                        // personFtmId is the sync base value here, or 0 if it was cleared above.
                        p.Note.OwnerId = personFtmId;
                        // A note without a local id is marked Change unless it is self-closing or
                        // deleted.
                        if (!p.Note.IsSelfClosing && string.IsNullOrEmpty(p.Note.Id) && p.Note.Operation != OperationType.Delete)
                        {
                            p.Note.Operation = OperationType.Change;
                        }
                    }

                    // Artifact References
                    if (p.Artifacts != null)
                    {
                        foreach (ArtifactReference artifactRef in p.Artifacts)
                        {
                            string ftmID = this.dataProvider.SyncArtifactProvider.GetItemFtmId(artifactRef.AmtId); // FTM ArtifactId
                            // An unmapped artifact reference is added as new unless it is a
                            // delete.
                            if (ftmID == null)
                            {
                                if (artifactRef.Operation != OperationType.Delete)
                                {
                                    artifactRef.Operation = OperationType.New;
                                }
                            }
                            else
                            {
                                artifactRef.Id = ftmID;
                                artifactRef.ClientId = ftmID;

                                int mediaFileId = 0;
                                var validReference = false;
                                // A non-numeric id leaves the nested references untouched.
                                if (int.TryParse(ftmID, out mediaFileId))
                                {
                                    // The flag is set when the media file is missing locally; all
                                    // nested references are then sent as new.
                                    if (ftmDatabase.DbMediaFileManager.Get(mediaFileId) == null)
                                    {
                                        artifactRef.Operation = OperationType.New;
                                        artifactRef.Id = string.Empty;
                                        artifactRef.ClientId = string.Empty;
                                        validReference = true;
                                    }

                                    if (artifactRef.PersonReferences != null)
                                    {
                                        foreach (PersonReference personArtifactRef in artifactRef.PersonReferences)
                                        {
                                            if (validReference)
                                            {
                                                personArtifactRef.Operation = OperationType.New;
                                            }
                                            else
                                            {
                                                string ftmRefID =
                                                    this.dataProvider.SyncArtifactReferenceProvider.GetArtifactReferenceFtmId(
                                                        artifactRef.AmtId,
                                                        personFtmId,
                                                        1);
                                                if (ftmRefID != null)
                                                {
                                                    personArtifactRef.Id = ftmRefID;
                                                    personArtifactRef.ClientId = ftmRefID;
                                                }

                                                if (personArtifactRef.Operation != OperationType.Delete)
                                                {
                                                    personArtifactRef.Operation = OperationType.Same;
                                                }
                                            }
                                        }
                                    }

                                    if (artifactRef.FactReferences != null)
                                    {
                                        foreach (FactReference factArtifactRef in artifactRef.FactReferences)
                                        {
                                            if (validReference)
                                            {
                                                factArtifactRef.Operation = OperationType.New;
                                            }
                                            else
                                            {
                                                string factFtmId;
                                                long id;

                                                // Only facts of this person that mapped to an
                                                // existing local fact are in the lookup; a reference
                                                // not found there keeps its operation.
                                                bool found = factAmtFtmIdLookup.TryGetValue(factArtifactRef.AmtId, out factFtmId);

                                                if (found && long.TryParse(factFtmId, out id))
                                                {
                                                    string ftmRefID =
                                                        this.dataProvider.SyncArtifactReferenceProvider.GetArtifactReferenceFtmId(
                                                            artifactRef.AmtId,
                                                            id,
                                                            2);

                                                    if (ftmRefID != null)
                                                    {
                                                        factArtifactRef.Id = ftmRefID;
                                                        factArtifactRef.ClientId = ftmRefID;
                                                        factArtifactRef.FactId = id.ToString();
                                                    }

                                                    if (factArtifactRef.Operation != OperationType.Delete)
                                                    {
                                                        factArtifactRef.Operation = OperationType.Same;
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    if (artifactRef.CitationReferences != null)
                                    {
                                        foreach (CitationReference citeArtifactRef in artifactRef.CitationReferences)
                                        {
                                            if (validReference)
                                            {
                                                citeArtifactRef.Operation = OperationType.New;
                                            }
                                            else
                                            {
                                                long id;
                                                string citeFtmId;

                                                // Only citations of this person found locally are in
                                                // the lookup; a reference not found there keeps its
                                                // operation.
                                                bool found = citeAmtFtmIdLookup.TryGetValue(citeArtifactRef.AmtId, out citeFtmId);

                                                if (found && long.TryParse(citeFtmId, out id))
                                                {
                                                    string ftmRefID =
                                                        this.dataProvider.SyncArtifactReferenceProvider.GetArtifactReferenceFtmId(
                                                            artifactRef.AmtId,
                                                            id,
                                                            3);

                                                    if (ftmRefID != null)
                                                    {
                                                        citeArtifactRef.Id = ftmRefID;
                                                        citeArtifactRef.ClientId = ftmRefID;
                                                        citeArtifactRef.CitationId = id.ToString();
                                                    }

                                                    if (citeArtifactRef.Operation != OperationType.Delete)
                                                    {
                                                        citeArtifactRef.Operation = OperationType.Same;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Placeholders from relation repair are added only when MissingPeople is non-empty.
            if (project.MissingPeople != null && project.MissingPeople.Count > 0
                && personMap.Count > 0)
            {
                project.People.AddRange(personMap.Values);
            }

            // Repositories and sources are checked after the person loop, so they see every person
            // added above.
            foreach (Repository repository in project.Repositories)
            {
                this.CheckIfRepositoryExists(project, ftmDatabase, repository);
            }

            foreach (Source source in project.Sources)
            {
                this.CheckIfSourceExists(project, ftmDatabase, source);
            }

            #endregion
        }
        #endregion
    }
}
