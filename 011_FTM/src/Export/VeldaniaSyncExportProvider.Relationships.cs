using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using FTM.Data;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;
using FTM.Data.DF;
using FTM.Data.DB;
using FTM.Shared;
using FTM.Sync.Data;
using FTM.Sync.Manager;
using FTM.Sync.Shared;
using SyncClasses = FTM.Sync.Data;
using DataObjects = FTM.Data.DF.Sync.DataObjects;
using FTM.Data.NextDB;

namespace FTM.Export
{
    /// <summary>
    /// Sync export provider
    /// </summary>
    public partial class VeldaniaSyncExportProvider : ExportProvider
    {
        /// <summary>
        /// Gets the person relationships currently stored on AMT
        /// </summary>
        /// <param name="iperson"></param>
        /// <returns></returns>
        private List<SyncClasses.Relationship> GetRelationships(IPerson iperson
            , IDbPerson dbPerson
            , SyncClasses.Person _currentSyncPerson
            , Dictionary<Guid, ArtifactReference> _currentArtifactReferences
            , List<IDbRelationship> _marriages)
        {
            List<string> _relationshipProcessedHash = new List<string>(15);

            List<SyncClasses.Relationship> _relationships = new List<SyncClasses.Relationship>();
            PersonID tempPersonId;
            IDbRelationship tempRelationship = null;

            // The preferred spouse link goes first in the list. If none is set, the first link
            // returned becomes the preferred one for this sync.
            IRelationship preferredRelationship = iperson.GetPreferredRelationship();
            List<IDbChildRelationship> _children = new List<IDbChildRelationship>();

            #region Spouses
            IList<IRelationship> iRelationships = new List<IRelationship>();

            if (preferredRelationship != null)
            {
                iRelationships.Add(preferredRelationship);
            }

            foreach (IRelationship iRel in iperson.GetRelationships(false))
            {
                // The preferred link was already added above, so it is skipped here to keep it
                // from being listed twice.
                if (preferredRelationship != null && preferredRelationship.ID == iRel.ID)
                {
                    continue;
                }

                if(preferredRelationship == null)
                {
                    preferredRelationship = iRel;
                }

                iRelationships.Add(iRel);
            }

            //for incremental syncs, we need to send marriage facts too.
            //using a hash to ensure that we only send a marriage fact one time.
            HashSet<string> _existingMarriageHash = new HashSet<string>();
            foreach (IRelationship iRel in iRelationships)
            {
                tempRelationship = _dbFrom.DbRelationshipManager.Get(iRel.ID);

                //children
                _children.AddRange(tempRelationship.ChildRelationships);

                // The key is always this person's ID followed by the spouse's ID, whichever side
                // of the record this person is on. For person 12 married to person 40, it is
                // "12_40" whether the record stores 12 as Person1 or as Person2. A second record
                // for the same couple is skipped before it adds children, marriage links or media
                // references.
                string _uniqueMarriageId = string.Format("{0}_{1}", dbPerson.ID == tempRelationship.Person1ID
                                                                    ? tempRelationship.Person1ID : tempRelationship.Person2ID, dbPerson.ID == tempRelationship.Person1ID
                                                                        ? tempRelationship.Person2ID : tempRelationship.Person1ID);
                if (_existingMarriageHash.Contains(_uniqueMarriageId))
                {
                    continue;
                }

                _existingMarriageHash.Add(_uniqueMarriageId);


                //need to export these relationships..  
                _marriages.Add(tempRelationship);
                // Links missing a side are not sent, but their children and marriage record were
                // already collected above, and their media references are still gathered below.
                if (iRel.Primary != null && iRel.Secondary != null)
                {
                    SyncClasses.Relationship sRelationship = new SyncClasses.Relationship
                    {
                        Nature = SyncTransforms.Default.GetSyncRelationshipNature(iRel.Nature),
                        Preferred = (iRel.ID == preferredRelationship.ID)
                    };

                    sRelationship.Source = GetStringFromPool(iperson.ID.ToString());

                    sRelationship.Operation = OperationType.Add;
                    
                    if (iRel.Primary.ID == iperson.ID)
                    {
                        // Roles describe this person. When this person is the secondary side, the
                        // role is the opposite of the one the primary's sex gives.
                        sRelationship.Role = (iRel.Primary.Sex == Sex.Female) ? Role.Wife : Role.Husband;
                        tempPersonId = iRel.Secondary.ID;
                        sRelationship.Target = GetStringFromPool(tempPersonId.ToString());
                    }
                    else
                    {
                        sRelationship.Role = (iRel.Primary.Sex == Sex.Female) ? Role.Husband : Role.Wife;
                        tempPersonId = iRel.Primary.ID;
                        sRelationship.Target = GetStringFromPool(tempPersonId.ToString());
                    }
                    sRelationship.Id = SyncTransforms.Default.GetCompositeIdFromSyncRelationship(sRelationship, iRel.ID);
                    sRelationship.ClientId = sRelationship.Id;

                    if (_isIncrementalSync)
                    {
                        sRelationship.AmtId = _syncManager.GetRelationshipAmtId(sRelationship.Id);
                        // An empty ID means the server has no record under the key built from the
                        // link's own ID, so the key built from the stored relationship record's ID
                        // is tried next. Either way, a link with no server ID stays a create.
                        if (string.IsNullOrEmpty(sRelationship.AmtId))
                        {
                            //might be the old style relationship id (the relationship hasn't changed on desktop)
                            string oldId = SyncTransforms.Default.GetCompositeIdFromSyncRelationship(sRelationship, tempRelationship.ID);
                            sRelationship.AmtId = _syncManager.GetRelationshipAmtId(oldId);

                        }

                        if (!string.IsNullOrEmpty(sRelationship.AmtId))
                        {

                            // A link known to the server but created after the last sync is sent
                            // as a create again. Otherwise the preferred link is always sent as an
                            // update, so the preferred flag reaches the server even when nothing
                            // else changed. IgnoreInChangeLog marks the updates that are sent only
                            // for that reason.
                            if (IsObjectNewSinceLastSync(tempRelationship.CreateDate))
                            {
                                sRelationship.Operation = OperationType.Add;
                            }

                            else if (sRelationship.Preferred || HasObjectChanged(tempRelationship.UpdateDate))
                            {
                                sRelationship.Operation = OperationType.Modify;
                                sRelationship.IgnoreInChangeLog = (!HasObjectChanged(tempRelationship.UpdateDate));
                            }

                            else
                            {
                                sRelationship.Operation = OperationType.None;
                            }
                        }
                    }

                    string _fromSyncPersonAmtId = _syncManager.GetPersonAmtId(sRelationship.Source);
                    string _toSyncPersonAmtId = _syncManager.GetPersonAmtId(sRelationship.Target);

                    // A spouse link already handled by another person, or turned into a delete by
                    // HasRelationshipBeenDone, is dropped here. Deleted links are sent only
                    // through the deleted-relationship section at the end.
                    if (!HasRelationshipBeenDone(sRelationship, _relationshipProcessedHash) && (sRelationship.Operation != OperationType.Delete))
                    {
                        //skip if the relationship, or either person was already deleted on AMT -- we don't want to attempt to create a relationship on a person that doesn't exist
                        if (!_isIncrementalSync || (!WasDeletedOnAmt(GetDeletedRelationshipHash(sRelationship.AmtId)) && !WasDeletedOnAmt(GetDeletedPersonHash(_fromSyncPersonAmtId))
                            && !WasDeletedOnAmt(GetDeletedPersonHash(_toSyncPersonAmtId))))
                        {
                            ////Rtf Note
                            if (tempRelationship.Notes != null && tempRelationship.Notes.Count > 0)
                            {
                                // Only the first note on the relationship is synced as its
                                // rich-text note.
                                IDbNote tempNote = tempRelationship.Notes[0];
                                SyncClasses.Note fNote = new SyncClasses.Note();
                                fNote.OwnerType = NoteOwnerType.Relationship;
                                fNote.IsResearchNote = false;
                                fNote.OwnerId = tempRelationship.ID;
                                fNote.Operation = OperationType.Add;
                                fNote.Value = tempNote.Text;
                                fNote.Id = tempNote.ID.ToString();
                                fNote.AmtId = SyncTransforms.Default.GetNoteCompositeId(fNote.OwnerType, fNote.OwnerId, tempNote.ID);
                                fNote.IsPrivate = tempNote.Private;
                                // Notes the sync store does not know are sent as creates. Known
                                // notes are updated only if they were edited since the last sync.
                                if (IsIncrementalSync && _syncManager.GetNote(fNote.OwnerId, fNote.OwnerType, false) != null)
                                {
                                    if (HasObjectChanged(tempNote.UpdateDate))
                                    {
                                        fNote.Operation = OperationType.Modify;
                                    }
                                    else
                                    {
                                        fNote.Operation = OperationType.None;
                                    }
                                }
                                sRelationship.RtfNote = fNote;
                            }
                            //need to send down a delete to remove a note from AMT
                            if (_isIncrementalSync && sRelationship.RtfNote == null)
                            {
                                DataObjects.Note note = _syncManager.GetNote(tempRelationship.ID, NoteOwnerType.Relationship, false);
                                if (note != null)
                                {
                                    SyncClasses.Note fNote = new SyncClasses.Note();
                                    fNote.IsResearchNote = false;
                                    fNote.OwnerType = NoteOwnerType.Relationship;
                                    fNote.OwnerId = tempRelationship.ID;
                                    fNote.AmtId = note.AmtID;
                                    fNote.Id = note.FtmID;
                                    fNote.ClientId = note.AmtID;
                                    fNote.Operation = OperationType.Delete;
                                    sRelationship.RtfNote = fNote;
                                }
                            }

                            _relationships.Add(sRelationship);
                        }
                    }
                }
                //for incremental syncs, we also need to send down media references (tied to fact objects) for marriages
                GetMediaReferences(tempRelationship
                                   , _currentSyncPerson.Id
                                   , _currentSyncPerson.AmtId
                                   , SyncManager.OwnerType.Relationship
                                   , tempRelationship.ID
                                   , _currentArtifactReferences);
            }
            #endregion

            #region Parents
            // Parents follow the same rule as spouses: with no preferred parents set, the first
            // family returned is treated as preferred.
            preferredRelationship = iperson.GetPreferredParents();
            foreach (IRelationship iRel in iperson.GetParents())
            {
                if (preferredRelationship == null)
                {
                    preferredRelationship = iRel;
                }

                IPerson person1 = iRel.Primary;
                IPerson person2 = iRel.Secondary;

                tempRelationship = _dbFrom.DbRelationshipManager.Get(iRel.ID);

                bool _isPreferredFamily = (preferredRelationship != null && iRel.ID == preferredRelationship.ID);
                foreach (IDbChildRelationship iDbChildRelationship in tempRelationship.ChildRelationships)
                {
                    if (iDbChildRelationship.PersonId == iperson.ID)
                    {
                        if (person1 != null)
                        {
                            // Person1 of the parent family is always sent as Father and Person2 as
                            // Mother. Each side takes its nature from the child link's Nature1 or
                            // Nature2.
                            SyncClasses.Relationship sRelationship = new SyncClasses.Relationship
                                                                         {
                                                                             Nature =
                                                                                 SyncTransforms.Default.GetSyncRelationshipNature(
                                                                                     (TaldaTor.Shared.Interfaces.RelationshipNature)
                                                                                     iDbChildRelationship.Nature1),
                                                                             Target = GetStringFromPool(person1.ID.ToString()),
                                                                             Preferred = _isPreferredFamily,
                                                                             Role = SyncClasses.Role.HusbandFather,
                                                                             Source = GetStringFromPool(iperson.ID.ToString()),
                                                                             Operation = OperationType.Add
                                                                         };

                            // The child link's ID, not the family's, goes into the composite ID,
                            // so each child gets separate father and mother links.
                            sRelationship.Id = SyncTransforms.Default.GetCompositeIdFromSyncRelationship(sRelationship, iDbChildRelationship.ID);
                            sRelationship.ClientId = sRelationship.Id;
                            if (_isIncrementalSync)
                            {
                                sRelationship.AmtId = _syncManager.GetRelationshipAmtId(sRelationship.Id);
                                if (!string.IsNullOrEmpty(sRelationship.AmtId))
                                {
                                    if (IsObjectNewSinceLastSync(iDbChildRelationship.CreateDate))
                                    {
                                        sRelationship.Operation = OperationType.Add;
                                    }
                                    else if (_isPreferredFamily || HasObjectChanged(iDbChildRelationship.UpdateDate))
                                    {
                                        sRelationship.Operation = OperationType.Modify;
                                        sRelationship.IgnoreInChangeLog = (!HasObjectChanged(iDbChildRelationship.UpdateDate));
                                    }
                                    else
                                    {
                                        sRelationship.Operation = OperationType.None;
                                    }
                                }
                            }
                            string _fromSyncPersonAmtId = _syncManager.GetPersonAmtId(sRelationship.Source);
                            string _toSyncPersonAmtId = _syncManager.GetPersonAmtId(sRelationship.Target);

                            if (!HasRelationshipBeenDone(sRelationship, _relationshipProcessedHash))
                            {
                                if (!_isIncrementalSync || (!WasDeletedOnAmt(GetDeletedRelationshipHash(sRelationship.AmtId)) && !WasDeletedOnAmt(GetDeletedPersonHash(_fromSyncPersonAmtId))
                                    && !WasDeletedOnAmt(GetDeletedPersonHash(_toSyncPersonAmtId))))
                                {
                                    _relationships.Add(sRelationship);
                                }
                            }
                        }

                        if (person2 != null)
                        {
                            SyncClasses.Relationship sRelationship = new SyncClasses.Relationship
                                                                         {
                                                                             Nature =
                                                                                 SyncTransforms.Default.GetSyncRelationshipNature(
                                                                                     (TaldaTor.Shared.Interfaces.RelationshipNature)
                                                                                     iDbChildRelationship.Nature2),
                                                                             Target = GetStringFromPool(person2.ID.ToString()),
                                                                             Preferred = _isPreferredFamily,
                                                                             Role = SyncClasses.Role.WifeMother,
                                                                             Source = GetStringFromPool(iperson.ID.ToString()),
                                                                             Operation = OperationType.Add
                                                                         };

                            sRelationship.Id = SyncTransforms.Default.GetCompositeIdFromSyncRelationship(sRelationship, iDbChildRelationship.ID);
                            sRelationship.ClientId = sRelationship.Id;
                            if (_isIncrementalSync)
                            {
                                sRelationship.AmtId = _syncManager.GetRelationshipAmtId(sRelationship.Id);
                                if (!string.IsNullOrEmpty(sRelationship.AmtId))
                                {
                                    if (IsObjectNewSinceLastSync(iDbChildRelationship.CreateDate))
                                    {
                                        sRelationship.Operation = OperationType.Add;
                                    }
                                    else if (_isPreferredFamily || HasObjectChanged(iDbChildRelationship.UpdateDate))
                                    {
                                        sRelationship.Operation = OperationType.Modify;
                                        sRelationship.IgnoreInChangeLog = (!HasObjectChanged(iDbChildRelationship.UpdateDate));
                                    }
                                    else
                                    {
                                        sRelationship.Operation = OperationType.None;
                                    }
                                }
                            }
                            string _fromSyncPersonAmtId = _syncManager.GetPersonAmtId(sRelationship.Source);
                            string _toSyncPersonAmtId = _syncManager.GetPersonAmtId(sRelationship.Target);
                            if (HasRelationshipBeenDone(sRelationship, _relationshipProcessedHash) || (_isIncrementalSync
                                 && (WasDeletedOnAmt(GetDeletedRelationshipHash(sRelationship.AmtId)) || WasDeletedOnAmt(GetDeletedPersonHash(_fromSyncPersonAmtId))
                                 || WasDeletedOnAmt(GetDeletedPersonHash(_toSyncPersonAmtId)))))
                            {
                                // Whether the mother link is skipped or added, the break ends the
                                // scan of this family's child links, so only the first child link
                                // that matches this person produces father and mother links.
                                break;
                            }

                            _relationships.Add(sRelationship);
                            break;
                        }
                    }
                }
            }
            #endregion

            #region Deleted Relationships
            //always do this check, its possible that the relationship exists on AMT, but the entire client/ftm file has been deleted/recreated
            //which would mean that relationship would be not be sent, so it should be deleted.
            if (_isIncrementalSync)
            {
                // Every server ID sent above as a create, update or no-op is excluded. Any other
                // link the sync store holds for this person, apart from the associate-family role,
                // becomes a delete. This is how links removed on the desktop get removed on the
                // server.
                List<string> sentRelationshipAmtIds = new List<string>();
                if (_relationships.Count > 0)
                {
                    //ignore these relationships, because we send create/update operations already
                    foreach (SyncClasses.Relationship rel in _relationships)
                    {
                        if (!string.IsNullOrEmpty(rel.AmtId))
                        {
                            sentRelationshipAmtIds.Add(rel.AmtId);
                        }
                    }

                }

                List<SyncClasses.Relationship> _personRelationships = _syncManager.GetRelationships((long)iperson.ID);
                foreach (SyncClasses.Relationship rel in _personRelationships)
                {
                    //dont mess with the secondary sync person relationship, its not in the ftm file itself and changes regularly
                    if (rel.Role != Role.SyncAssociateFamily)
                    {
                        if (!sentRelationshipAmtIds.Contains(rel.AmtId))
                        {
                            bool skipDelete = WasDeletedOnAmt(GetDeletedRelationshipHash(rel.AmtId));
                            if (!skipDelete)
                            {
                                try
                                {
                                    string _fromSyncPersonAmtId = _syncManager.GetPersonAmtId(rel.Target);
                                    string _toSyncPersonAmtId = _syncManager.GetPersonAmtId(rel.Source);
                                    // Deletion is skipped here only when both people are in the
                                    // deleted list. If either lookup throws, skipDelete keeps its
                                    // false value and the delete is still sent.
                                    skipDelete = WasDeletedOnAmt(GetDeletedPersonHash(_fromSyncPersonAmtId))
                                        && WasDeletedOnAmt(GetDeletedPersonHash(_toSyncPersonAmtId));
                                }
                                catch (Exception) { 
                                //its okay, because it means that one of the two people for this relationship dont exist locally
                                }
                            }

                            if (!skipDelete)
                            {
                                // The stored link is sent back with its client ID as its Id, so
                                // the delete names the same object the server already has.
                                rel.Id = rel.ClientId;
                                rel.Operation = OperationType.Delete;
                                _relationships.Add(rel);
                            }
                        }
                    }
                }
            }
            #endregion

            return _relationships;
        }

        /// <summary>
        /// Determines if an object has changed since the current sync start by comparing the objects update date to the last sync date
        /// </summary>
        /// <param name="updateDate"></param>
        /// <returns></returns>
        private bool HasObjectChanged(DateTime updateDate)
        {
            // An Unspecified or Utc date is compared unchanged; only Local dates are converted.
            if(updateDate.Kind == DateTimeKind.Local)
            {
                //we need to convert update date to universal date time because last sync stored in ftm database is stored as universal
                updateDate = updateDate.ToUniversalTime();
            }

            //if the last sync time is less than the object's update time, then the object has changed since last sync
            //ticks can be used as a comparison because its a long and we need finer granularity than seconds
            if (updateDate.Ticks > _lastSyncTime.Ticks && _currentSyncStart.Ticks > updateDate.Ticks)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Determines if an object has been created since the last sync by comparing the objects create date to the last sync date
        /// </summary>
        /// <param name="objectDate"></param>
        /// <returns></returns>
        private bool IsObjectNewSinceLastSync(DateTime objectDate)
        {
            if (objectDate.Kind == DateTimeKind.Local)
            {
                //we need to convert create date to universal date time because last sync stored in ftm database is stored as universal
                objectDate = objectDate.ToUniversalTime();
            }

            // There is no upper bound here, unlike HasObjectChanged, so objects created during the
            // current sync still count as new.
            if (objectDate.Ticks > _lastSyncTime.Ticks)
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// Determines if a relationship has already been created (when another person has processed the relationship and sent it up)
        /// Only used for Spouse/father/mother relationships
        /// </summary>
        /// <param name="rel"></param>
        /// <param name="_relationshipProcessedHash"></param>
        /// <returns></returns>
        private bool HasRelationshipBeenDone(SyncClasses.Relationship rel, List<string> _relationshipProcessedHash)
        {
            // A stored server ID whose source or target person was deleted on the server turns
            // this link into a delete and reports it as not yet done. The callers then skip it
            // (spouses check for Delete) or send it through the other deleted checks (parents).
            if (_isIncrementalSync && _deletedAmtList != null && !string.IsNullOrEmpty(rel.AmtId))
            {
                //relationships that exist simply as part of the data structure of AMT (relationships like person_association_family)
                //dont disappear when people are deleted. So we need to check the source/target and make sure neither of them exist
                //in the deleted list before proceeding with this processing
                SyncClasses.RelationshipComposite _amtReference = new SyncClasses.RelationshipComposite();
                if (_amtReference.ParseAmtRelationship(rel.AmtId))
                {
                    if (WasDeletedOnAmt(GetDeletedPersonHash(_amtReference.Source))
                        || WasDeletedOnAmt(GetDeletedPersonHash(_amtReference.Target)))
                    {
                        rel.Operation = OperationType.Delete;
                        return false;
                    }
                }
            }

            //check to see if this person is referenced at all (we are examing this for any person in the passed relationship
            //regardless of if it has changed or not
            int personId;
            // Every target person is recorded as referenced, whether or not the link is later
            // sent. This runs before the self-link and duplicate checks, so those skipped links
            // are still counted.
            if (_isIncrementalSync && int.TryParse(rel.Target, out personId) && !_peopleReferenced.Contains(personId))
            {
                _peopleReferenced.Add(personId);
            }

            //always treat relationships where the person is related to themselves as done, the database can contain erroneous relationships like this
            if (rel.Target == rel.Source)
            {
                return true;
            }


            string relCheck = null;
            // The key is target, source and role, for example "40|12|Husband". The same pair under
            // a different role counts as a separate link. This list is local to one
            // GetRelationships call, so it removes duplicates only within one person.
            relCheck = string.Format("{0}|{1}|{2}", rel.Target, rel.Source, rel.Role);

            if (_relationshipProcessedHash.Contains(relCheck))
                return true;

            _relationshipProcessedHash.Add(relCheck);
            return false;
        }

        /// <summary>
        /// Gets the deleted artifact hash for ease of lookup on media
        /// </summary>
        /// <param name="artifactAmtID"></param>
        /// <returns></returns>
        public static string GetDeletedArtifactHash(string artifactAmtID)
        {
            // Each deleted-list key has a type prefix, so server IDs of different object types
            // cannot collide in one lookup.
            return string.Format("A{0}", artifactAmtID);
        }
        /// <summary>
        /// Gets the deleted repository hash for ease of lookup on repositories
        /// </summary>
        /// <param name="repositoryAmtID"></param>
        /// <returns></returns>
        public static string GetDeletedRepositoryHash(string repositoryAmtID)
        {
            return string.Format("Rep{0}", repositoryAmtID);
        }
        /// <summary>
        /// Gets the deleted source hash for ease of lookup on sources
        /// </summary>
        /// <param name="sourceAmtID"></param>
        /// <returns></returns>
        public static string GetDeletedSourceHash(string sourceAmtID)
        {
            return string.Format("S{0}", sourceAmtID);
        }
        /// <summary>
        /// Gets the deleted person hash for ease of lookup on people
        /// </summary>
        /// <param name="personAmtID"></param>
        /// <returns></returns>
        public static string GetDeletedPersonHash(string personAmtID)
        {
            return string.Format("P{0}", personAmtID);
        }

        /// <summary>
        /// Gets the deleted person weblink hash for ease of lookup on people
        /// </summary>
        /// <param name="webLinkAmtID"></param>
        /// <returns></returns>
        public static string GetDeletedWebLinkHash(string webLinkAmtID)
        {
            return string.Format("W{0}", webLinkAmtID);
        }

        /// <summary>
        /// Gets the deleted fact hash for ease of lookup on facts
        /// </summary>
        /// <param name="factAmtID"></param>
        /// <returns></returns>
        public static string GetDeletedFactHash(string factAmtID)
        {
            return string.Format("F{0}", factAmtID);
        }
        /// <summary>
        /// Gets the deleted relationship hash for ease of lookup on relationships
        /// </summary>
        /// <param name="relationshipAmtID"></param>
        /// <returns></returns>
        public static string GetDeletedRelationshipHash(string relationshipAmtID)
        {
            return string.Format("Rel{0}", relationshipAmtID);
        }

        /// <summary>
        /// Gets the deleted person note hash for ease of lookup on person notes
        /// </summary>
        /// <param name="noteAmtID"></param>
        /// <returns></returns>
        public static string GetDeletedPersonNoteHash(string noteAmtID)
        {
            return string.Format("PN{0}", noteAmtID);
        }
        /// <summary>
        /// Gets the deleted person citation hash for ease or lookup on person citations
        /// </summary>
        /// <param name="citationAmtID"></param>
        /// <returns></returns>
        public static string GetDeletedPersonCitationHash(string citationAmtID)
        {
            return string.Format("PC{0}", citationAmtID);
        }
        /// <summary>
        /// Gets the deleted citation reference hash for ease or lookup on citation references
        /// </summary>
        /// <param name="citationRefAmtID"></param>
        /// <returns></returns>
        public static string GetDeletedCitationReferenceHash(string citationRefAmtID)
        {
            return string.Format("CRef{0}", citationRefAmtID);
        }

        /// <summary>
        /// Gets the deleted media reference hash for ease or lookup on media references
        /// </summary>
        /// <param name="objectAmtId"></param>
        /// <param name="refAmtId"></param>
        /// <returns></returns>
        public static string GetDeletedMediaReferenceHash(string objectAmtId, string refAmtId)
        {
            // Null is returned when either ID is missing, so a reference with no server IDs never
            // matches a deleted entry.
            if (string.IsNullOrEmpty(objectAmtId) || string.IsNullOrEmpty(refAmtId))
            {
                return null;
            }

            return string.Format("{0}|{1}", objectAmtId, refAmtId);
        }

        private void GetMediaReferences(IDbDataObject dbObject, string ftmClientId, string amtId, SyncManager.OwnerType ownerType, int ownerID, Dictionary<Guid, ArtifactReference> _currentArtifactReferences)
        {
            IList<IDbMediaFile> mediaFiles = null;

            // The owner type decides which interface the object is cast to. A mismatched object
            // throws an invalid cast, and an unknown type leaves mediaFiles null, so nothing is
            // added.
            if (ownerType == SyncManager.OwnerType.Fact)
            {
                mediaFiles = _dbFrom.DbMediaFileManager.GetMediaFiles((IDbFact)dbObject);
            }
            else if (ownerType == SyncManager.OwnerType.Citation)
            {
                mediaFiles = _dbFrom.DbMediaFileManager.GetMediaFiles((IDbSource)dbObject);
            }
            else if (ownerType == SyncManager.OwnerType.Source)
            {
                mediaFiles = _dbFrom.DbMediaFileManager.GetMediaFiles((IDbMasterSource)dbObject);
            }
            else if (ownerType == SyncManager.OwnerType.Person)
            {
                mediaFiles = _dbFrom.DbMediaFileManager.GetMediaFiles((IDbPerson)dbObject);
            }
            else if (ownerType == SyncManager.OwnerType.Relationship)
            {
                mediaFiles = _dbFrom.DbMediaFileManager.GetMediaFiles((IDbRelationship)dbObject);
            }
            string ownerIdStr = GetStringFromPool(ownerID.ToString());
            
            if (mediaFiles != null && mediaFiles.Count > 0)
            {
                foreach (IDbMediaFile media in mediaFiles)
                {
                    if(_isIncrementalSync)
                    {
                        //do not export deleted media links --> AMT will remove these links on the backend
                        if(_deletedMedia.Contains(media.ID))
                        {
                            continue;
                        }
                    }

                    string objAmtId;
                    // Only media found in the syncable media map, with a server ID, gets
                    // references.
                    if (_syncableMedia.TryGetValue(media.ID, out objAmtId))
                    {
                        IDbMediaLink mediaLink = null;

                        //for incremental syncs we want to detect whether the media link (i.e. linking the person, fact, relationship, source, citation, etc to the media) has changed
                        if (_isIncrementalSync)
                        {
                            mediaLink = _dataManager.NextDB.DbMediaLinkManager.GetMediaLink(media.ID
                                                     , dbObject);
                        }

                        //only track media references for incremental syncs where the owner is not a source
                        if ((_isIncrementalSync && ownerType != SyncManager.OwnerType.Source
                            && !_mediaReferenced.Contains(objAmtId)))
                        {
                            //track media references so we know what media exists BELOW the owner and is referenced
                            _mediaReferenced.Add(objAmtId);
                        }
                        

                        ArtifactReference reference;
                        // Every owner that links the same media item shares one reference entry,
                        // keyed by the media Guid. The first owner seen sets its dates.
                        if (!_currentArtifactReferences.TryGetValue(media.Guid, out reference))
                        {
                            reference = new ArtifactReference
                                            {
                                                Id = media.ID.ToString(),
                                                AmtId = objAmtId,
                                                CreateDate = media.CreateDate,
                                                UpdateDate = media.UpdateDate
                                            };

                            _currentArtifactReferences.Add(media.Guid, reference);
                        }

                        //Only send media that has changed.
                        SyncClasses.Artifact mediaItem = (!_isIncrementalSync) ? null : _syncProject.Artifacts.Where(a => a.AmtId == objAmtId).FirstOrDefault() as SyncClasses.Artifact;

                        //figure out what object owns this media reference and pass it back down to UI for these artifact references
                        if (ownerType == SyncManager.OwnerType.Fact)
                        {
                            FactReference factReference = new FactReference()
                            {
                                Id = ftmClientId,
                                AmtId = amtId,
                                Operation = GetMediaLinkOperation(amtId, mediaLink, mediaItem, ftmClientId, ownerType),
                                PersonId = ownerIdStr,
                                FactId = dbObject.ID.ToString(),
                                ClientId = ftmClientId,
                            };

                            //dont wan't to send delete operation down if the media was already deleted on amt
                            if (!_isIncrementalSync || (!WasDeletedOnAmt(GetDeletedMediaReferenceHash(objAmtId, factReference.AmtId))))
                            {
                                reference.AddFactReference(factReference);
                            }

                            // Fact and citation references also add a bare person reference for
                            // the owning person, at most once per media item.
                            if (reference.PersonReferences.Where(item => item.Id == (ownerIdStr)).FirstOrDefault() == null)
                            {
                                PersonReference personReference = new PersonReference()
                                {
                                    Id = ownerIdStr
                                };
                                reference.AddPersonReference(personReference);
                            }
                        }
                        else if (ownerType == SyncManager.OwnerType.Citation)
                        {
                            CitationReference citationReference = new CitationReference()
                            {
                                Id = ftmClientId,
                                AmtId = amtId,
                                Operation = GetMediaLinkOperation(amtId, mediaLink, mediaItem, ftmClientId, ownerType)
                            };

                            //dont wan't to send delete operation down if the media was already deleted on amt
                            if (!_isIncrementalSync || (!WasDeletedOnAmt(GetDeletedMediaReferenceHash(objAmtId, citationReference.AmtId))))
                            {
                                reference.AddCitationReference(citationReference);
                            }

                            if (reference.PersonReferences.Where(item => item.Id == (ownerIdStr)).FirstOrDefault() == null)
                            {
                                PersonReference personReference = new PersonReference()
                                {
                                    Id = ownerIdStr
                                };
                                reference.AddPersonReference(personReference);
                            }
                        }
                        else if (ownerType == SyncManager.OwnerType.Person || ownerType == SyncManager.OwnerType.Relationship)
                        {
                            PersonReference personReference = new PersonReference()
                            {
                                Id = ftmClientId,
                                AmtId = amtId,
                                Operation = GetMediaLinkOperation(amtId, mediaLink, mediaItem, ftmClientId, ownerType),
                                ClientId = ftmClientId,
                            };

                            //dont wan't to send delete operation down if the media was already deleted on amt
                            if (!_isIncrementalSync || (!WasDeletedOnAmt(GetDeletedMediaReferenceHash(objAmtId, personReference.AmtId))))
                            {
                                reference.AddPersonReference(personReference);
                            }
                        }
                    }
                }
            }
        }
    }
}
