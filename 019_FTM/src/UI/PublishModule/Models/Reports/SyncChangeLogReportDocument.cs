/*
 * Builds a sync change-log report by walking two change sets, one per side of a sync, and feeding
 * rows to an ISyncLogProcessor. GenerateReportSpecificData names each group, sets the
 * _isAmtChangeSet flag and calls LoadChanges. LoadChanges emits people, media, repositories,
 * sources and citations in that order, each section numbered from 1. Top-level rows go through
 * AddProjectChangeItem, and nested rows follow them through AppendItemInfo with an indent level.
 * GetOperationType turns the sync operation into a label, and an empty label means the item is
 * skipped. Titles come first from the local database via _dm, then from data carried in the change
 * record, then from a generic action text, while IsFactChanged and IsRelationshipChanged drop
 * entries that do not really differ from the stored records.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using FTM.Data;
using FTM.Services;
using FTM.Shared;
using FTM.Shared.Services;
using FTM.Shared.Controls;
using FTM.Sync.Data;
using FTM.Sync.Shared;
using FTM.UI.PublishModule.Models.ReportOptions;
using TaldaTor.Shared;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;
using PersonName = TaldaTor.Shared.PersonName;
using RepositoryData = TaldaTor.Shared.Interfaces.RepositoryData;
using Person = FTM.Sync.Data.Person;
using Fact = FTM.Sync.Data.Fact;
using Relationship = FTM.Sync.Data.Relationship;
using Source = FTM.Sync.Data.Source;
using Repository = FTM.Sync.Data.Repository;
using System.Threading;
using WebServiceProxies;

namespace FTM.UI.PublishModule.Models.Reports
{
    public sealed partial class SyncChangeLogReportDocument
    {
        #region private members
        /// <summary>
        /// Local data service. It is used for title lookups and for comparing change records with
        /// stored facts, people and relationships. IsRelationshipChanged also casts it to
        /// DataManager and IManagersProvider to reach the child-relationship manager.
        /// </summary>
        private readonly IDataService _dm;
        private readonly ISyncService _syncService;
        /// <summary>
        /// Change set for the first group, loaded while _isAmtChangeSet is true. When it is null,
        /// LoadChanges emits nothing for that group.
        /// </summary>
        private readonly Project _amtChanges;
        private readonly string _amtTreeName;
        private readonly Project _ftmChanges;
        private readonly string _ftmTreeName;
        /// <summary>
        /// Maps a change's ModifyUid to an invitee whose Nickname fills the modifier column.
        /// GetModifiedString reads it only during the first (amt) pass.
        /// </summary>
        private readonly Dictionary<Guid, TreeInvitee> _treeInvitees;
        /// <summary>
        /// User name taken from the current credentials in the constructor. It stays null when
        /// GetCredentials returns null. It is the default modifier for amt-pass rows whose
        /// ModifyUid is empty or not found among the invitees.
        /// </summary>
        private readonly String _treeOwner;
        /// <summary>
        /// Selects how GetModifiedString fills the modifier column. It must be set before each
        /// LoadChanges call, because every row written during that call reads it.
        /// </summary>
        private bool _isAmtChangeSet;
        /// <summary>
        /// Set by LoadMedia when a deleted medium is found to be private, and never reset. Once set
        /// during the first pass, it is still true when the second pass's LoadMedia finishes.
        /// </summary>
        private bool _addInfoIfPrivatizeOperation = false;
        /// <summary>
        /// Holds the people in the second change set whose operation is Delete. It stays null when
        /// that set has no people.
        /// </summary>
        private IList<Person> _ftmDeletedPersons = null;
        private const bool _includeRelationships = true;
        /// <summary>
        /// Maximum title length for citation rows nested under a fact. Longer titles are cut to
        /// this many characters and get "..." appended.
        /// </summary>
        private const int _trancateShort1 = 55;
        /// <summary>
        /// Maximum length for person fact titles built by GetPersonFactTitle, applied after the
        /// date and place data is appended.
        /// </summary>
        private const int _trancateShort2 = 60;
        /// <summary>
        /// Maximum length for top-level citation titles written by LoadCitations.
        /// </summary>
        private const int _trancateLong = 200;
        private const int kPersonIndexNone = -1;
        /// <summary>
        /// Parses a stored name fact's text into given, family and suffix parts, so IsFactChanged
        /// can compare them with the parts carried by a changed Name fact.
        /// </summary>
        private NameAuthority _nameAuth;
        #endregion

        /// <summary>
        /// Only stores its inputs and derives the owner name and the deleted-person list. No report
        /// rows are produced until GenerateReportSpecificData is called.
        /// </summary>
        public SyncChangeLogReportDocument(BaseReportOptions reportOptions, IDataService dbManager, ISyncService syncService, 
                                           string amtTreeName, Project amtChanges, string ftmTreeName, Project ftmChanges, Dictionary<Guid, TreeInvitee> treeInvitees)
        {
            _dm = dbManager;
            _syncService = syncService;
            _amtChanges = amtChanges;
            _amtTreeName = amtTreeName;
            _ftmChanges = ftmChanges;
            _ftmTreeName = ftmTreeName;
            _treeInvitees = treeInvitees;
            _nameAuth = new NameAuthority();
            
            // When GetCredentials returns null, _treeOwner is left unassigned (null).
            FTMSecurityContext tmpuser = FTMSecurity.GetCredentials();
            if (tmpuser != null)
            {
                // A credential with a null UserName wrapper gives an empty owner name rather than
                // null.
                _treeOwner = tmpuser.UserName != null ? tmpuser.UserName.UserName : string.Empty;
            }

            // If _ftmChanges or its People is null, the lifted comparison null > 0 is false, so
            // the list is not built.
            if (_ftmChanges?.People?.Count > 0)
            {
                // The null-conditional p?.Operation lets null entries in People fall out of the
                // filter instead of throwing.
                _ftmDeletedPersons = _ftmChanges.People.Where(p => p?.Operation == OperationType.Delete).ToList();
            }
        }

        #region report data
        /// <summary>
        /// Runs the two passes in a fixed order, first change set then second, into the same
        /// processor. The processor therefore receives both groups on one sheet.
        /// </summary>
        internal void GenerateReportSpecificData(ISyncLogProcessor proc, CancellationToken cancellationToken)
        {
            if (_nameAuth != null)
            {
                // ParseFailure is subscribed only for the length of the two passes and removed at
                // the end, so the name authority keeps no handler afterwards.
                _nameAuth.ParseFailure += NameAuth_ParseFailure;
            }

            // This code segment places all project changes in the same sheet, in different groups (Amt/ftm)
            proc.SetCurrentProjectName(string.Format(GlobalStrings.ChangesFromFenbera, _amtTreeName));
            // True makes every row in this pass show the owner or an invitee nickname in the
            // modifier column.
            _isAmtChangeSet = true;
            LoadChanges(proc, _amtChanges);

            proc.SetCurrentProjectName(string.Format(GlobalStrings.ChangesFromFTM, _ftmTreeName));
            // False makes GetModifiedString return an empty string for every row of the second
            // pass.
            _isAmtChangeSet = false;
            LoadChanges(proc, _ftmChanges);
            // End - This code segment places all project changes in the same sheet, in different groups (Amt/ftm)

            if (_nameAuth != null)
            {
                _nameAuth.ParseFailure -= NameAuth_ParseFailure;
            }
        }

        /// <summary>
        /// Each Load method keeps its own counter, so numbering restarts at 1 in each section.
        /// Citations are gathered from the people list because they are carried on each person. A
        /// null change set produces no rows.
        /// </summary>
        private void LoadChanges(ISyncLogProcessor proc, Project changes)
        {
            if (changes != null)
            {
                LoadPeople(proc, GlobalStrings.SyncChangeLogPeople, changes, changes.People);
                LoadMedia(proc, GlobalStrings.SyncChangeLogMedia, changes.Artifacts);
                LoadRepositories(proc, GlobalStrings.SyncChangeLogRepositories, changes.Repositories);
                LoadSources(proc, GlobalStrings.SyncChangeLogSources, changes.Sources);
                LoadCitations(proc, GlobalStrings.SyncChangeLogCitations, changes, changes.People);
            }
        }

        #region person
        /// <summary>
        /// People are numbered from 1 in listing order; a person with no reportable operation, or
        /// one flagged IgnoreInChangeLog, takes no number. A person's facts, media, crop, notes,
        /// attributes, relationships and web links follow indented under it, except for a deleted
        /// person.
        /// </summary>
        private void LoadPeople(ISyncLogProcessor proc, string projectArea, Project changes, IEnumerable<Person> list)
        {
            int i = 0;
            if (list != null)
            {
                foreach (Person person in list)
                {
                    if (person == null)
                    {
                        // A null entry is logged, naming the side by changes.FromAmt, and skipped
                        // without using a number.
                        SyncLog.AddLogEntry("Person is null at " + Utils.GetCallerMemberName() + " for " +
                                            (changes.FromAmt ? "Amt" : "Ftm") + " changes");
                        continue;
                    }

                    // A Modify on a record with no ClientId is shown as New. An operation outside
                    // Add, Modify and Delete gives an empty label, and the check below skips that
                    // person.
                    var operationType = GetCorrectedOperatoinType(person);
                    if (person.IgnoreInChangeLog || string.IsNullOrEmpty(operationType))
                    {
                        continue;
                    }

                    // The pre-increment makes the first listed person number 1 and leaves skipped
                    // people without a number.
                    AddProjectChangeItem(proc, projectArea, ++i, GetPersonName(person, operationType), operationType, person.ModifyUid);
                    // A deleted person gets only its own row; nothing nested is listed under it.
                    if (person.Operation != OperationType.Delete)
                    {
                        LoadPersonFacts(proc, changes, person);
                        LoadPersonMedia(proc, changes, person);
                        LoadPersonCropRect(proc, changes, person);
                        LoadPersonNotes(proc, person, changes.FromAmt);
                        LoadPersonAttributes(proc, changes, person);
                        LoadPersonRelationships(proc, changes, person);
                        LoadPersonWeblinks(proc, person);
                    }
                }
            }
        }

        /// <summary>
        /// For each artifact reference on the person, every person reference with a reportable
        /// operation adds one media row at indent 1. An artifact holding two changed person
        /// references therefore yields two rows with the same title.
        /// </summary>
        private void LoadPersonMedia(ISyncLogProcessor proc, Project changes, Person person)
        {
            if (person.Artifacts != null)
            {
                foreach (var art in person.Artifacts)
                {
                    if (art == null)
                    {
                        SyncLog.AddLogEntry("ArtifactReference is null at " + Utils.GetCallerMemberName() +
                                            " for " + (changes.FromAmt ? "Amt" : "Ftm") + " changes");
                        continue;
                    }

                    foreach (var pr in art.PersonReferences)
                    {
                        if (pr == null)
                        {
                            SyncLog.AddLogEntry("PersonReference is null at " + Utils.GetCallerMemberName() + " for " +
                                                (changes.FromAmt ? "Amt" : "Ftm") + " changes");
                            continue;
                        }

                        // The row's label and modifier come from the person reference, not the
                        // artifact, so it is the link change that is reported.
                        var operationType = GetOperationType(pr.Operation);
                        if (!string.IsNullOrEmpty(operationType))
                        {
                            // The title is resolved by GetMediaTitleByRef: first the matching
                            // artifact in this change set, then the local media record by the
                            // reference Id.
                            string title = string.Format(GlobalStrings.ChangeLog_MediaItem, "",
                                                         GetMediaTitleByRef(changes, art, operationType));
                            AppendItemInfo(proc, title, operationType, pr.ModifyUid, 1);
                        }
                    }
                }
            }
        }
		
        /// <summary>
        /// Returns true as soon as the sync service reports a change. Otherwise it checks the
        /// stored record, and any failure along the way counts as changed: an AmtId that does not
        /// parse, an owner id of 0, or no local record. Parent-child roles compare the child
        /// record's father or mother nature, and other roles compare the note operation and then
        /// the relationship nature.
        /// </summary>
        private bool IsRelationshipChanged(Relationship relationship)
        {
            bool isRelationshipChanged = _syncService.IsRelationshipChanged(relationship);
            if (isRelationshipChanged)
            {
                return isRelationshipChanged;
            }

            // The composite is used only to test whether the relationship's AmtId parses.
            var relationshipComposite = new RelationshipComposite();

            if (relationshipComposite.ParseAmtRelationship(relationship.AmtId))
            {
                // The owner id keys both lookups below. A value of 0 is treated as having no local
                // owner.
                int ownerFamID = _syncService.GetRelationshipOwner(relationship);

                if (ownerFamID != 0)
                {
                    // These three roles are stored on a child record keyed by the owner id. Every
                    // other role is read from the relationship table.
                    if (relationship.Role == Role.Child || relationship.Role == Role.HusbandFather ||
                        relationship.Role == Role.WifeMother)
                    {
                        //child
                        IChild child = ((IManagersProvider)(DataManager)_dm)?.FtmChildRelationshipManager?.Get(ownerFamID);
                        // For Role.Child neither inner comparison runs, so a found child record
                        // leaves the result false and the relationship is not listed.
                        if (child != null)
                        {
                            if (relationship.Role == Role.HusbandFather)
                            {
                                // The sync-side nature is converted to the local nature type
                                // before it is compared with the father link.
                                if (child.RelationshipWithFather.Nature !=
                                    SyncTransforms.Default.GetFtmRelationshipNature(relationship.Nature))
                                {
                                    isRelationshipChanged = true;
                                }
                            }
                            else if (relationship.Role == Role.WifeMother)
                            {
                                // Same comparison as the father case, made against the mother
                                // link.
                                if (child.RelationshipWithMother.Nature !=
                                    SyncTransforms.Default.GetFtmRelationshipNature(relationship.Nature))
                                {
                                    isRelationshipChanged = true;
                                }
                            }
                        }
                        else
                        {
                            // A parent-child role with no local child record is reported as
                            // changed.
                            isRelationshipChanged = true;
                        }
                    }
                    else
                    {
                        // Non-parent roles, such as the spouse roles, are read from the
                        // relationship table by the owner id.
                        IRelationship fRel = _dm.Relationships.Get(ownerFamID);

                        if (fRel != null)
                        {
                            if (relationship.RtfNote != null)
                            {
                                // Any note operation other than None counts as a change, and the
                                // nature is not compared in that case.
                                isRelationshipChanged = relationship.RtfNote.Operation != OperationType.None;
                            }

                            if (isRelationshipChanged)
                            {
                                return isRelationshipChanged;
                            }

                            // When the note is unchanged or absent, a differing converted nature
                            // is the only remaining reason to report the relationship.
                            if (fRel.Nature !=
                                SyncTransforms.Default.GetFtmRelationshipNature(relationship.Nature))
                            {
                                isRelationshipChanged = true;
                            }

                            return isRelationshipChanged;
                        }
                        else
                        {
                            // No local relationship record means the entry is reported.
                            isRelationshipChanged = true;

                        }
                    }
                }
                else
                {
                    isRelationshipChanged = true;
                }
            }
            else
            {
                isRelationshipChanged = true;
            }

            return isRelationshipChanged;
        }

        /// <summary>
        /// The checks run in order, and the first difference returns true. Note operation, attached
        /// artifacts, fact id parse, fact type token, then by type: name parts, sex initial, or
        /// place, date and value. A fact Id that is not a plain integer, such as "12_3", counts as
        /// changed. If the id parses but no stored fact with a type is found, the result stays
        /// false and the caller drops the fact.
        /// </summary>
        private bool IsFactChanged(Fact fact, Person person)
        {
            bool isFactModified = false;

            if (fact.RtfNote != null)
            {
                isFactModified = fact.RtfNote.Operation != OperationType.None;
            }

            if (isFactModified)
            {
                return isFactModified;
            }
            if (fact.Artifacts != null)
            {
                foreach (var i in fact.Artifacts)
                {
                    // Each artifact entry is handled as an Identity. A null entry or any operation
                    // other than None marks the fact changed.
                    Identity idt = i;
                    if (idt == null || idt.Operation != OperationType.None)
                    {
                        isFactModified = true;
                        return isFactModified;
                    }
                }
            }

            int iFactId = 0;            

            if (int.TryParse(fact.Id, out iFactId))
            {
                // The stored fact is looked up by the numeric id parsed above.
                IFact pFact = _dm.Facts.Get(iFactId);
                FactTokenName tokenName;
                if (pFact?.Type != null)
                {
                    tokenName = SyncTransforms.Default.GetFactTokenName(pFact.Type.ID);
                    // A stored fact type that maps to a different token than the changed fact's is
                    // reported at once.
                    isFactModified = fact.Token != tokenName;

                    if (isFactModified)
                    {
                        return isFactModified;
                    }

                    if (tokenName == FactTokenName.Name)
                    {
                        // When ParseName returns null, no name comparison is made and the fact
                        // stays unchanged.
                        var pName = _nameAuth.ParseName(pFact.Text);
                        if (pName != null)
                        {
                            // All three parts are compared with current-culture rules. A
                            // difference in any one of them marks the fact changed.
                            if (!Utils.AreEqual(fact.Given, pName.GivenName, StringComparison.CurrentCulture) ||
                                !Utils.AreEqual(fact.Family, pName.FamilyName, StringComparison.CurrentCulture) ||
                                !Utils.AreEqual(fact.Suffix, pName.NameSuffix, StringComparison.CurrentCulture))
                            {
                                isFactModified = true;
                            }
                        }
                    }
                    else if (tokenName == FactTokenName.Sex)
                    {
                        int iPersonId = 0;
                        // A person Id that is not numeric skips the sex comparison, so the fact
                        // stays unchanged.
                        if (int.TryParse(person.Id, out iPersonId))
                        {
                            // The stored person's sex text is reduced to its first character and
                            // compared without case. For example, a stored value starting with "F"
                            // matches a fact value of "f".
                            string sex = _dm.People.Get(iPersonId)?.Sex.ToString();
                            if (sex != null)
                            {
                                isFactModified = !Utils.AreEqual(fact.Value, string.IsNullOrEmpty(sex) ? null :
                                                                                  sex.Substring(0, 1),
                                                                                  StringComparison.InvariantCultureIgnoreCase);
                            }
                        }           
                    }
                    else
                    {
                        // For other fact types, a place present on only one side is a change, and
                        // a place absent on both sides is not. When both are present, the text is
                        // compared with the stored place's ToString. If the stored place has a
                        // null Name, the earlier false result is kept.
                        string sQTPlace = null;
                        if(fact.Place != null)
                        {
                            sQTPlace = fact.Place.Value;
                        }

                        if (pFact.Place == null && !string.IsNullOrEmpty(sQTPlace) ||
                            pFact.Place != null && string.IsNullOrEmpty(sQTPlace))
                        {
                            isFactModified = true;
                        }
                        else if (pFact.Place == null && string.IsNullOrEmpty(sQTPlace))
                        {
                            isFactModified = false;
                        }
                        else if (!string.IsNullOrEmpty(sQTPlace) && pFact.Place.Name != null)
                        {
                            isFactModified = !Utils.AreEqual(fact.Place.Value, pFact.Place.ToString(), StringComparison.CurrentCulture);
                        }
                       
                        if (isFactModified)
                        {
                            return isFactModified;
                        }

                        // Dates follow the same presence rules as places, but both-present values
                        // are compared with invariant culture ignoring case.
                        string sQTDate = null;
                        if (fact.Date != null)
                        {
                            sQTDate = fact.Date.Value;
                        }

                        if (pFact.Date == null && !string.IsNullOrEmpty(sQTDate) ||
                            pFact.Date != null && string.IsNullOrEmpty(sQTDate))
                        {
                            isFactModified = true;
                        }
                        else if (pFact.Date == null && string.IsNullOrEmpty(sQTDate))
                        {
                            isFactModified = false;
                        }
                        else if (pFact.Date != null && !string.IsNullOrEmpty(sQTDate))
                        {
                            isFactModified = !Utils.AreEqual(fact.Date.Value, pFact.Date.ToString(), StringComparison.InvariantCultureIgnoreCase);
                        }                        

                        if (isFactModified)
                        {
                            return isFactModified;
                        }

                        // Reached only when place and date agree. The fact's Value is then
                        // compared with the stored fact text.
                        isFactModified = !Utils.AreEqual(fact.Value, pFact.Text, StringComparison.CurrentCulture);
                    }                    
                }
            }
            else
            {
                // A non-numeric fact id cannot be matched to a stored fact, so the fact is treated
                // as changed.
                isFactModified = true;
            }

            return isFactModified;
        }
        
        /// <summary>
        /// Each reportable, non-private fact that passes IsFactChanged gets a row at indent 1. Its
        /// citations and media follow at indent 2. If IsFactChanged throws, the exception is logged
        /// and the fact is still reported, because control falls through to the row.
        /// </summary>
        private void LoadPersonFacts(ISyncLogProcessor proc, Project changes, Person person)
        {
            if (person.Facts != null)
            {
                foreach (var fact in person.Facts)
                {
                    if (fact == null)
                    {
                        SyncLog.AddLogEntry("Fact is null at " + Utils.GetCallerMemberName() +
                                            " for person with ID: " + person.Id);
                        continue;
                    }

                    if (fact.IgnoreInChangeLog)
                    {
                        continue;
                    }

                    var operationType = GetOperationType(fact.Operation);

                    // Same correction as GetCorrectedOperatoinType: a Modify with no ClientId is
                    // shown as New.
                    if (fact.Operation.Equals(OperationType.Modify) && String.IsNullOrEmpty(fact.ClientId))
                    {
                        operationType = GetOperationType(OperationType.Add);
                    }

                    if (!string.IsNullOrEmpty(operationType) && !fact.IsPrivate)
                    {
                        try
                        {
                            // A fact judged unchanged is skipped together with its citations and
                            // media.
                            if (!IsFactChanged(fact, person))
                            {
                                continue;
                            }
                        }
                        catch (Exception ex)
                        {
                            SyncLog.AddLogEntry(ex, "SyncChangeLogReportDocument IsFactChanged Exception occured");
                        }
                        
                        string title = GetPersonFactTitle(fact, operationType);
                        AppendItemInfo(proc, title, operationType, fact.ModifyUid, 1);
                        LoadPersonFactCitation(proc, person, fact);
                        LoadPersonFactMedia(proc, changes, person, fact);
                    }
                }
            }
        }

        /// <summary>
        /// Turns the operation into its label and relabels a Modify with an empty ClientId as New.
        /// For example, Modify with ClientId "" gives the New label, while None gives an empty
        /// string that callers treat as skip.
        /// </summary>
        private string GetCorrectedOperatoinType(Identity objWithOperation)
        {
            var operationType = GetOperationType(objWithOperation.Operation);

            if (objWithOperation.Operation.Equals(OperationType.Modify) && String.IsNullOrEmpty(objWithOperation.ClientId))
            {
                operationType = GetOperationType(OperationType.Add);
            }

            return operationType;
        }

        /// <summary>
        /// Reports at most one crop row: the first crop rect that matches the person by a non-null
        /// AmtId or by Id. When crop rects exist but none matches, the miss is logged and nothing
        /// is written.
        /// </summary>
        private void LoadPersonCropRect(ISyncLogProcessor proc, Project changes, Person person)
        {
            if (changes.CropRects?.Count > 0)
            {
                var cropRect = changes.CropRects.FirstOrDefault(crop => (crop.AmtId != null && crop.AmtId == person.AmtId) ||
                                                                       (crop.Id == person.Id));
                if (cropRect == null)
                {
                    SyncLog.AddLogEntry("CropRect is null at " + Utils.GetCallerMemberName() + " for person with ID: " + person.Id);
                    return;
                }

                if(cropRect.IgnoreInChangeLog)
                {
                    return;
                }

                // A crop rect with no reportable operation after correction produces no row.
                var operationType = GetCorrectedOperatoinType(cropRect); ;
                
                if (string.IsNullOrEmpty(operationType))
                {
                    return;
                }

                // The title is fixed text rather than a GlobalStrings entry.
                string title = "Profile Picture Crop";
                AppendItemInfo(proc, title, operationType, cropRect.ModifyUid, 1);
            }
        }

        /// <summary>
        /// Scans every non-private citation on the person that has References. Each Add, Modify or
        /// Delete reference whose FactId equals the fact's Id or AmtId writes a citation row at
        /// indent 2. Passing Guid.Empty means the amt pass shows the owner and the other pass shows
        /// nothing.
        /// </summary>
        private void LoadPersonFactCitation(ISyncLogProcessor proc, Person person, Fact fact)
        {
            if (person.Citations != null)
            {
                foreach (var citation in person.Citations)
                {
                    if (!(citation?.References is null))
                    {
                        if (citation.IsPrivate)
                        {
                            continue;
                        }
                        foreach (var r in citation.References)
                        {
                            if (r == null)
                            {
                                SyncLog.AddLogEntry("Reference is null at " + Utils.GetCallerMemberName() +
                                                    " for person with ID: " + person.Id);
                                continue;
                            }

                            // This keeps only Add, Modify and Delete references, which also
                            // guarantees GetOperationType below returns a non-empty label.
                            if (!r.Operation.Equals(OperationType.Add) && !r.Operation.Equals(OperationType.Modify) &&
                                !r.Operation.Equals(OperationType.Delete))
                            {
                                continue;
                            }

                            if (!string.IsNullOrEmpty(r.FactId))
                            {
                                if (r.FactId.Equals(fact.Id) || r.FactId.Equals(fact.AmtId))
                                {
                                    var operationType = GetOperationType(r.Operation);
                                    if (!string.IsNullOrEmpty(operationType))
                                    {
                                        // Nested citation titles use the shorter limit
                                        // _trancateShort1, unlike the top-level citation section.
                                        string title = string.Format(GlobalStrings.ChangeLog_CitationItem, "",
                                                                     GetCitationTitle(citation, operationType,
                                                                                      _trancateShort1));
                                        AppendItemInfo(proc, title, operationType, Guid.Empty, 2);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Two sources of media rows at indent 2. First, fact references on the person's artifacts
        /// whose ToString text equals the fact's ToString. Second, deleted artifacts in the change
        /// set whose person and fact references point at this person and fact by Id.
        /// </summary>
        private void LoadPersonFactMedia(ISyncLogProcessor proc, Project changes, Person person, Fact fact)
        {
            if (person.Artifacts != null)
            {
                foreach (var ar in person.Artifacts)
                {
                    if (ar == null)
                    {
                        SyncLog.AddLogEntry("ArtifactReference is null at " + Utils.GetCallerMemberName() +
                                            " for person with ID: " + person.Id);
                        continue;
                    }

                    foreach (var fr in ar.FactReferences)
                    {
                        if (fr == null)
                        {
                            SyncLog.AddLogEntry("FactReference is null at " + Utils.GetCallerMemberName() +
                                                " for person with ID: " + person.Id);
                            continue;
                        }

                        // Fact references are matched to the fact by comparing the two objects'
                        // ToString text, not by a separate id field.
                        if (fr.ToString() == fact.ToString())
                        {
                            var operationType = GetOperationType(fr.Operation);
                            if (!string.IsNullOrEmpty(operationType))
                            {
                                string title = string.Format(GlobalStrings.ChangeLog_MediaItem, "",
                                                             GetMediaTitleByRef(changes, ar, operationType));
                                AppendItemInfo(proc, title, operationType, fr.ModifyUid, 2);
                            }
                        }
                    }
                }
            }

            if (changes?.Artifacts != null)
            {
                // Null-conditional access makes an artifact with no person or fact reference
                // compare null with the ids, so it matches only when the person or fact Id is also
                // null.
                var deleted =
                    (from i in changes.Artifacts
                     where (i != null) && (i.Operation == OperationType.Delete)
                           && (i.PersonReference?.Id == person.Id)
                           && (i.FactReference?.Id == fact.Id)
                     select i).ToList();

                if (deleted != null)
                {

                    foreach (var d in deleted)
                    {
                        if (d?.FactReference == null)
                        {
                            SyncLog.AddLogEntry("deleted?.FactReference is null at " + Utils.GetCallerMemberName() +
                                                " for person with ID: " + person.Id);
                            continue;
                        }

                        // Deleted artifacts always use the Delete label, both for the title
                        // fallback and for the row's operation column.
                        string title = string.Format(GlobalStrings.ChangeLog_MediaItem, "",
                                                        GetMediaTitle(d, GetOperationType(OperationType.Delete)));
                        AppendItemInfo(proc, title, GetOperationType(OperationType.Delete), d.FactReference.ModifyUid, 2);
                    }
                }
            }
        }

        /// <summary>
        /// A note gets at most one indent-1 row. An added note is skipped when it lacks the id of
        /// the side being loaded: AmtId in the amt pass, Id in the other pass. A Modify with no
        /// ClientId is first relabelled New and then faces the same check.
        /// </summary>
        private void LoadPersonNotes(ISyncLogProcessor proc, Person person, bool fromAmt)
        {
            if (person.Note != null)
            {
                var operationType = GetOperationType(person.Note.Operation);

                if (person.Note.Operation.Equals(OperationType.Modify) && String.IsNullOrEmpty(person.Note.ClientId))
                {
                    operationType = GetOperationType(OperationType.Add);
                }

                // Applies to notes that were Add from the start and to notes relabelled from
                // Modify above.
                if ((operationType == GetOperationType(OperationType.Add)) && fromAmt &&
                    string.IsNullOrEmpty(person.Note.AmtId))
                {
                    return;
                }

                if ((operationType == GetOperationType(OperationType.Add)) && !fromAmt && string.IsNullOrEmpty(person.Note.Id))
                {
                    return;
                }
                
                if (!string.IsNullOrEmpty(operationType))
                {
                    var title = GlobalStrings.ChangeLog_Note;
                    AppendItemInfo(proc, title, operationType, person.Note.ModifyUid, 1);
                }
            }
        }

        /// <summary>
        /// Only the FamilySearch attribute is reported. Its row takes the person's ModifyUid for
        /// the modifier column.
        /// </summary>
        private void LoadPersonAttributes(ISyncLogProcessor proc, Project changes, Person person)
        {
            if ((person.FamilySearch != null) && (person.FamilySearch.Operation != OperationType.None))
            {
                var operationType = GetOperationType(person.FamilySearch.Operation);
                if (!string.IsNullOrEmpty(operationType))
                {
                    var title = GlobalStrings.FamilySearchId;
                    AppendItemInfo(proc, title, operationType, person.ModifyUid, 1);
                }
            }
        }

        /// <summary>
        /// Skips ignore-flagged relationships and added Child-role entries, then drops those
        /// IsRelationshipChanged finds unchanged. If that check throws, the exception is ignored
        /// and the relationship is still reported. The Modify-to-New relabel happens after the
        /// check, so the check always sees the raw operation.
        /// </summary>
        private void LoadPersonRelationships(ISyncLogProcessor proc, Project changes, Person person)
        {
            if (person.Relationships != null)
            {
                foreach (var relation in person.Relationships)
                {
                    if (relation == null)
                    {
                        SyncLog.AddLogEntry("Relationship is null at " + Utils.GetCallerMemberName() +
                                            " for person with ID: " + person.Id);
                        continue;
                    }

                    if ((relation.IgnoreInChangeLog) ||
                        (relation.Role == Role.Child && relation.Operation == OperationType.Add))
                    {
                        continue;
                    }

                    var operationType = GetOperationType(relation.Operation);

                    if (!string.IsNullOrEmpty(operationType))
                    {
                        try
                        {
                            if (!IsRelationshipChanged(relation))
                            {
                                continue;
                            }
                        }
                        catch
                        {

                        }

                        if (relation.Operation.Equals(OperationType.Modify) && String.IsNullOrEmpty(relation.ClientId))
                        {
                            operationType = GetOperationType(OperationType.Add);
                        }

                        var relDescription = GetRelationRoleDescription(relation);
                        // The target's name comes from the database, or else from the preferred
                        // Name fact of the person in this change set whose AmtId equals the
                        // target.
                        var nameTargetPerson = GetPersonNameByID(relation.Target, changes);
                        // An empty or unknown name becomes an empty string, so the row shows only
                        // the role description.
                        var name = (PersonName.IsEmptyOrUnknown(nameTargetPerson) ? string.Empty : nameTargetPerson);
                        string title = string.Format(GlobalStrings.ChangeLog_RelationshipItem, "", name, relDescription);

                        AppendItemInfo(proc, title, operationType, relation.ModifyUid, 1);
                    }
                }
            }
        }
        /// <summary>
        /// Five roles map to resource keys in the TaldaTor.Shared resources. Whenever the lookup
        /// returns null, the role's enum name is shown instead.
        /// </summary>
        private string GetRelationRoleDescription(Relationship relationship)
        {
            var roleDescriptionKey = string.Empty;
            switch (relationship.Role)
            {
                case Role.Child:
                    roleDescriptionKey = "Kinship_C";
                    break;

                case Role.HusbandFather:
                    roleDescriptionKey = "Kinship_F";
                    break;

                case Role.Husband:
                    roleDescriptionKey = "Kinship_H";
                    break;

                case Role.WifeMother:
                    roleDescriptionKey = "Kinship_M";
                    break;

                case Role.Wife:
                    roleDescriptionKey = "Kinship_W";
                    break;
            }
            var description = TaldaTor.Shared.Properties.Resources.ResourceManager.GetString(roleDescriptionKey) ?? relationship.Role.ToString();
            return description;
        }

        private void LoadPersonWeblinks(ISyncLogProcessor proc, Person person)
        {
        }
        #endregion

        #region media, repositories, sources, citations
        /// <summary>
        /// Writes one numbered top-level row per media change. A deleted medium whose local record,
        /// found by ClientId, is private is labelled "Privatized" with an asterisk appended, and
        /// the privatize flag is set. After the list, a set flag makes the processor add its extra
        /// explanatory info.
        /// </summary>
        private void LoadMedia(ISyncLogProcessor proc, string projectArea, IEnumerable<Artifact> list)
        {
            int i = 0;
            if (list != null)
            {
                foreach (Artifact media in list)
                {
                    if (media == null)
                    {
                        SyncLog.AddLogEntry("Artifact is null at " + Utils.GetCallerMemberName(), null);
                        continue;
                    }

                    var operationType = GetOperationType(media.Operation);
                    if (!string.IsNullOrEmpty(operationType))
                    {
                        // A Modify with no ClientId is shown as New, as in the other sections.
                        if (media.Operation.Equals(OperationType.Modify) && String.IsNullOrEmpty(media.ClientId))
                        {
                            operationType = GetOperationType(OperationType.Add);
                        }

                        string title = "";
                        bool isPrivate = false;

                        if (media.Operation == OperationType.Delete)
                        {
                            // Any null along the chain (data service, media table or record)
                            // counts as not private.
                            isPrivate = _dm?.Media?.Get(media.ClientId)?.IsPrivate ?? false;
                            if (isPrivate)
                            {
                                operationType = "Privatized";
                            }
                        }

                        // The title is built before the asterisk is appended, so a "Privatized"
                        // action is not the Delete label. GetMediaTitle therefore looks the medium
                        // up in the database rather than using its carried Name.
                        title = GetMediaTitle(media, operationType);

                        if (isPrivate)
                        {
                            operationType += "*";
                            _addInfoIfPrivatizeOperation = true;
                        }
                        

                        AddProjectChangeItem(proc, projectArea, ++i, title, operationType, media.ModifyUid);
                    }
                }

                // Checked after the whole list, so the processor is asked once per LoadMedia call,
                // not once per item.
                if (_addInfoIfPrivatizeOperation)
                {
                    proc.AddAdditionalInfoIfOperationDelete();
                }
            }
        }

        /// <summary>
        /// Writes numbered rows for non-private repositories with a reportable operation. Titles
        /// come from the local repository when its Id is numeric, otherwise from the carried Name,
        /// otherwise a generic text.
        /// </summary>
        private void LoadRepositories(ISyncLogProcessor proc, string projectArea, IEnumerable<Repository> list)
        {
            int i = 0;
            if (list != null)
            {
                foreach (Repository repository in list)
                {
                    if (repository == null)
                    {
                        SyncLog.AddLogEntry("Repository is null at " + Utils.GetCallerMemberName(), null);
                        continue;
                    }
                    if (repository.IsPrivate)
                    {
                        continue;
                    }
                    var operationType = GetOperationType(repository.Operation);
                    if (!string.IsNullOrEmpty(operationType))
                    {
                        if (repository.Operation.Equals(OperationType.Modify) &&
                            String.IsNullOrEmpty(repository.ClientId))
                        {
                            operationType = GetOperationType(OperationType.Add);
                        }

                        string title = GetRepositoryTitle(repository, operationType);
                        AddProjectChangeItem(proc, projectArea, ++i, title, operationType, repository.ModifyUid);
                    }
                }
            }
        }
        
        /// <summary>
        /// Same pattern as repositories: private or null sources are skipped, and a Modify without
        /// ClientId is shown as New. Titles come from the master source, then the carried Title,
        /// then a generic text.
        /// </summary>
        private void LoadSources(ISyncLogProcessor proc, string projectArea, IEnumerable<Source> list)
        {
            int i = 0;
            if (list != null)
            {
                foreach (Source source in list)
                {
                    if(source == null)
                    {
                        SyncLog.AddLogEntry("Source is null at " + Utils.GetCallerMemberName(), null);
                        continue;
                    }
                    if (source.IsPrivate)
                    {
                        continue;
                    }

                    var operationType = GetOperationType(source.Operation);
                    if (!string.IsNullOrEmpty(operationType))
                    {
                        if (source.Operation.Equals(OperationType.Modify) && String.IsNullOrEmpty(source.ClientId))
                        {
                            operationType = GetOperationType(OperationType.Add);
                        }

                        string title = GetSourceTitle(source, operationType);
                        AddProjectChangeItem(proc, projectArea, ++i, title, operationType, source.ModifyUid);
                    }
                }
            }
        }

        /// <summary>
        /// Gathers changed citations only from people who have a reportable operation themselves.
        /// It uses two routes: the person's own citations, and citations pointed to by the person's
        /// artifact citation references. UpdateCitationLookup merges duplicates into dictionaries.
        /// Each surviving citation then gets a numbered row in dictionary enumeration order,
        /// followed by its media.
        /// </summary>
        private void LoadCitations(ISyncLogProcessor proc, string projectArea, Project changes, IEnumerable<Person> list)
        {
            int i = 0;
            if (list != null)
            {
                var dictCitation = new Dictionary<string, Citation>();
                var dictPerson = new Dictionary<string, Person>();

                foreach (var person in list)
                {
                    if (person == null)
                    {
                        SyncLog.AddLogEntry("Person is null at " + Utils.GetCallerMemberName() + " for " +
                                            (changes.FromAmt ? "Amt" : "Ftm") + " changes");
                        continue;
                    }

                    // A person whose own operation is not reportable adds no citations, even if
                    // its citations changed.
                    var operationType = GetOperationType(person.Operation);

                    if (!string.IsNullOrEmpty(operationType))
                    {
                        if (person.Citations != null)
                        {
                            foreach (var citation in person.Citations)
                            {
                                if (citation == null)
                                {
                                    SyncLog.AddLogEntry("Citation is null at " + Utils.GetCallerMemberName() +
                                                        " for " + (changes.FromAmt ? "Amt" : "Ftm") + " changes");
                                    continue;
                                }

                                // The same variable is reused per citation. The person-level gate
                                // above has already been passed at this point.
                                operationType = GetOperationType(citation.Operation);

                                if (string.IsNullOrEmpty(operationType) || citation.IsPrivate)
                                {
                                    continue;
                                }

                                UpdateCitationLookup(person, operationType, citation, dictCitation, dictPerson);
                            }

                            if (person.Artifacts != null)
                            {
                                foreach (var ar in person.Artifacts)
                                {
                                    if (ar == null)
                                    {
                                        SyncLog.AddLogEntry("Artifact is null at " + Utils.GetCallerMemberName() +
                                                            " for " + (changes.FromAmt ? "Amt" : "Ftm") +
                                                            " changes");
                                        continue;
                                    }

                                    // Citation references reach their citation through CitationId,
                                    // which can hold either the citation's Id or its AmtId.
                                    foreach (var cr in ar.CitationReferences)
                                    {
                                        if (cr == null)
                                        {
                                            SyncLog.AddLogEntry("Reference is null at " + Utils.GetCallerMemberName() +
                                                                " for " + (changes.FromAmt ? "Amt" : "Ftm") +
                                                                " changes");
                                            continue;
                                        }

                                        if (!cr.Operation.Equals(OperationType.Add) &&
                                            !cr.Operation.Equals(OperationType.Modify) &&
                                            !cr.Operation.Equals(OperationType.Delete))
                                        {
                                            continue;
                                        }

                                        foreach (var citation in person.Citations)
                                        {
                                            if (citation == null)
                                            {
                                                SyncLog.AddLogEntry("Citation is null at " + Utils.GetCallerMemberName() +
                                                                    " for " + (changes.FromAmt ? "Amt" : "Ftm") + " changes");
                                                continue;
                                            }

                                            if (cr.CitationId == citation.Id || cr.CitationId == citation.AmtId)
                                            {
                                                var operation = GetOperationType(citation.Operation);
                                                if (!string.IsNullOrEmpty(operation) && !citation.IsPrivate)
                                                {
                                                    // Only the first reportable, non-private matching
                                                    // citation is added per reference, because of the
                                                    // break that follows.
                                                    UpdateCitationLookup(person, operation, citation, dictCitation,
                                                                         dictPerson);
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // Rows are written in the dictionary's enumeration order. Each key has one
                // citation and the person it was first recorded under.
                foreach (var key in dictCitation.Keys)
                {
                    Citation citation;
                    dictCitation.TryGetValue(key, out citation);
                    Person person;
                    dictPerson.TryGetValue(key, out person);
                    string operationType = GetOperationType(citation.Operation);

                    // An added citation that already carries both ClientId and AmtId is shown as
                    // Changed rather than New.
                    if (citation.Operation.Equals(OperationType.Add) && !string.IsNullOrEmpty(citation.ClientId) &&
                        !string.IsNullOrEmpty(citation.AmtId))
                    {
                        operationType = GetOperationType(OperationType.Modify);
                    }

                    // Top-level citation titles allow up to _trancateLong characters.
                    string title = GetCitationTitle(citation, operationType, _trancateLong);
                    AddProjectChangeItem(proc, projectArea, ++i, title, operationType, citation.ModifyUid);
                    // Media rows for the citation are looked up on the person stored under the
                    // same key.
                    LoadCitationMedia(proc, changes, citation, person);
                }
            }
        }

        /// <summary>
        /// The key is the part of citation.Id before the first '_' plus the operation label, so New
        /// and Changed for the same base id are merged with Changed winning. For example, with Id
        /// "15_2", a New entry is skipped if a "15" Changed key exists, and a later Changed removes
        /// an earlier "15" New key. A citation with no Id is keyed by its AmtId. The first entry
        /// for a key is kept.
        /// </summary>
        private void UpdateCitationLookup(Person person, string operationType, Citation citation, Dictionary<string, Citation> dicCitations, Dictionary<string, Person> dicPeople)
        {
            string dicKey;

            if (!string.IsNullOrEmpty(citation.Id))
            {
                var ids = citation.Id.Split('_');
                if (operationType.Equals(GetOperationType(OperationType.Add)))
                {
                    string modKey = ids[0] + GetOperationType(OperationType.Modify);
                    if (dicCitations.ContainsKey(modKey))
                    {
                        return;
                    }
                }
                else if (operationType.Equals(GetOperationType(OperationType.Modify)))
                {
                    string createKey = ids[0] + GetOperationType(OperationType.Add);
                    if (dicCitations.ContainsKey(createKey))
                    {
                        // Both dictionaries are edited together so every citation key keeps a
                        // matching person.
                        dicCitations.Remove(createKey);
                        dicPeople.Remove(createKey);
                    }
                }
                dicKey = ids[0] + operationType;
            }
            else
            {
                dicKey = citation.AmtId;
            }

            if (!dicCitations.ContainsKey(dicKey))
            {
                dicCitations.Add(dicKey, citation);
                dicPeople.Add(dicKey, person);
            }
        }

        /// <summary>
        /// For each of the person's artifacts, a citation reference whose Id equals the citation's
        /// Id adds a media row at indent 1. The reference must carry a reportable operation and the
        /// artifact a non-empty Id.
        /// </summary>
        private void LoadCitationMedia(ISyncLogProcessor proc, Project changes, Citation citation, Person person)
        {
            if (person.Artifacts != null)
            {
                foreach (var ar in person.Artifacts)
                {
                    if (ar == null)
                    {
                        SyncLog.AddLogEntry("ArtifactReference is null at " + Utils.GetCallerMemberName() +
                                            " for " + (changes.FromAmt ? "Amt" : "Ftm") + " changes");
                        continue;
                    }

                    foreach (var cr in ar.CitationReferences)
                    {
                        if (cr == null)
                        {
                            SyncLog.AddLogEntry("CitationReference is null at " + Utils.GetCallerMemberName() +
                                                " for " + (changes.FromAmt ? "Amt" : "Ftm") + " changes");
                            continue;
                        }

                        if (cr != null && cr.Id != null && cr.Id.Equals(citation.Id))
                        {
                            var operationType = GetOperationType(cr.Operation);
                            if (!string.IsNullOrEmpty(operationType) && !string.IsNullOrEmpty(ar.Id))
                            {
                                string title = string.Format(GlobalStrings.ChangeLog_MediaItem, "",
                                                             GetMediaTitleByRef(changes, ar, operationType));
                                AppendItemInfo(proc, title, operationType, cr.ModifyUid, 1);
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region general
        /// <summary>
        /// Writes a numbered top-level row in a section. The modifier text depends on the current
        /// pass.
        /// </summary>
        private void AddProjectChangeItem(ISyncLogProcessor proc, string projectArea, int personIndex, string change, string operation, Guid modifyUid)
        {
            var modifiedString = GetModifiedString(modifyUid);
            proc.AddSyncChangeItem(projectArea, personIndex, change, operation, modifiedString);
        }

        /// <summary>
        /// Writes a nested row under the most recent top-level row, at indent 1 or 2 as passed by
        /// the callers.
        /// </summary>
        private void AppendItemInfo(ISyncLogProcessor proc, string title, string operationType, Guid modifyUid, int indentLevel)
        {
            var modifiedString = GetModifiedString(modifyUid);
            proc.AppendItemInfo(title, operationType, modifiedString, indentLevel);
        }

        /// <summary>
        /// In the amt pass this returns the owner name, replaced by the invitee's Nickname when
        /// ModifyUid is non-empty and found in _treeInvitees. For example, Guid.Empty gives the
        /// owner and an unknown Guid also gives the owner. In the other pass it always returns an
        /// empty string.
        /// </summary>
        private string GetModifiedString(Guid modifyUID)
        {
            var modifiedString = string.Empty;
            if (_isAmtChangeSet)
            {
                modifiedString = _treeOwner;
                if (modifyUID != Guid.Empty)
                {
                    TreeInvitee tmpUser;
                    if (_treeInvitees.TryGetValue(modifyUID, out tmpUser))
                    {
                        modifiedString = tmpUser.Nickname;
                    }
                }
            }

            return modifiedString;
        }
        #endregion

        #region utils
        /// <summary>
        /// Add, Modify and Delete map to the New, Changed and Deleted labels. Every other value
        /// yields an empty string, which each caller uses as its skip signal.
        /// </summary>
        private static string GetOperationType(OperationType operationType)
        {
            var tmp = string.Empty;
            switch (operationType)
            {
                case OperationType.Add:
                    tmp = GlobalStrings.ChangeLog_OpNew;
                    break;

                case OperationType.Modify:
                    tmp = GlobalStrings.ChangeLog_OpChanged;
                    break;

                case OperationType.Delete:
                    tmp = GlobalStrings.ChangeLog_OpDeleted;
                    break;
            }

            return tmp;
        }

        /// <summary>
        /// The name is taken in this order: the database name by Id, then the first Name fact's
        /// Value or its formatted given and family parts, then AmtName if the result is still empty
        /// or unknown. If all of these fail or an exception occurs, the generic people text built
        /// from the action label is used.
        /// </summary>
        private string GetPersonName(Person person, string action)
        {
            var tmp = string.Empty;
            try
            {
                if (!string.IsNullOrEmpty(person.Id))
                {
                    tmp = GetPersonNameByID(person.Id);
                }

                if (string.IsNullOrEmpty(tmp) && person.Facts != null && 0 < person.Facts.Count)
                {
                    foreach (var fact in person.Facts)
                    {
                        if (fact == null)
                        {
                            SyncLog.AddLogEntry("Fact is null at " + Utils.GetCallerMemberName() +
                                                " for person with ID: " + person.Id);
                            continue;
                        }

                        if (fact.Token.Equals(FactTokenName.Name))
                        {
                            // Trim removes the spacing left when one of Given or Family is
                            // missing.
                            tmp = !string.IsNullOrEmpty(fact.Value)
                                          ? fact.Value
                                          : string.Format(GlobalStrings.ChangeLog_PeopleNameFact, fact.Given, fact.Family).Trim();
                            break;
                        }
                    }
                }

                if (PersonName.IsEmptyOrUnknown(tmp) && !string.IsNullOrEmpty(person.AmtName))
                {
                    tmp = person.AmtName;
                }
            }
            catch (Exception)
            {
                tmp = string.Empty;
            }

            tmp = string.IsNullOrEmpty(tmp) ? string.Format(GlobalStrings.ChangeLog_PeopleAction, action) : tmp;

            return tmp;
        }

        /// <summary>
        /// Looks the id up in the local people table first. If no person is found, it falls back to
        /// the preferred fact of Type "Name" for the change-set person whose AmtId equals the id.
        /// With no change set or no match, the PersonName is built from null parts. Any exception
        /// gives an empty string.
        /// </summary>
        private string GetPersonNameByID(string idIn, Project changes = null)
        {
            string strName = string.Empty;

            try
            {
                if (!string.IsNullOrEmpty(idIn))
                {
                    IPerson p = _dm.People.Get(idIn);

                    if (p != null)
                    {
                        strName = p.Name.ToString();
                    }
                    else
                    {
                        Fact f = changes?.People.FirstOrDefault(a => a.AmtId == idIn)?.Facts.FirstOrDefault(a => (a.Type == "Name") && (a.Preferred));
                        strName = new PersonName(f?.Given, f?.Family, f?.Suffix).ToString();
                    }
                }

            }
            catch (Exception)
            {
                strName = string.Empty;
            }

            return strName;
        }

        /// <summary>
        /// The title is the stored fact type name looked up by the Id prefix, else the Token, else
        /// the Type. The date, place or value is then appended after " - ". The result is cut to
        /// _trancateShort2 characters plus "...", so a 70-character title becomes 63. An empty
        /// result or an exception gives the generic text built from the action label.
        /// </summary>
        private string GetPersonFactTitle(Fact fact, string action)
        {
            var tmp = string.Empty;
            try
            {
                if (!string.IsNullOrEmpty(fact.Id))
                {
                    string tmpStr = GetPersonFactTitleByID(fact.Id);
                    if (!string.IsNullOrEmpty(tmpStr))
                    {
                        tmp = string.Format(GlobalStrings.ChangeLog_PeopleFactItem, "", tmpStr);
                    }
                }
                if (string.IsNullOrEmpty(tmp))
                {
                    if (!string.IsNullOrEmpty(fact.Token.ToString()))
                    {
                        tmp = string.Format(GlobalStrings.ChangeLog_PeopleFactItem, "", fact.Token);
                    }
                }
                if (string.IsNullOrEmpty(tmp))
                {
                    tmp = string.Format(GlobalStrings.ChangeLog_PeopleFactItem, "", fact.Type ?? string.Empty);
                }

                var data = GetPersonFactData(fact);
                if (!string.IsNullOrEmpty(data))
                {
                    tmp += " - " + data;
                }
            }
            catch (Exception)
            {
                tmp = string.Empty;
            }

            if (!string.IsNullOrEmpty(tmp) && _trancateShort2 < tmp.Length)
            {
                tmp = tmp.Substring(0, _trancateShort2) + "...";
            }

            return (!string.IsNullOrEmpty(tmp)) ? tmp : string.Format(GlobalStrings.ChangeLog_MediaAction, action);
        }

        /// <summary>
        /// Builds "date in place" when both are present, or just the one that is present. It falls
        /// back to the fact's Value only when neither gives any text.
        /// </summary>
        private string GetPersonFactData(Fact fact)
        {
            var tmp = string.Empty;
            if (fact.Date != null || fact.Place != null)
            {
                if (fact.Date?.Value != null)
                {
                    tmp += fact.Date.Value;
                }

                if (fact.Place?.Value != null)
                {
                    if (!string.IsNullOrEmpty(tmp))
                    {
                        tmp += " in ";
                    }

                    tmp += fact.Place.Value;
                }
            }

            if (string.IsNullOrEmpty(tmp) && !string.IsNullOrEmpty(fact.Value))
            {
                tmp = fact.Value;
            }

            return tmp;
        }

        /// <summary>
        /// Uses the part of the id before the first '_' to find the stored fact, and returns its
        /// type's text. Any exception gives an empty string.
        /// </summary>
        private string GetPersonFactTitleByID(string idIn)
        {
            var tmp = string.Empty;
            try
            {
                if (!string.IsNullOrEmpty(idIn))
                {
                    var ids = idIn.Split('_');
                    IFact fact = _dm.Facts.Get(ids[0]);
                    if (fact != null)
                    {
                        tmp = fact.Type.ToString();
                    }
                }
            }
            catch (Exception)
            {
                tmp = string.Empty;
            }

            return tmp;
        }

        /// <summary>
        /// For non-delete actions, or deletes without a carried Name, it uses the database title by
        /// Id. A delete that carries a Name uses that Name without a lookup. When neither gives
        /// text, the generic media text with the action is returned.
        /// </summary>
        private string GetMediaTitle(Artifact artifact, string action)
        {
            var tmp = string.Empty;
            try
            {
                if (!string.IsNullOrEmpty(artifact.Id))
                {
                    if (action != GetOperationType(OperationType.Delete) || (string.IsNullOrEmpty(artifact.Name)))
                    {
                        tmp = GetMediaTitleByID(artifact.Id);
                    }
                }

                if (string.IsNullOrEmpty(tmp) && !string.IsNullOrEmpty(artifact.Name))
                {
                    tmp = artifact.Name;
                }
            }
            catch (Exception)
            {
                tmp = string.Empty;
            }

            return (!string.IsNullOrEmpty(tmp)) ? tmp : string.Format(GlobalStrings.ChangeLog_MediaAction, action);
        }

        /// <summary>
        /// Finds the change-set artifact whose AmtId and Id both equal the reference's, and both
        /// must be non-null. Failing that, it uses the database title by reference Id. Unlike
        /// GetMediaTitle, it can return an empty string, with no generic fallback.
        /// </summary>
        private string GetMediaTitleByRef(Project changes, ArtifactReference reference, string action)
        {
            var tmp = string.Empty;
            if (changes.Artifacts != null)
            {
                foreach (var i in changes.Artifacts)
                {
                    if (i == null)
                    {
                        SyncLog.AddLogEntry("Artifact is null at " + Utils.GetCallerMemberName() + " for " +
                                            (changes.FromAmt ? "Amt" : "Ftm") + " changes");
                        continue;
                    }

                    if ((i.AmtId != null) && (i.AmtId == reference.AmtId) && (i.Id != null) && (i.Id == reference.Id))
                    {
                        tmp = GetMediaTitle(i, action);
                        break;
                    }
                }
            }

            if (string.IsNullOrEmpty(tmp) && !string.IsNullOrEmpty(reference.Id))
            {
                tmp = GetMediaTitleByID(reference.Id);
            }

            return tmp;
        }

        /// <summary>
        /// Looks the medium up by its string id and returns its ToString. Empty input, a missing
        /// record or an exception all give an empty string.
        /// </summary>
        private string GetMediaTitleByID(string idIn)
        {
            var strMedia = string.Empty;

            try
            {
                if (!string.IsNullOrEmpty(idIn))
                {
                    IMedia media = _dm.Media.Get(idIn);

                    if (media != null)
                    {
                        strMedia = media.ToString();
                    }
                }

            }
            catch (Exception)
            {
                strMedia = string.Empty;
            }

            return strMedia;
        }

        private string GetRepositoryTitle(Repository repository, string action)
        {
            var tmp = string.Empty;
            try
            {
                if (!string.IsNullOrEmpty(repository.Id))
                {
                    tmp = GetRepositoryTitleByID(repository.Id);
                }

                if (string.IsNullOrEmpty(tmp) && !string.IsNullOrEmpty(repository.Name))
                {
                    tmp = repository.Name;
                }
            }
            catch (Exception)
            {
                tmp = string.Empty;
            }

            return (!string.IsNullOrEmpty(tmp)) ? tmp : string.Format(GlobalStrings.ChangeLog_RepositoryAction, action);
        }

        private string GetRepositoryTitleByID(string idIn)
        {
            string strRepo = string.Empty;

            try
            {
                int id;
                // Only a numeric id is looked up, so any other id form returns an empty string and
                // GetRepositoryTitle falls back to the carried Name.
                if (int.TryParse(idIn, out id))
                {
                    IRepository repo = _dm.Repositories.Get(id);

                    if (repo != null)
                    {
                        strRepo = repo.ToString();
                    }
                }
            }
            catch (Exception)
            {
                strRepo = string.Empty;
            }

            return strRepo;
        }

        private string GetSourceTitle(Source source, string action)
        {
            var tmp = string.Empty;
            try
            {
                if (!string.IsNullOrEmpty(source.Id))
                {
                    tmp = GetSourceTitleByID(source.Id);
                }

                if (string.IsNullOrEmpty(tmp) && !string.IsNullOrEmpty(source.Title))
                {
                    tmp = source.Title;
                }
            }
            catch (Exception)
            {
                tmp = string.Empty;
            }

            return (!string.IsNullOrEmpty(tmp)) ? tmp : string.Format(GlobalStrings.ChangeLog_SourceAction, action);
        }

        /// <summary>
        /// The id is passed as-is to the master source table, with no '_' splitting. Exceptions
        /// give an empty string.
        /// </summary>
        private string GetSourceTitleByID(string idIn)
        {
            string strSource = string.Empty;

            try
            {
                var m = _dm.MasterSources.Get(idIn);
                if (m != null)
                {
                    strSource = m.ToString();
                }
            }
            catch (Exception)
            {
                strSource = string.Empty;
            }

            return strSource;
        }

        /// <summary>
        /// Uses the stored citation title by Id, or builds "Page. Text." from the carried fields.
        /// For example, Page "p. 4" and Text "Entry" give "p. 4. Entry.". Text containing "rtf1" is
        /// converted from RTF to plain text. Newlines become spaces, then the text is cut to the
        /// given limit plus "...". If nothing remains, the generic citation text with the action is
        /// returned.
        /// </summary>
        private string GetCitationTitle(Citation citation, string action, int truncate)
        {
            var tmp = string.Empty;
            try
            {
                if (!string.IsNullOrEmpty(citation.Id))
                {
                    tmp = GetCitationTitleByID(citation.Id);
                }

                if (string.IsNullOrEmpty(tmp))
                {
                    if (!string.IsNullOrEmpty(citation.Page))
                    {
                        tmp = citation.Page + ".";
                    }

                    if (!string.IsNullOrEmpty(citation.Text))
                    {
                        if (!string.IsNullOrEmpty(tmp))
                        {
                            tmp += " ";
                        }
                        tmp += citation.Text + ".";
                    }
                }

                if (!String.IsNullOrEmpty(tmp))
                {
                    if (tmp.Contains(@"rtf1"))
                    {
                        tmp = TaldaTor.Shared.Data.RtfUtils.RtfToText(tmp, true);
                    }
                }
            }
            catch (Exception)
            {
                tmp = string.Empty;
            }

            // This runs after the catch, on either the built text or the empty string left by an
            // exception.
            tmp = tmp.Replace("\n", " ");

            if (!string.IsNullOrEmpty(tmp) && truncate < tmp.Length)
            {
                tmp = tmp.Substring(0, truncate) + "...";
            }

            return (!string.IsNullOrEmpty(tmp)) ? tmp : string.Format(GlobalStrings.ChangeLog_CitationAction, action);
        }

        /// <summary>
        /// Looks the citation up by the part of its id before the first '_' and returns the
        /// record's ToString. Any exception gives an empty string.
        /// </summary>
        private string GetCitationTitleByID(string idIn)
        {
            string strCitation = string.Empty;

            try
            {
                var ids = idIn.Split('_');
                var sc = _dm.Citations.Get(ids[0]);
                if (sc != null)
                {
                    strCitation = sc.ToString();
                }
            }
            catch (Exception)
            {
                strCitation = string.Empty;
            }

            return strCitation;
        }
        #endregion

        #region events
        private void NameAuth_ParseFailure(object sender, NameParseEventArgs e)
        {
        }
        #endregion
    }
}
#endregion
