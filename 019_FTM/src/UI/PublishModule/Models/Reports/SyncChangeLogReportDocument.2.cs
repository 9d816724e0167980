/*
 * Builds the sync change log report as XML rows, one tabChanges element per change, from two
 * change sets: the Amt one and the Ftm one. GenerateReportSpecificData loads the Amt set first and
 * the Ftm set second, flipping _isAmtChangeSet so that AddProjectChangeItem fills the modified-by
 * column only for Amt rows. For each set, LoadChanges walks people, media, repositories, sources
 * and citations in that order. The Load methods turn each item's OperationType into display text
 * through GetOperationType, drop items whose text is empty (some kinds also skip private items),
 * and write rows titled from the local data service where possible, else from the change item.
 * Fact and relationship rows are first compared with the local records, so items the local tree
 * already matches are left out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FTM.Data;
using FTM.Services;
using FTM.Shared;
using FTM.Shared.Services;
using FTM.Sync.Data;
using FTM.Sync.Shared;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Utilities;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using WebServiceProxies;
using PersonName = TaldaTor.Shared.PersonName;

namespace FTM.UI.PublishModule.Models.Reports
{
    public sealed partial class SyncChangeLogReportDocument : BaseReportDocument
    {
        #region Fields

        /// <summary>
        /// Local data service used to look up people, facts, media, repositories, sources,
        /// citations and relationships by id; the constructor hands the same object to the base
        /// constructor.
        /// </summary>
        private readonly IDataService _dm;
        /// <summary>
        /// Consulted only by IsRelationshipChanged, both for its first verdict on a relationship
        /// and to find the local record that owns it.
        /// </summary>
        private readonly ISyncService _syncService;

        /// <summary>
        /// Changes from the Amt side; written first, and the only set whose rows get a modified-by
        /// value.
        /// </summary>
        private readonly Project _amtChanges;
        private readonly string _amtTreeName;
        /// <summary>
        /// Changes from the Ftm side; the constructor also collects its deleted people from this
        /// set.
        /// </summary>
        private readonly Project _ftmChanges;
        private readonly string _ftmTreeName;
        /// <summary>
        /// Maps a modifier id to an invitee whose Nickname is shown on Amt rows.
        /// AddProjectChangeItem reads it whenever an Amt row carries a non-empty id, so it must not
        /// be null in that case.
        /// </summary>
        private readonly Dictionary<Guid, TreeInvitee> _treeInvitees;
        private readonly string _treeOwner;
        /// <summary>
        /// True while the Amt change set is being written. Every row reads it to choose its
        /// modified-by value, so it must be set before each LoadChanges call.
        /// </summary>
        private bool _isAmtChangeSet;

        /// <summary>
        /// Set by LoadMedia when a deleted media item is private locally. Nothing in this class
        /// clears it, so once set it stays set for the life of the instance and makes LoadMedia
        /// append the asterisk footnote.
        /// </summary>
        private bool _addInfoIfPrivatizeOperation;

        /// <summary>
        /// People from the Ftm change set whose operation is Delete; stays null when that set has
        /// no people.
        /// </summary>
        private IList<Person> _ftmDeletedPersons;

        /// <summary>
        /// One indentation step. Rows nested under a fact or citation get this added to the
        /// caller's padding, so each nesting level adds four spaces.
        /// </summary>
        private const string _padding = "    ";
        private const bool _includeRelationships = true;
        /// <summary>
        /// Maximum title length for citation rows nested under a fact; longer titles are cut and
        /// get an ellipsis.
        /// </summary>
        private const int _trancateShort1 = 55;
        /// <summary>
        /// Maximum length of a fact row title, padding included, before it is cut and ends with an
        /// ellipsis.
        /// </summary>
        private const int _trancateShort2 = 60;
        /// <summary>
        /// Maximum citation title length in the Citations area.
        /// </summary>
        private const int _trancateLong = 200;

        /// <summary>
        /// Parses the text of local Name facts into given, family and suffix parts for
        /// IsFactChanged.
        /// </summary>
        private NameAuthority _nameAuth;

        #endregion Fields

        #region Constructors

        public SyncChangeLogReportDocument(
            BaseReportOptions reportOptions
          , IDataService dbManager
          , ISyncService syncService
          , string amtTreeName
          , Project amtChanges
          , string ftmTreeName
          , Project ftmChanges
          , Dictionary<Guid, TreeInvitee> treeInvitees
        )
            : base(reportOptions, dbManager)
        {
            reportName = "SyncChangeLogReport";

            _dm = dbManager;
            _syncService = syncService;

            _amtChanges = amtChanges;
            _amtTreeName = amtTreeName;
            _ftmChanges = ftmChanges;
            _ftmTreeName = ftmTreeName;
            _treeInvitees = treeInvitees;

            _nameAuth = new NameAuthority();

            // Credentials may be absent; in that case _treeOwner stays null.
            FTMSecurityContext securityCredentials = FTMSecurity.GetCredentials();
            if (securityCredentials != null)
            {
                // The tree owner is the default name in the modified-by column for Fenbera-side
                // rows. It is empty when the credentials carry no user name.
                _treeOwner = securityCredentials.UserName != null ? securityCredentials.UserName.UserName : string.Empty;
            }

            // The null-conditional chain makes the comparison false when the set, its people list
            // or the count is null, so the deleted list is built only for a non-empty people list.
            if (_ftmChanges?.People?.Count > 0)
            {
                _ftmDeletedPersons =
                    _ftmChanges.People.Where(p => p?.Operation == OperationType.Delete)?.ToList();
            }
        }

        #endregion

        protected override void GenerateReportSpecificData()
        {
            // The parse failure handler is attached only while rows are generated and is removed
            // at the end.
            _nameAuth.ParseFailure += _nameAuth_ParseFailure;

            string projectName = string.Format(GlobalStrings.ChangesFromFenbera, _amtTreeName);
            // The flag must be set before LoadChanges runs, because every row written during that
            // call reads it to pick its modified-by value.
            _isAmtChangeSet = true;
            LoadChanges(projectName, _amtChanges);

            projectName = string.Format(GlobalStrings.ChangesFromFTM, _ftmTreeName);
            // Ftm rows are written with the flag cleared, so their modified-by column is empty.
            _isAmtChangeSet = false;
            LoadChanges(projectName, _ftmChanges);

            _nameAuth.ParseFailure -= _nameAuth_ParseFailure;
        }

        private void LoadChanges(string projectName, Project changes)
        {
            // A null change set adds no rows for that side.
            if (changes != null)
            {
                // Area labels are prefixed with the digits 1 to 5 in the same order the areas are
                // loaded.
                LoadPeople(projectName, "1" + GlobalStrings.SyncChangeLogPeople, changes, changes.People);
                LoadMedia(projectName, "2" + GlobalStrings.SyncChangeLogMedia, changes.Artifacts);
                LoadRepositories(projectName, "3" + GlobalStrings.SyncChangeLogRepositories, changes.Repositories);
                LoadSources(projectName, "4" + GlobalStrings.SyncChangeLogSources, changes.Sources);
                // Citations are gathered from the people list rather than from a separate list,
                // because each citation is reached through a person that refers to it.
                LoadCitations(projectName, "5" + GlobalStrings.SyncChangeLogCitations, changes, changes.People);
            }
        }

        #region People

        /// <summary>
        /// Writes one unnumbered media row for each person reference, on each of the person's
        /// artifact links, whose operation is New, Update or Delete. Null links and null references
        /// are logged and skipped. The title comes from GetMediaTitleByRef, and the modifier comes
        /// from the person reference, not from the artifact.
        /// </summary>
        private void LoadPersonMedia(string projectName, string projectArea, Project changes, Person person, string padding)
        {
            if (person.Artifacts != null)
            {
                foreach (var personArtifactLink in person.Artifacts)
                {
                    if (personArtifactLink == null)
                    {
                        SyncLog.AddLogEntry($"ArtifactReference is null at {Utils.GetCallerMemberName()} for {(changes.FromAmt ? "Amt" : "Ftm")} changes");
                        continue;
                    }

                    foreach (var personReference in personArtifactLink.PersonReferences)
                    {
                        if (personReference == null)
                        {
                            SyncLog.AddLogEntry($"PersonReference is null at {Utils.GetCallerMemberName()} for {(changes.FromAmt ? "Amt" : "Ftm")} changes");
                            continue;
                        }

                        string operationType = GetOperationType(personReference.Operation);
                        if (!string.IsNullOrEmpty(operationType))
                        {
                            string change = string.Format(GlobalStrings.ChangeLog_MediaItem, padding, GetMediaTitleByRef(changes, personArtifactLink, operationType));
                            AddProjectChangeItem(projectName, projectArea, string.Empty, change, operationType, personReference.ModifyUid);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Decides whether a relationship belongs in the log. The sync service answers first, and a
        /// yes ends the check. Otherwise the relationship is checked against local data: an AmtId
        /// that RelationshipComposite cannot parse, an owner id of 0 or a missing local record each
        /// count as changed. Child-side roles are compared with the local child relationship, and
        /// other roles with the local relationship's note and nature.
        /// </summary>
        private bool IsRelationshipChanged(Relationship relationship)
        {
            bool isChanged = _syncService.IsRelationshipChanged(relationship);

            if (isChanged)
                return isChanged;

            // Ignore later Relationships added in sync because the Amt files doesn't contain Relationship toke
            var compositeId = new RelationshipComposite();
            // A false result means the AmtId does not parse as a composite relationship id, and
            // the relationship is reported.
            if (compositeId.ParseAmtRelationship(relationship.AmtId))
            {
                // An owner id of 0 means no local record owns this relationship, so it counts as
                // changed.
                int relationID = _syncService.GetRelationshipOwner(relationship);
                if (relationID != 0)
                {
                    if (relationship.Role == Role.Self
                        || relationship.Role == Role.Child_Of_FatherMother
                        || relationship.Role == Role.Step_Parent
                       )
                    {
                        // The service is cast to DataManager to reach the child relationship
                        // manager. If it is another type, the cast throws; LoadPersonRelationships
                        // catches that and still writes the row.
                        var child = ((IManagersProvider)(DataManager)_dm)?.FtmChildRelationshipManager?.Get(relationID);
                        if (child != null)
                        {
                            // Child_Of_FatherMother is compared with the father side and
                            // Step_Parent with the mother side, each against the nature mapped
                            // into local terms. A Self relationship with a local child record
                            // stays unchanged.
                            if (relationship.Role == Role.Child_Of_FatherMother)
                            {
                                if (child.RelationshipWithFather.Nature != SyncTransforms.Default.GetFtmRelationshipNature(relationship.Nature))
                                {
                                    isChanged = true;
                                }
                            }
                            else if (relationship.Role == Role.Step_Parent)
                            {
                                if (child.RelationshipWithMother.Nature != SyncTransforms.Default.GetFtmRelationshipNature(relationship.Nature))
                                {
                                    isChanged = true;
                                }
                            }
                        }
                        else
                        {
                            // No local child record under that owner id counts as changed.
                            isChanged = true;
                        }
                    }
                    else
                    {
                        IRelationship relationshipItem = this._dm.Relationships.Get(relationID);
                        if (relationshipItem != null)
                        {
                            // Note changes added after sync
                            if (relationship.RtfNote != null)
                            {
                                // A note with a pending operation marks the relationship changed
                                // before its nature is compared.
                                isChanged = relationship.RtfNote.Operation != OperationType.None;
                            }

                            // If already came through one of the above check then return the flag as it is
                            if (isChanged)
                            {
                                return isChanged;
                            }

                            // The change's nature is mapped into local values by SyncTransforms
                            // before the comparison, so equal natures from both models compare
                            // equal.
                            if (relationshipItem.Nature != SyncTransforms.Default.GetFtmRelationshipNature(relationship.Nature))
                            {
                                isChanged = true;
                            }

                            return isChanged;
                        }
                        // An owner id was found but it has no local relationship record, so the
                        // relationship is reported as changed.
                        isChanged = true;
                    }
                }
                else
                {
                    isChanged = true;
                }
            }
            else
            {
                isChanged = true;
            }
            return isChanged;
        }

        /// <summary>
        /// Compares a fact from the change set with its local record and returns false when nothing
        /// differs, so LoadPersonFacts can drop it. Checks run in this order and stop at the first
        /// difference: pending note, any null or non-None artifact link, non-integer id, token
        /// type, then by type either the name parts, the sex, or place, date and text. When the
        /// local fact or its type is missing, the result stays false.
        /// </summary>
        private bool IsFactChanged(Fact fact, Person person)
        {
            bool isChanged = false;

            // Note changes added after sync
            if (fact.RtfNote != null)
            {
                isChanged = fact.RtfNote.Operation != OperationType.None;
            }

            // If already came through one of the above check then return the flag as it is
            if (isChanged)
            {
                return isChanged;
            }

            //Artifact changes added after sync
            if (fact.Artifacts != null)
            {
                // A null artifact link counts as a change here, the same as one with a pending
                // operation.
                foreach (var element in fact.Artifacts)
                {
                    if (element == null || element.Operation != OperationType.None)
                    {
                        isChanged = true;
                        return isChanged;
                    }
                }
            }

            int factID = 0;

            // A fact id that is not an integer has no local record to compare with, so the fact is
            // reported as changed.
            if (int.TryParse(fact.Id, out factID))
            {
                var dbfact = _dm.Facts.Get(factID);

                if (dbfact?.Type != null)
                {
                    // The local fact type id is mapped to the change set's token so the two can be
                    // compared; a different token means the fact changed type.
                    FactTokenName factTokenName = SyncTransforms.Default.GetFactTokenName(dbfact.Type.ID);

                    isChanged = (fact.Token != factTokenName);
                    if (isChanged)
                    {
                        return isChanged;
                    }

                    if (factTokenName == FactTokenName.Name)
                    {
                        // The local Name fact stores the whole name as text, so it is parsed into
                        // parts before Given, Family and Suffix are compared under current-culture
                        // rules. A null parse result leaves the fact unchanged.
                        IPersonName nameInfo = _nameAuth.ParseName(dbfact.Text);

                        if (nameInfo != null)
                        {
                            isChanged = !Utils.AreEqual(fact.Given, nameInfo.GivenName, StringComparison.CurrentCulture)
                                        || !Utils.AreEqual(fact.Family, nameInfo.FamilyName, StringComparison.CurrentCulture)
                                        || !Utils.AreEqual(fact.Suffix, nameInfo.NameSuffix, StringComparison.CurrentCulture);
                        }
                    }
                    else if (factTokenName == FactTokenName.Sex)
                    {
                        int personID = 0;
                        if (int.TryParse(person.Id, out personID))
                        {
                            var dbperson = _dm.People.Get(personID);
                            // The null-conditional gives null when the local person is missing,
                            // which leaves the fact unchanged.
                            var prsnSex = dbperson?.Sex.ToString();
                            if (prsnSex != null)
                            {
                                // Only the first letter of the local sex text is compared,
                                // ignoring case. If that text were Male, the compared value is M,
                                // so a change value of m counts as equal.
                                isChanged = !Utils.AreEqual(fact.Value, string.IsNullOrEmpty(prsnSex) ? null : prsnSex.Substring(0, 1), StringComparison.InvariantCultureIgnoreCase);
                            }
                        }
                    }
                    else
                    {
                        // Check place info
                        string strPlaceName = null;
                        if (fact.Place != null)
                            strPlaceName = fact.Place.Value;

                        // A place present on only one side counts as a change; no place on either
                        // side counts as equal.
                        if ((dbfact.Place == null && !string.IsNullOrEmpty(strPlaceName))
                            || (dbfact.Place != null && string.IsNullOrEmpty(strPlaceName)))
                        {
                            isChanged = true;
                        }
                        else if (dbfact.Place == null && string.IsNullOrEmpty(strPlaceName))
                        {
                            isChanged = false;
                        }
                        else if (!string.IsNullOrEmpty(strPlaceName) && dbfact.Place.Name != null)
                        {
                            // When both places are present, the change's place text is compared
                            // with the local place's formatted string. If the local place has a
                            // null Name, no branch runs and the place counts as equal.
                            isChanged = !Utils.AreEqual(fact.Place.Value, ((IFormattableEx)dbfact.Place).ToString(), StringComparison.CurrentCulture);
                        }
                        if (isChanged)
                        {
                            return isChanged;
                        }

                        // Check date info
                        string strDateValue = null;
                        if (fact.Date != null)
                            strDateValue = fact.Date.Value;

                        // Dates follow the same one-side and both-missing rules as places, but the
                        // texts are matched ignoring case under invariant culture.
                        if ((dbfact.Date == null && !string.IsNullOrEmpty(strDateValue))
                            || (dbfact.Date != null && string.IsNullOrEmpty(strDateValue)))
                        {
                            isChanged = true;
                        }
                        else if (dbfact.Date == null && string.IsNullOrEmpty(strDateValue))
                        {
                            isChanged = false;
                        }
                        else if (dbfact.Date != null && !string.IsNullOrEmpty(strDateValue))
                        {
                            isChanged = !Utils.AreEqual(fact.Date.Value, ((IFormattableEx)dbfact.Date).ToString(), StringComparison.InvariantCultureIgnoreCase);
                        }
                        if (isChanged)
                        {
                            return isChanged;
                        }

                        // Check Text
                        isChanged = !Utils.AreEqual(fact.Value, dbfact.Text, StringComparison.CurrentCulture);
                    }
                }
            }
            else
            {
                // Reached only when the fact id does not parse as an integer.
                isChanged = true;
            }

            return isChanged;
        }

        /// <summary>
        /// Writes a row for each non-private fact with New, Update or Delete that IsFactChanged
        /// finds different from the local tree, followed by its citation and media rows one padding
        /// step deeper. Null facts are logged and skipped, and facts flagged IgnoreInChangeLog are
        /// left out.
        /// </summary>
        private void LoadPersonFacts(string projectName, string projectArea, Project changes, Person person, string padding)
        {
            if (person.Facts != null)
            {
                foreach (var fact in person.Facts)
                {
                    if (fact == null)
                    {
                        SyncLog.AddLogEntry($"Fact is null at {Utils.GetCallerMemberName()} for person with ID: {person.Id}");
                        continue;
                    }

                    if (fact.IgnoreInChangeLog)
                        continue;

                    string operationType = GetOperationType(fact.Operation);

                    // An Update whose ClientId is empty is labelled New. The same rule is applied
                    // to notes, relationships, media, repositories and sources.
                    if ((fact.Operation.Equals(OperationType.Update)) && (string.IsNullOrEmpty(fact.ClientId)))
                    {
                        operationType = GetOperationType(OperationType.New);
                    }
                    if (!string.IsNullOrEmpty(operationType))
                    {
                        // NOTE: FTM update changes.
                        // When a name/sex/living/marriage fact is updated after imported into FTM, change log shows New.
                        // See more detailed information in IsFactChanged function
                        //
                        // To avoid it, the following code is added.
                        if (!fact.IsPrivate)
                        {
                            // If the comparison throws, the error is logged and the fact is still
                            // written, so a failed check shows the change rather than hiding it.
                            try
                            {
                                if (!IsFactChanged(fact, person))
                                    continue;
                            }
                            catch (Exception e)
                            {
                                SyncLog.AddLogEntry(e, "SyncChangeLogReportDocument IsFactChanged Exception occured");
                            }

                            string change = GetPersonFactTitle(fact, operationType, padding);
                            AddProjectChangeItem(projectName, projectArea, string.Empty, change, operationType, fact.ModifyUid);
                            // Nested rows are written right after the fact row so they follow it
                            // in the output.
                            LoadPersonFactCitation(projectName, projectArea, person, fact, padding + _padding);
                            LoadPersonFactMedia(projectName, projectArea, changes, person, fact, padding + _padding);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes citation rows for one fact. It scans every non-null, non-private citation link of
        /// the person, and every reference with New, Update or Delete whose FactId equals the
        /// fact's Id or its AmtId, so a reference can point at the fact by either identifier.
        /// Titles are cut at _trancateShort1 characters.
        /// </summary>
        private void LoadPersonFactCitation(string projectName, string projectArea, Person person, Fact fact, string padding)
        {
            if (person.Citations != null)
            {
                foreach (var personCitationLink in person.Citations)
                {
                    if (personCitationLink == null || personCitationLink.References == null || personCitationLink.IsPrivate)
                    {
                        continue;
                    }

                    foreach (var reference in personCitationLink.References)
                    {
                        if (reference == null)
                        {
                            SyncLog.AddLogEntry($"Reference is null at {Utils.GetCallerMemberName()} for person with ID: {person.Id}");
                            continue;
                        }

                        // Only these three operations produce text in GetOperationType, so other
                        // references are skipped before the fact ids are compared.
                        if (!reference.Operation.Equals(OperationType.New)
                            && !reference.Operation.Equals(OperationType.Update)
                            && !reference.Operation.Equals(OperationType.Delete))
                        {
                            continue;
                        }

                        if (!string.IsNullOrEmpty(reference.FactId))
                        {
                            if (reference.FactId.Equals(fact.Id) || reference.FactId.Equals(fact.AmtId))
                            {
                                string operationType = GetOperationType(reference.Operation);
                                if (!string.IsNullOrEmpty(operationType))
                                {
                                    string change = string.Format(GlobalStrings.ChangeLog_CitationItem, padding, GetCitationTitle(personCitationLink, operationType, _trancateShort1));
                                    // Citation rows under a fact pass an empty modifier id, so
                                    // they show the tree owner on the Fenbera side.
                                    AddProjectChangeItem(projectName, projectArea, string.Empty, change, operationType, Guid.Empty);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes media rows for one fact in two passes. The first pass covers the person's
        /// artifact links whose fact reference renders to the same string as the fact. The second
        /// covers artifacts in the change set that were deleted from this person and fact; those
        /// rows are always labelled with the Delete text.
        /// </summary>
        private void LoadPersonFactMedia(string projectName, string projectArea, Project changes, Person person, Fact fact, string padding)
        {
            if (person.Artifacts != null)
            {
                foreach (var personArtifactLink in person.Artifacts)
                {
                    if (personArtifactLink == null)
                    {
                        SyncLog.AddLogEntry($"ArtifactReference is null at {Utils.GetCallerMemberName()} for person with ID: {person.Id}");
                        continue;
                    }

                    foreach (var factReference in personArtifactLink.FactReferences)
                    {
                        if (factReference == null)
                        {
                            SyncLog.AddLogEntry($"FactReference is null at {Utils.GetCallerMemberName()} for person with ID: {person.Id}");
                            continue;
                        }

                        // Fact references and facts are matched by their ToString output, so the
                        // two types must format the same identity the same way for a match.
                        if (factReference.ToString() == fact.ToString())
                        {
                            string operationType = GetOperationType(factReference.Operation);
                            if (!string.IsNullOrEmpty(operationType))
                            {
                                string change = string.Format(GlobalStrings.ChangeLog_MediaItem, padding, GetMediaTitleByRef(changes, personArtifactLink, operationType));
                                AddProjectChangeItem(projectName, projectArea, string.Empty, change, operationType, factReference.ModifyUid);
                            }
                        }
                    }
                }
            }

            if(changes?.Artifacts != null)
            {
                // Deleted artifacts are tied to this person and fact through the ids on their
                // person and fact references.
                List<Artifact> deleted =
                    changes.Artifacts.Where(a => a != null && a.Operation == OperationType.Delete && a.PersonReference?.Id == person.Id && a.FactReference?.Id == fact.Id)
                           .ToList();
                
                foreach (Artifact artifact in deleted)
                {
                    // A null FactReference can pass the filter when fact.Id is also null, because
                    // null equals null in that comparison, so it is logged and skipped here.
                    if (artifact?.FactReference == null)
                    {
                        SyncLog.AddLogEntry($"deleted?.FactReference is null at {Utils.GetCallerMemberName()} for person with ID: {person.Id}");
                        continue;
                    }

                    string change = string.Format(GlobalStrings.ChangeLog_MediaItem, padding, GetMediaTitle(artifact, GetOperationType(OperationType.Delete)));
                    // The modifier for a deleted-media row is taken from the artifact's fact
                    // reference.
                    AddProjectChangeItem(projectName, projectArea, string.Empty, change, GetOperationType(OperationType.Delete), artifact.FactReference.ModifyUid);
                }
            }
        }

        /// <summary>
        /// Writes at most one row, for the person's note. fromAmt selects which id must be present:
        /// a note labelled New that has no AmtId on the Amt side, or no Id on the Ftm side, is left
        /// out.
        /// </summary>
        private void LoadPersonNotes(string projectName, string projectArea, Person person, string padding, bool fromAmt = false)
        {
            if (person.Note != null)
            {
                string operationType = GetOperationType(person.Note.Operation);

                if ((person.Note.Operation.Equals(OperationType.Update)) && (string.IsNullOrEmpty(person.Note.ClientId)))
                {
                    operationType = GetOperationType(OperationType.New);
                }

                // Note delete may not have an id if delete Event
                if (operationType == GetOperationType(OperationType.New) && fromAmt && String.IsNullOrEmpty(person.Note.AmtId))
                {
                    // Returning here drops a New note without an AmtId from an Amt change set.
                    return;
                }

                // Note delete may not have an id if delete Event from FTM to AMT
                if (operationType == GetOperationType(OperationType.New) && !fromAmt && String.IsNullOrEmpty(person.Note.Id))
                {
                    // Likewise, a New note without a local Id from an Ftm change set is dropped.
                    return;
                }

                if (!string.IsNullOrEmpty(operationType))
                {
                    // Note rows carry only the padded label and no title.
                    string change = padding + GlobalStrings.ChangeLog_Note;
                    AddProjectChangeItem(projectName, projectArea, string.Empty, change, operationType, person.Note.ModifyUid);
                }
            }
        }

        /// <summary>
        /// Writes one row when the person's FamilySearch id has a pending operation. The row's
        /// modifier is the person's ModifyUid.
        /// </summary>
        private void LoadPersonAttributes(string projectName, string projectArea, Project changes, Person person, string padding)
        {
            if (person.FamilySearch != null &&
                person.FamilySearch.Operation != OperationType.None)
            {
                string operationType = GetOperationType(person.FamilySearch.Operation);
                if (!string.IsNullOrEmpty(operationType))
                {
                    string change = padding + GlobalStrings.FamilySearchId;
                    AddProjectChangeItem(projectName, projectArea, string.Empty, change, operationType, person.ModifyUid);
                }
            }
        }

        /// <summary>
        /// Writes a row for each relationship of the person with New, Update or Delete. It skips
        /// null relationships (logged), those flagged IgnoreInChangeLog, new Self relationships,
        /// and those IsRelationshipChanged says match the local tree. A check that throws is
        /// ignored and the row is written.
        /// </summary>
        private void LoadPersonRelationships(string projectName, string projectArea, Project changes, Person person, string padding)
        {
            if (person.Relationships != null)
            {
                foreach (var relationship in person.Relationships)
                {
                    if (relationship == null)
                    {
                        SyncLog.AddLogEntry($"Relationship is null at {Utils.GetCallerMemberName()} for person with ID: {person.Id}");
                        continue;
                    }

                    if (relationship.IgnoreInChangeLog)
                        continue;

                    // A Self relationship marked New is never listed by this method.
                    if (relationship.Role == Role.Self && relationship.Operation == OperationType.New)
                    {
                        continue;
                    }

                    string operationType = GetOperationType(relationship.Operation);
                    if (!string.IsNullOrEmpty(operationType))
                    {
                        // When "New" relationship person records are find in the system, change log shows change
                        // See more detailed information in IsRelationshipChanged function
                        // To avoid it, the following code is added with try-catch.
                        try
                        {
                            if (!IsRelationshipChanged(relationship))
                                continue;
                        }
                        catch (Exception)
                        {
                        }

                        // Same rule as other items: an Update without a ClientId is labelled New.
                        if ((relationship.Operation.Equals(OperationType.Update)) && (string.IsNullOrEmpty(relationship.ClientId)))
                        {
                            operationType = GetOperationType(OperationType.New);
                        }
                        // The role text is the enum name in lower case; for example, Step_Parent
                        // becomes step_parent.
                        string role = relationship.Role.ToString().ToLower();
                        // The change set is passed so that a target missing locally can still be
                        // named from its Name fact. An empty or unknown name is shown as blank.
                        string name = GetPersonNameByID(relationship.Target, changes);
                        string displayName = PersonName.IsEmptyOrUnknown(name) ? string.Empty : name;
                        string change = string.Format(GlobalStrings.ChangeLog_RelationshipItem, padding, displayName, role);
                        AddProjectChangeItem(projectName, projectArea, string.Empty, change, operationType, relationship.ModifyUid);
                    }
                }
            }
        }

        private void LoadPersonWeblinks(string projectName, string projectArea, Person person, string padding)
        {
        }

        #endregion People

        #region Media

        /// <summary>
        /// Writes one numbered row per media item with New, Update or Delete. rowCount advances
        /// only when a row is written, so numbering stays 1, 2, 3 even when null items are skipped.
        /// Deleting a media item that is marked private locally is shown as Privatized* and
        /// triggers the footnote.
        /// </summary>
        private void LoadMedia(string projectName, string projectArea, IEnumerable<Artifact> list)
        {
            int rowCount = 0;
            if (list != null)
            {
                foreach (var artifact in list)
                {
                    if (artifact == null)
                    {
                        SyncLog.AddLogEntry("Artifact is null at " + Utils.GetCallerMemberName());
                        continue;
                    }

                    string operationType = GetOperationType(artifact.Operation);
                    if (!string.IsNullOrEmpty(operationType))
                    {
                        if ((artifact.Operation.Equals(OperationType.Update)) && (string.IsNullOrEmpty(artifact.ClientId)))
                        {
                            operationType = GetOperationType(OperationType.New);
                        }
                        string artifactTitle = "";
                        bool isArtifactPrivate = false;
                        if (artifact.Operation == OperationType.Delete)
                        {
                            // The local record is found by ClientId. A null service, a null
                            // collection or a missing record all treat the item as not private.
                            isArtifactPrivate = this.dbManager?.Media?.Get(artifact.ClientId)?.IsPrivate ?? false;
                            if (isArtifactPrivate)
                            {
                                operationType = "Privatized";
                            }
                        }

                        // The title is built before the asterisk is added, so a fallback title
                        // uses the plain Privatized text.
                        artifactTitle = GetMediaTitle(artifact, operationType);

                        if (isArtifactPrivate)
                        {
                            // For example, Privatized becomes Privatized*, which points the reader
                            // to the footnote.
                            operationType = operationType + "*";
                            _addInfoIfPrivatizeOperation = true;
                        }

                        AddProjectChangeItem(projectName, projectArea, ++rowCount, artifactTitle, operationType, artifact.ModifyUid);
                    }
                }

                // The footnote is written after all media rows of this call, as a separate
                // tabAdditionalInfo element.
                if (_addInfoIfPrivatizeOperation)
                {
                    AddAdditionalInfoIfOperationDelete();
                }
            }
        }

        #endregion Media

        #region Repositories

        /// <summary>
        /// Writes one numbered row per non-null, non-private repository with New, Update or Delete.
        /// Numbering counts only rows actually written, and an Update without a ClientId is
        /// labelled New.
        /// </summary>
        private void LoadRepositories(string projectName, string projectArea, IEnumerable<Repository> list)
        {
            int rowCount = 0;
            if (list != null)
            {
                foreach (var repository in list)
                {
                    if (repository == null)
                    {
                        SyncLog.AddLogEntry("Repository is null at " + Utils.GetCallerMemberName());
                        continue;
                    }

                    if (repository.IsPrivate) // Inside repository is always private
                    {
                        continue;
                    }

                    string operationType = GetOperationType(repository.Operation);
                    if (!string.IsNullOrEmpty(operationType))
                    {
                        if ((repository.Operation.Equals(OperationType.Update)) && (string.IsNullOrEmpty(repository.ClientId)))
                        {
                            operationType = GetOperationType(OperationType.New);
                        }
                        // The title comes from the local repository by numeric id, then from the
                        // repository's Name, then from the action text.
                        string repositoryTitle = GetRepositoryTitle(repository, operationType);
                        AddProjectChangeItem(projectName, projectArea, ++rowCount, repositoryTitle, operationType, repository.ModifyUid);
                    }
                }
            }
        }

        #endregion Repositories

        #region Sources

        /// <summary>
        /// Writes one numbered row per non-null, non-private source with New, Update or Delete.
        /// Numbering counts only rows actually written, and an Update without a ClientId is
        /// labelled New.
        /// </summary>
        private void LoadSources(string projectName, string projectArea, IEnumerable<Source> list)
        {
            int rowCount = 0;
            if (list != null)
            {
                foreach (var source in list)
                {
                    if (source == null)
                    {
                        SyncLog.AddLogEntry($"Source is null at {Utils.GetCallerMemberName()}");
                        continue;
                    }

                    if (source.IsPrivate) // Inside source is always private
                    {
                        continue;
                    }

                    string operationType = GetOperationType(source.Operation);
                    if (!string.IsNullOrEmpty(operationType))
                    {
                        if ((source.Operation.Equals(OperationType.Update)) && (string.IsNullOrEmpty(source.ClientId)))
                        {
                            operationType = GetOperationType(OperationType.New);
                        }
                        // The title comes from the local master source by id, then from the
                        // source's Title, then from the action text.
                        string sourceTitle = GetSourceTitle(source, operationType);
                        AddProjectChangeItem(projectName, projectArea, ++rowCount, sourceTitle, operationType, source.ModifyUid);
                    }
                }
            }
        }

        #endregion Sources

        #region Citations

        /// <summary>
        /// Builds the Citations area from the people list in two phases. First it gathers
        /// non-private citations with a pending operation into dicCitations, both from each
        /// person's citation list and from citations named by the person's artifact citation
        /// references; UpdateCitationLookup merges entries so each citation key yields one row.
        /// Then it writes a numbered row per gathered citation, followed by that citation's media
        /// rows, which are found through the person recorded with it. People whose own operation is
        /// None are skipped entirely.
        /// </summary>
        private void LoadCitations(string projectName, string projectArea, Project changes, IEnumerable<Person> list)
        {
            int rowCount = 0;
            if (list != null)
            {
                // Both dictionaries use the same keys. dicPeople keeps the person through whom
                // each citation was first gathered, and that person is later used to find the
                // citation's media.
                Dictionary<string, Citation> dicCitations = new Dictionary<string, Citation>();
                Dictionary<string, Person> dicPeople = new Dictionary<string, Person>();

                foreach (var person in list)
                {
                    if (person == null)
                    {
                        SyncLog.AddLogEntry("Person is null at " + Utils.GetCallerMemberName() + " for " + (changes.FromAmt ? "Amt" : "Ftm") + " changes");
                        continue;
                    }

                    // The person's own operation only decides whether the person is processed; the
                    // variable is then reused for each citation's operation.
                    string operationType = GetOperationType(person.Operation);

                    if (!string.IsNullOrEmpty(operationType) && person.Citations != null)
                    {
                        foreach (var citation in person.Citations)
                        {
                            if (citation == null)
                            {
                                SyncLog.AddLogEntry("Citation is null at " + Utils.GetCallerMemberName() + " for " + (changes.FromAmt ? "Amt" : "Ftm") + " changes");
                                continue;
                            }

                            operationType = GetOperationType(citation.Operation);
                            if (!string.IsNullOrEmpty(operationType) && !citation.IsPrivate)
                            {
                                UpdateCitationLookup(person, operationType, citation, dicCitations, dicPeople);
                            }
                        }

                        if (person.Artifacts != null)
                        {
                            foreach (var artifact in person.Artifacts)
                            {
                                if (artifact == null)
                                {
                                    SyncLog.AddLogEntry("Artifact is null at " + Utils.GetCallerMemberName() + " for " + (changes.FromAmt ? "Amt" : "Ftm") + " changes");
                                    continue;
                                }

                                foreach (var reference in artifact.CitationReferences)
                                {
                                    if (reference == null)
                                    {
                                        SyncLog.AddLogEntry("Reference is null at " + Utils.GetCallerMemberName() + " for " + (changes.FromAmt ? "Amt" : "Ftm") + " changes");
                                        continue;
                                    }

                                    // Only references with one of the three listed operations are
                                    // followed to their citation.
                                    if (!reference.Operation.Equals(OperationType.New)
                                        && !reference.Operation.Equals(OperationType.Update)
                                        && !reference.Operation.Equals(OperationType.Delete))
                                    {
                                        continue;
                                    }

                                    foreach (var citation in person.Citations)
                                    {
                                        if (citation == null)
                                        {
                                            SyncLog.AddLogEntry("Citation is null at " + Utils.GetCallerMemberName() + " for " + (changes.FromAmt ? "Amt" : "Ftm") + " changes");
                                            continue;
                                        }

                                        // A reference can name its citation by local Id or by
                                        // AmtId. The first matching non-private citation with an
                                        // operation is recorded, and the search for that reference
                                        // stops.
                                        if (reference.CitationId == citation.Id || reference.CitationId == citation.AmtId)
                                        {
                                            string operationTypeInternal = GetOperationType(citation.Operation);
                                            if (!string.IsNullOrEmpty(operationTypeInternal) && !citation.IsPrivate)
                                            {
                                                UpdateCitationLookup(person, operationTypeInternal, citation, dicCitations, dicPeople);
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                foreach (string str in dicCitations.Keys)
                {
                    Citation citation;
                    // The key comes from the dictionary's own key list, so both lookups find a
                    // value.
                    dicCitations.TryGetValue(str, out citation);

                    Person newCitationReferenceFocusPerson;
                    dicPeople.TryGetValue(str, out newCitationReferenceFocusPerson);

                    string operationType = GetOperationType(citation.Operation);
                    // A New citation that already has both a ClientId and an AmtId is shown with
                    // the Update text.
                    if (citation.Operation.Equals(OperationType.New) && !string.IsNullOrEmpty(citation.ClientId) && !string.IsNullOrEmpty(citation.AmtId))
                    {
                        operationType = GetOperationType(OperationType.Update);
                    }

                    // Citation titles in this area may run to _trancateLong characters before
                    // being cut.
                    string citationTitle = GetCitationTitle(citation, operationType, _trancateLong);
                    AddProjectChangeItem(projectName, projectArea, ++rowCount, citationTitle, operationType, citation.ModifyUid);

                    // Citation media
                    LoadCitationMedia(projectName, projectArea, changes, citation, newCitationReferenceFocusPerson, _padding);
                }
            }
        }

        /// <summary>
        /// Adds a citation under a key made of its base id plus its operation text, so a New and an
        /// Update of the same citation collapse into one Update entry. For example, with Id 12_3
        /// the base id is 12. A New arriving after an entry for 12 with the Update text is dropped.
        /// An Update first removes any entry for 12 with the New text, then adds its own. Citations
        /// without an Id are keyed by AmtId.
        /// </summary>
        private void UpdateCitationLookup(Person person, string operationType, Citation citation, Dictionary<string, Citation> dicCitations, Dictionary<string, Person> dicPeople)
        {
            string key;

            if (!string.IsNullOrEmpty(citation.Id))
            {
                // Only the part before the first underscore identifies the citation for keying;
                // the rest is ignored.
                string[] citationIDs = citation.Id.Split('_');

                if (operationType.Equals(GetOperationType(OperationType.New)))
                {
                    string strOldCitationIDUpdatePair = citationIDs[0] + GetOperationType(OperationType.Update);
                    if (dicCitations.ContainsKey(strOldCitationIDUpdatePair))
                    {
                        return;
                    }
                }
                else if (operationType.Equals(GetOperationType(OperationType.Update)))
                {
                    string strOldCitationIDNewPair = citationIDs[0] + GetOperationType(OperationType.New);
                    if (dicCitations.ContainsKey(strOldCitationIDNewPair))
                    {
                        dicCitations.Remove(strOldCitationIDNewPair);
                        dicPeople.Remove(strOldCitationIDNewPair);
                    }
                }
                key = citationIDs[0] + operationType;
            }
            else
            {
                key = citation.AmtId;
            }

            // When the key already exists, the first citation and person stored for it are kept.
            if (!dicCitations.ContainsKey(key))
            {
                dicCitations.Add(key, citation);
                dicPeople.Add(key, person);
            }
        }

        /// <summary>
        /// Writes indented media rows for a citation. It scans the recorded person's artifact links
        /// for citation references whose Id equals the citation's Id and that have an operation.
        /// Links without an Id are skipped, and the row's modifier comes from the citation
        /// reference.
        /// </summary>
        private void LoadCitationMedia(string projectName, string projectArea, Project changes, Citation citation, Person person, string padding)
        {
            if (person.Artifacts != null)
            {
                foreach (var personArtifactLink in person.Artifacts)
                {
                    if (personArtifactLink == null)
                    {
                        SyncLog.AddLogEntry("ArtifactReference is null at " + Utils.GetCallerMemberName() + " for " + (changes.FromAmt ? "Amt" : "Ftm") + " changes");
                        continue;
                    }

                    foreach (var citationReference in personArtifactLink.CitationReferences)
                    {
                        if (citationReference == null)
                        {
                            SyncLog.AddLogEntry("CitationReference is null at " + Utils.GetCallerMemberName() + " for " + (changes.FromAmt ? "Amt" : "Ftm") + " changes");
                            continue;
                        }

                        if (citationReference != null && citationReference.Id != null && citationReference.Id.Equals(citation.Id))
                        {
                            string operationType = GetOperationType(citationReference.Operation);
                            if (!string.IsNullOrEmpty(operationType))
                            {
                                if (!string.IsNullOrEmpty(personArtifactLink.Id))
                                {
                                    string change = string.Format(GlobalStrings.ChangeLog_MediaItem, padding, GetMediaTitleByRef(changes, personArtifactLink, operationType));
                                    AddProjectChangeItem(projectName, projectArea, string.Empty, change, operationType, citationReference.ModifyUid);
                                }
                            }
                        }
                    }
                }
            }
        }

        #endregion

        #region private helpers

        /// <summary>
        /// Numbered overload for top-level rows; the count is written as text, so row 3 becomes
        /// "3". Nested rows call the string overload with an empty count instead.
        /// </summary>
        private void AddProjectChangeItem(string projectName, string projectArea, int count, string change, string operation, Guid modifyUID)
        {
            AddProjectChangeItem(projectName, projectArea, count.ToString(), change, operation, modifyUID);
        }

        /// <summary>
        /// Writes the footnote as a tabAdditionalInfo element into the same XML stream as the rows,
        /// at the point where it is called.
        /// </summary>
        private void AddAdditionalInfoIfOperationDelete()
        {
            string change = "* The item was made private. It will be removed from your online tree at the fenbera.com website, but remain in the FTM tree on your computer. The item will appear in the online tree again if you remove the Private mark from it.";

            xmlWriter.WriteStartElement("tabAdditionalInfo");
            ReportUtils.WriteElement(xmlWriter, "text", change);
            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Writes one row to the report's XML. On the Fenbera side the modifier is the invitee's
        /// nickname when the id matches an invitee. Otherwise it is the tree owner. On the FTM side
        /// the modifier is always blank.
        /// </summary>
        private void AddProjectChangeItem(string projectName, string projectArea, string count, string change, string operation, Guid modifyUID)
        {
            xmlWriter.WriteStartElement("tabChanges");
            ReportUtils.WriteElement(xmlWriter, "colProject", projectName);
            ReportUtils.WriteElement(xmlWriter, "colArea", projectArea);
            ReportUtils.WriteElement(xmlWriter, "colCount", count);
            ReportUtils.WriteElement(xmlWriter, "colChange", change);
            ReportUtils.WriteElement(xmlWriter, "colOperation", operation);

            // Ftm rows keep this empty string.
            string modifiedByinvitee = string.Empty;

            if (_isAmtChangeSet)
            {
                modifiedByinvitee = _treeOwner;
                // Guid.Empty skips the invitee lookup, so rows built with an empty id, such as
                // citations under a fact, show the tree owner.
                if (modifyUID != Guid.Empty && _treeInvitees.TryGetValue(modifyUID, out TreeInvitee treeInvitee))
                {
                    modifiedByinvitee = treeInvitee.Nickname;
                }
            }

            ReportUtils.WriteElement(xmlWriter, "colModifyBy", modifiedByinvitee);
            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Maps New, Update and Delete to their display text. Any other value gives an empty
        /// string, which the Load methods treat as no row to write.
        /// </summary>
        private static string GetOperationType(OperationType operationType)
        {
            string result = string.Empty;

            switch (operationType)
            {
                case OperationType.New:
                    result = GlobalStrings.ChangeLog_OpNew;
                    break;

                case OperationType.Update:
                    result = GlobalStrings.ChangeLog_OpChanged;
                    break;

                case OperationType.Delete:
                    result = GlobalStrings.ChangeLog_OpDeleted;
                    break;
            }

            return result;
        }

        /// <summary>
        /// Chooses a person's display name through a chain of fallbacks: the local record by Id;
        /// then the first Name fact's Value, or its given and family parts formatted and trimmed;
        /// then AmtName when the result is still empty or unknown. Any exception resets the name to
        /// empty, and an empty result becomes the action text formatted with
        /// ChangeLog_PeopleAction.
        /// </summary>
        private string GetPersonName(Person person, string action)
        {
            string personName = string.Empty;

            try
            {
                // Try to get person name from FTM.
                if (!string.IsNullOrEmpty(person.Id))
                {
                    personName = GetPersonNameByID(person.Id);
                }

                // Try to get person name from related facts.
                if (string.IsNullOrEmpty(personName))
                {
                    if (person.Facts != null && person.Facts.Count > 0)
                    {
                        foreach (var fact in person.Facts)
                        {
                            if (fact == null)
                            {
                                SyncLog.AddLogEntry($"Fact is null at {Utils.GetCallerMemberName()} for person with ID: {person.Id}");
                                continue;
                            }
                            if (fact.Token.Equals(FactTokenName.Name))
                            {
                                personName = !string.IsNullOrEmpty(fact.Value) ? fact.Value : string.Format(GlobalStrings.ChangeLog_PeopleNameFact, fact.Given, fact.Family).Trim();
                                break;
                            }
                        }
                    }
                }

                if (PersonName.IsEmptyOrUnknown(personName) && !string.IsNullOrEmpty(person.AmtName))
                {
                    personName = person.AmtName;
                }
            }
            catch (Exception)
            {
                personName = string.Empty;
            }

            personName = string.IsNullOrEmpty(personName) ? string.Format(GlobalStrings.ChangeLog_PeopleAction, action) : personName;
            return personName;
        }

        /// <summary>
        /// Looks up the local person by id string and returns its name text. When no local person
        /// exists, it builds a name from the preferred Name fact of the change set person whose
        /// AmtId equals the id. Any exception gives an empty string.
        /// </summary>
        private string GetPersonNameByID(string idIn, Project changes = null)
        {
            string result = string.Empty;

            try
            {
                if (!string.IsNullOrEmpty(idIn))
                {
                    var person = _dm.People.Get(idIn);

                    if (person != null)
                    {
                        result = person.Name.ToString();
                    }
                    else
                    {
                        // For situation when person has been already deleted from FTM (due to merge for example)
                        // but person name should appear in the change log
                        Fact fact = changes?.People?.FirstOrDefault(a => a.AmtId == idIn)?.Facts?.FirstOrDefault(a => a.Type == "Name" && a.Preferred);

                        // When no change set or no matching fact was found, PersonName receives
                        // null parts; callers test the result with PersonName.IsEmptyOrUnknown.
                        result = new PersonName(fact?.Given, fact?.Family, fact?.Suffix).ToString();

                    }
                }
            }
            catch (Exception)
            {
                result = string.Empty;
            }

            return result;
        }

        /// <summary>
        /// Builds the text of a fact row: the padding plus the local fact type when the fact has an
        /// Id, else the padding plus the token, then " - " and the date, place or value from
        /// GetPersonFactData. An empty result, including one after an exception, falls back to
        /// ChangeLog_MediaAction formatted with the action.
        /// </summary>
        private string GetPersonFactTitle(Fact fact, string action, string padding)
        {
            string title = string.Empty;

            try
            {
                if (!string.IsNullOrEmpty(fact.Id))
                {
                    string factType = GetPersonFactTitleByID(fact.Id);
                    title = string.Format(GlobalStrings.ChangeLog_PeopleFactItem, padding, factType);
                }

                if (string.IsNullOrEmpty(title))
                {
                    if (!string.IsNullOrEmpty(fact.Token.ToString()))
                    {
                        title = string.Format(GlobalStrings.ChangeLog_PeopleFactItem, padding, fact.Token);
                    }
                }

                string data = GetPersonFactData(fact);
                if (!string.IsNullOrEmpty(data))
                {
                    title += " - " + data;
                }
            }
            catch (Exception)
            {
                title = string.Empty;
            }

            // The padding counts toward the 60-character limit. A 75-character title keeps its
            // first 60 characters and gains "...", ending at 63.
            if (!string.IsNullOrEmpty(title) && _trancateShort2 < title.Length)
            {
                title = title.Substring(0, _trancateShort2) + "...";
            }

            if (!string.IsNullOrEmpty(title))
            {
                return title;
            }

            return string.Format(GlobalStrings.ChangeLog_MediaAction, action);
        }

        /// <summary>
        /// Joins date and place as "date in place"; for example, date 1900 and place Ohio give
        /// "1900 in Ohio", and a place alone has no prefix. When neither produces text, the fact's
        /// Value is used.
        /// </summary>
        private string GetPersonFactData(Fact fact)
        {
            string result = string.Empty;

            if (fact.Date != null || fact.Place != null)
            {
                if (fact.Date != null && fact.Date.Value != null)
                {
                    result += fact.Date.Value;
                }
                if (fact.Place != null && fact.Place.Value != null)
                {
                    if (!string.IsNullOrEmpty(result))
                    {
                        result += " in ";
                    }
                    result += fact.Place.Value;
                }
            }
            if (string.IsNullOrEmpty(result) && !string.IsNullOrEmpty(fact.Value))
            {
                result = fact.Value;
            }
            return result;
        }

        /// <summary>
        /// Fact ids may carry an underscore suffix, and only the part before the first underscore
        /// is looked up, so 42_7 looks up 42. A missing record or an exception gives an empty
        /// string.
        /// </summary>
        private string GetPersonFactTitleByID(string idIn)
        {
            string result = string.Empty;

            try
            {
                if (!string.IsNullOrEmpty(idIn))
                {
                    string[] ids = idIn.Split('_');
                    var fact = _dm.Facts.Get(ids[0]);

                    if (fact != null)
                    {
                        result = fact.Type.ToString();
                    }
                }
            }
            catch (Exception)
            {
                result = string.Empty;
            }

            return result;
        }

        /// <summary>
        /// The title comes from the local media record by Id, then from the artifact's Name, then
        /// from the action text; an exception on the way also leads to the action text.
        /// </summary>
        private string GetMediaTitle(Artifact artifact, string action)
        {
            string mediaTitle = string.Empty;

            try
            {
                if (!string.IsNullOrEmpty(artifact.Id))
                {
                    mediaTitle = GetMediaTitleByID(artifact.Id);
                }

                if (string.IsNullOrEmpty(mediaTitle))
                {
                    if (!string.IsNullOrEmpty(artifact.Name))
                    {
                        mediaTitle = artifact.Name;
                    }
                }
            }
            catch (Exception)
            {
                mediaTitle = string.Empty;
            }

            if (!string.IsNullOrEmpty(mediaTitle))
            {
                return mediaTitle;
            }

            return string.Format(GlobalStrings.ChangeLog_MediaAction, action);
        }

        /// <summary>
        /// Looks for an artifact in the change set whose AmtId and Id both equal the reference's
        /// non-null ids, and titles it with GetMediaTitle; otherwise it falls back to the local
        /// record by the reference Id. Unlike GetMediaTitle, it returns an empty string when
        /// neither source gives a title.
        /// </summary>
        private string GetMediaTitleByRef(Project changes, ArtifactReference reference, string action)
        {
            string result = string.Empty;
            if (changes.Artifacts != null)
            {
                foreach (var artifact in changes.Artifacts)
                {
                    if (artifact == null)
                    {
                        SyncLog.AddLogEntry("Artifact is null at " + Utils.GetCallerMemberName() + " for " + (changes.FromAmt ? "Amt" : "Ftm") + " changes");
                        continue;
                    }

                    if (artifact.AmtId != null && artifact.AmtId == reference.AmtId && artifact.Id != null && artifact.Id == reference.Id)
                    {
                        result = GetMediaTitle(artifact, action);
                        break;
                    }
                }
            }

            if (string.IsNullOrEmpty(result))
            {
                if (!string.IsNullOrEmpty(reference.Id))
                {
                    result = GetMediaTitleByID(reference.Id);
                }
            }
            return result;
        }

        /// <summary>
        /// Looks up local media by the id string; a missing record or an exception gives an empty
        /// string.
        /// </summary>
        private string GetMediaTitleByID(string idIn)
        {
            string result = string.Empty;

            try
            {
                if (!string.IsNullOrEmpty(idIn))
                {
                    var result2 = _dm.Media.Get(idIn);
                    if (result2 != null)
                    {
                        result = result2.ToString();
                    }
                }
            }
            catch (Exception)
            {
                result = string.Empty;
            }

            return result;
        }

        /// <summary>
        /// The title comes from the local repository by Id, then from the repository's Name, then
        /// from the action text.
        /// </summary>
        private string GetRepositoryTitle(Repository repository, string action)
        {
            string repositoryTitle = string.Empty;

            try
            {
                if (!string.IsNullOrEmpty(repository.Id))
                {
                    repositoryTitle = GetRepositoryTitleByID(repository.Id);
                }

                if (string.IsNullOrEmpty(repositoryTitle))
                {
                    if (!string.IsNullOrEmpty(repository.Name))
                    {
                        repositoryTitle = repository.Name;
                    }
                }
            }
            catch (Exception)
            {
                repositoryTitle = string.Empty;
            }

            if (!string.IsNullOrEmpty(repositoryTitle))
            {
                return repositoryTitle;
            }

            return string.Format(GlobalStrings.ChangeLog_RepositoryAction, action);
        }

        /// <summary>
        /// Repository ids must parse as integers; any other id gives an empty string without a
        /// lookup.
        /// </summary>
        private string GetRepositoryTitleByID(string idIn)
        {
            string result = string.Empty;

            try
            {
                if (int.TryParse(idIn, out int id))
                {
                    var repository = _dm.Repositories.Get(id);
                    if (repository != null)
                    {
                        result = repository.ToString();
                    }
                }
            }
            catch (Exception)
            {
                result = string.Empty;
            }

            return result;
        }

        /// <summary>
        /// The title comes from the local master source by Id, then from the source's Title, then
        /// from the action text.
        /// </summary>
        private string GetSourceTitle(Source source, string action)
        {
            string sourceTitle = string.Empty;

            try
            {
                if (!string.IsNullOrEmpty(source.Id))
                {
                    sourceTitle = GetSourceTitleByID(source.Id);
                }

                if (string.IsNullOrEmpty(sourceTitle))
                {
                    if (!string.IsNullOrEmpty(source.Title))
                    {
                        sourceTitle = source.Title;
                    }
                }
            }
            catch (Exception)
            {
                sourceTitle = string.Empty;
            }

            if (!string.IsNullOrEmpty(sourceTitle))
            {
                return sourceTitle;
            }

            return string.Format(GlobalStrings.ChangeLog_SourceAction, action);
        }

        /// <summary>
        /// Looks up the master source by the id string as given; a missing record or an exception
        /// gives an empty string.
        /// </summary>
        private string GetSourceTitleByID(string idIn)
        {
            string result = string.Empty;

            try
            {
                var source = _dm.MasterSources.Get(idIn);
                if (source != null)
                {
                    result = source.ToString();
                }
            }
            catch (Exception)
            {
                result = string.Empty;
            }

            return result;
        }

        /// <summary>
        /// Builds citation display text. It uses the local citation by Id first; otherwise it joins
        /// Page and Text, each followed by a period and separated by a space, so Page "p. 4" and
        /// Text "Baptism" give "p. 4. Baptism.". The result is then cut to truncate characters plus
        /// "...", and an empty result falls back to the action text.
        /// </summary>
        private string GetCitationTitle(Citation citation, string action, int truncate)
        {
            string citationTitle = string.Empty;

            try
            {
                if (!string.IsNullOrEmpty(citation.Id))
                {
                    citationTitle = GetCitationTitleByID(citation.Id);
                }

                if (string.IsNullOrEmpty(citationTitle))
                {
                    if (!string.IsNullOrEmpty(citation.Page))
                    {
                        citationTitle = citation.Page + ".";
                    }
                    if (!string.IsNullOrEmpty(citation.Text))
                    {
                        if (!string.IsNullOrEmpty(citationTitle))
                        {
                            citationTitle += " ";
                        }
                        citationTitle = citationTitle + citation.Text + ".";
                    }
                }

                // Text containing rtf1, the RTF header keyword, is converted to plain text before
                // display.
                if (!string.IsNullOrEmpty(citationTitle) && citationTitle.Contains("rtf1"))
                {
                    citationTitle = Utils.RtfToText(citationTitle, true);
                }
            }
            catch (Exception)
            {
                citationTitle = string.Empty;
            }

            // Newlines are replaced with spaces before truncation so the row stays on one line.
            citationTitle = citationTitle.Replace("\n", " ");

            if (!string.IsNullOrEmpty(citationTitle) && truncate < citationTitle.Length)
            {
                citationTitle = citationTitle.Substring(0, truncate) + "...";
            }

            if (!string.IsNullOrEmpty(citationTitle))
            {
                return citationTitle;
            }

            return string.Format(GlobalStrings.ChangeLog_CitationAction, action);
        }

        /// <summary>
        /// Only the part of the id before the first underscore is looked up; a missing record or an
        /// exception gives an empty string.
        /// </summary>
        private string GetCitationTitleByID(string idIn)
        {
            string result = string.Empty;

            try
            {
                string[] ids = idIn.Split('_');

                var citation = _dm.Citations.Get(ids[0]);
                if (citation != null)
                {
                    result = citation.ToString();
                }
            }
            catch (Exception)
            {
                result = string.Empty;
            }

            return result;
        }

        #endregion

        private void _nameAuth_ParseFailure(object sender, NameParseEventArgs e)
        {
        }
    }
}
