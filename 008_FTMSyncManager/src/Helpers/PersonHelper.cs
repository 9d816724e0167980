/*
 * Moves a person and everything hanging off it from one sync OperationType to another, editing the
 * object graph in place. ResetPersonOp sets the person's own operation first, because the fact,
 * note, relationship, citation and artifact steps reset every child once the person carries the
 * new type, and otherwise only children still on the old type. When the new type is Add, each
 * affected relationship is given a matching reverse relationship on its target person. That target
 * is taken from the project or from the shared newRefPeople dictionary, which collects skeleton
 * people whose FTM ids come from a caller-supplied lookup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TaldaTor.Shared.Interfaces;
using RelationshipNature = FTM.Sync.Data.RelationshipNature;
using FTM.Shared;
using FTM.Sync.Data;
using FTM.Sync.Shared;

namespace FTM.Sync.Manager.Helpers
{
    internal static class PersonHelper
    {
        #region Reset Person Operation

        /// <summary>
        /// Out-parameter converter in the TryParse style; here it maps an AmtId string to a numeric
        /// FTM id and returns false when no id is known.
        /// </summary>
        public delegate bool TryConvert<in TInput, TOutput>(TInput input, out TOutput output);

        internal static void ResetPersonOp(Project project, Person person, OperationType oldOperationType,
                OperationType newOperationType, Dictionary<string, Person> newRefPeople, TryConvert<string, long> tryGetFtmIdByAmtId)
        {
            // Self-closing people, such as the skeletons built by TryToAppendPerson, are left
            // untouched.
            if (person == null || person.IsSelfClosing)
            {
                return;
            }

            // Must run before the steps below, since several of them compare person.Operation
            // against newOperationType to decide whether to reset all children or only matching
            // ones.
            ResetPersonOperationType(person, oldOperationType, newOperationType);

            ResetFactsOperationType(person, oldOperationType, newOperationType);

            ResetWebLinksOperationType(person, oldOperationType, newOperationType);

            ResetRelationshipsOperationType(project, person, oldOperationType, newOperationType, newRefPeople, tryGetFtmIdByAmtId);

            ResetPersonNoteOperationType(person, oldOperationType, newOperationType);

            ResetResearchNoteOperationType(person, oldOperationType, newOperationType);

            ResetCitationsOperationType(person, oldOperationType, newOperationType);

            ResetArtifactsOperationType(person, oldOperationType, newOperationType);
        }

        /// <summary>
        /// Reset the operation type of the person itself.
        /// </summary>
        private static void ResetPersonOperationType(Identity person, OperationType oldOperationType, OperationType newOperationType)
        {
            if (person.Operation == oldOperationType)
            {
                person.Operation = newOperationType;
            }
        }

        /// <summary>
        /// Reset the artifacts operation type of the person and all children.
        /// </summary>
        private static void ResetArtifactsOperationType(Person person, OperationType oldOperationType, OperationType newOperationType)
        {
            // The person, not the artifact, is passed as owner for each artifact's AllReferences.
            // So once the person carries the new type, every reference is reset; otherwise only
            // references on the old type change.
            ResetIdentityOperationType(person, newOperationType, person.Artifacts, oldOperationType, artifact => ResetIdentityOperationType(person, newOperationType, artifact.AllReferences, oldOperationType));
        }

        /// <summary>
        /// Reset the citation operation of the person and all children.
        /// </summary>
        private static void ResetCitationsOperationType(Person person, OperationType oldOperationType, OperationType newOperationType)
        {
            // Citation references follow the same rule as artifact references, with the person as
            // owner.
            ResetIdentityOperationType(person, newOperationType, person.Citations, oldOperationType, cite => ResetIdentityOperationType(person, newOperationType, cite.References, oldOperationType));
        }

        /// <summary>
        /// Reset the operation type of the Research Note of the person.
        /// </summary>
        private static void ResetResearchNoteOperationType(Person person, OperationType oldOperationType, OperationType newOperationType)
        {
            // Unlike the person note, the research note is judged by its own operation only.
            if (person.ResearchNote != null && person.ResearchNote.Operation == oldOperationType)
            {
                person.ResearchNote.Operation = newOperationType;
            }
        }

        /// <summary>
        /// Reset the operation type of the Note of the person.
        /// </summary>
        private static void ResetPersonNoteOperationType(Person person, OperationType oldOperationType, OperationType newOperationType)
        {
            // The note is also forced to the new type when the person already has it, even if the
            // note was on some third operation.
            if (person.Note != null && (person.Note.Operation == oldOperationType || person.Operation == newOperationType))
            {
                person.Note.Operation = newOperationType;
            }
        }

        /// <summary>
        /// Reset the relationships and all the related persons if needed.
        /// </summary>
        private static void ResetRelationshipsOperationType(Project project, Person person, OperationType oldOperationType, OperationType newOperationType, 
            IDictionary<string, Person> newRefPeople, TryConvert<string, long> tryGetFtmIdByAmtId)
        {
            // Relationships are treated even if they have a Modify operation and the Person record is modified also
            // to make sure that we add the appropriate reverse relationship to each person that
            // is related to the person being processed
            var relationships = person.Relationships
                                      .Where(relationship => relationship.Operation == oldOperationType || (person.Operation == newOperationType))
                                      .ToList();

            // ToList evaluates the filter once, before any relationship operation is changed
            // inside the loop.
            foreach (var relationship in relationships)
            {
                relationship.Operation = newOperationType;

                // Reverse relationships are only created when resetting to Add.
                if (newOperationType != OperationType.Add)
                {
                    continue;
                }
                var relationshipComposite = new RelationshipComposite();
                // Splits the relationship AmtId into Source, Target and Role, which the reverse
                // lookup relies on.
                relationshipComposite.ParseAmtRelationship(relationship.AmtId);

                if (string.IsNullOrEmpty(relationshipComposite.Target))
                {
                    continue;
                }
                var relationshipPerson = project.People.FirstOrDefault(p => p.AmtId == relationshipComposite.Target);
                // A target found in neither the project nor newRefPeople only gets a skeleton
                // appended, and no reverse relationship is added on this pass. A later
                // relationship to the same target then takes the else branch.
                if (relationshipPerson == null && !newRefPeople.ContainsKey(relationshipComposite.Target))
                {
                    TryToAppendPerson(relationshipComposite.Target, newRefPeople, tryGetFtmIdByAmtId);
                }
                else
                {
                    // Reached when the target is a project person or already sits in newRefPeople.
                    FixNewPersonRelationship(person, newOperationType, newRefPeople, relationshipPerson, relationshipComposite, relationship);
                }
            }
        }

        private static void FixNewPersonRelationship(Person person, OperationType newOperationType, IDictionary<string, Person> newRefPeople,
            Person targetPerson, RelationshipComposite relationshipComposite, Relationship relationship)
        {
            // A null targetPerson here means the target was not in the project, so it must be the
            // newRefPeople entry.
            targetPerson = targetPerson ?? newRefPeople[relationshipComposite.Target];

            string relationReverseAmt;
            // Roles outside the switch get no reverse relationship.
            if (!TryGetRelationReverseAmt(person, targetPerson, relationshipComposite, out relationReverseAmt))
            {
                return;
            }

            AddReverseRelationToTarget(targetPerson, relationReverseAmt, relationship.Nature, newOperationType);
        }

        private static bool TryGetRelationReverseAmt(Person person, Identity targetPerson, RelationshipComposite relationshipComposite, out string relationReverseAmt)
        {
            switch (relationshipComposite.Role)
            {
                case Role.Pedigree:
                    var sex = person.Facts.FirstOrDefault(x => x.Token == FactTokenName.Sex);
                    // The reverse id is target AmtId, person AmtId, then suffix 2 if the person's
                    // Sex fact translates to Female, else 1, including when there is no Sex fact.
                    // Example: person "P1" who is female and target "P2" give "P2_P1_2".
                    relationReverseAmt = sex != null && sex.Value.TranslateSex() == Sex.Female 
                                            ? targetPerson.AmtId + "_" + person.AmtId + "_2" 
                                            : targetPerson.AmtId + "_" + person.AmtId + "_1";
                    return true;
                case Role.Godparent:
                case Role.Guardian:
                case Role.Witness:
                case Role.Partner:
                    // These roles take the first alternate AmtId the composite produces.
                    relationReverseAmt = relationshipComposite.GetAlternateAmtId().FirstOrDefault();
                    return true;
            }
            relationReverseAmt = null;
            return false;
        }

        private static void TryToAppendPerson(string personAmtId, IDictionary<string, Person> newRefPeople, TryConvert<string, long> tryGetFtmIdByAmtId)
        {
            // The skeleton starts out Clean and self-closing, and is flagged as missing from FTM
            // until the lookup succeeds.
            var tempPerson = new Person
            {
                Operation = OperationType.Clean,
                IsSelfClosing = true,
                AmtId = personAmtId,
                IsMissingInFtm = true
            };

            long targetPersonFtmId;
            // When the lookup fails, nothing is added, so a later relationship to the same target
            // will try again.
            if (!tryGetFtmIdByAmtId(personAmtId, out targetPersonFtmId))
            {
                return;
            }
            tempPerson.IsMissingInFtm = false;
            // Id and ClientId both hold the FTM id as a string.
            tempPerson.Id = targetPersonFtmId.ToString();
            tempPerson.ClientId = tempPerson.Id;
            // Create a real skeleton person, one that will serve as the target of the new relationship
            // This is done to update possibly update an already existing person to have the 
            // relationship we are creating here.
            tempPerson.HasMissingRelationships = true;
            SyncLog.AddLogEntry($"ResetPersonOP: adding missing relationship person from relation Target (FtmID):{tempPerson.Id}");
            // Dictionary.Add throws on an existing key; the caller checks ContainsKey before
            // calling.
            newRefPeople.Add(personAmtId, tempPerson);
        }

        /// <summary>
        /// Overload for other callers. It logs when the lookup fails rather than when it succeeds,
        /// and it does not set HasMissingRelationships.
        /// </summary>
        internal static void TryToAppendPerson(string personAmtId, string relationshipAmtId, IDictionary<string, Person> newRefPeople, TryConvert<string, long> tryGetFtmIdByAmtId)
        {
            var tempPerson = new Person
            {
                Operation = OperationType.Clean,
                IsSelfClosing = true,
                AmtId = personAmtId,
                IsMissingInFtm = true
            };
            long targetPersonFtmId;
            if (!tryGetFtmIdByAmtId(personAmtId, out targetPersonFtmId))
            {
                SyncLog.AddLogEntry($"Adding missing (not exists in FTM) person(Target) from Relation :{relationshipAmtId}");
                return;
            }
            tempPerson.IsMissingInFtm = false;
            tempPerson.Id = targetPersonFtmId.ToString();
            tempPerson.ClientId = tempPerson.Id;
            // No ContainsKey check is made here, so a duplicate personAmtId makes Dictionary.Add
            // throw.
            newRefPeople.Add(personAmtId, tempPerson);
        }
    

        /// <summary>
        /// Reset the operation type of the weblinks that are associated to the person.
        /// </summary>
        private static void ResetWebLinksOperationType(Person person, OperationType oldOperationType, OperationType newOperationType)
        {
            // Weblinks are judged by their own operation only, whatever the person's operation is.
            var webLinks = person.Weblinks.Where(webLink => webLink.Operation == oldOperationType); 
            foreach (var webLink in webLinks)
            {
                webLink.Operation = newOperationType;
            }
        }

        /// <summary>
        /// Reset the operation of the facts associated to the person along with their children.
        /// </summary>
        private static void ResetFactsOperationType(Person person, OperationType oldOperationType, OperationType newOperationType)
        {
            ResetIdentityOperationType(person, newOperationType, person.Facts, oldOperationType);
        }

        /// <summary>
        /// Reset the operations on Person's children.
        /// </summary>
        private static void ResetIdentityOperationType<T>(Identity owner, OperationType newOperationType, IEnumerable<T> children, OperationType oldOperationType, Action<T> action = null)
            where T : Identity
        {
            // When the owner already carries the new type, every child is reset. Otherwise only
            // children on the old type are.
            if (owner.Operation == newOperationType)
            {
                foreach (var child in children)
                {
                    child.Operation = newOperationType;
                    // The callback runs after the child's own operation is set, letting nested
                    // references be reset with the same owner rule.
                    action?.Invoke(child);
                }
            }
            else
            {
                foreach (var child in children.Where(child => child.Operation == oldOperationType))
                {
                    child.Operation = newOperationType;
                    action?.Invoke(child);
                }
            }
        }
        #endregion

        #region Common Methods
        /// <summary>
        /// Extension that adds a reverse relationship to the target at most once, keyed by its
        /// AmtId.
        /// </summary>
        internal static void AddReverseRelationToTarget(this Person targetPerson, string relationReverseAmt, RelationshipNature nature, OperationType newOperationType)
        {
            var reverseRelationshipComposite = new RelationshipComposite();
            reverseRelationshipComposite.ParseAmtRelationship(relationReverseAmt);

            if (targetPerson.Relationships == null)
            {
                // A null relationship list is created on demand, so a skeleton person can receive
                // relationships.
                targetPerson.Relationships = new List<Relationship>();
            }

            var relationReverse = targetPerson.Relationships.FirstOrDefault(x => x.AmtId == relationReverseAmt);
            if (relationReverse != null)
            {
                // An existing reverse relationship leaves the target unchanged, including its
                // operation and self-closing flag.
                return;
            }
            // Marking the target Modify and not self-closing makes it a full record, so the new
            // relationship is carried with it.
            targetPerson.Operation = OperationType.Modify;
            targetPerson.IsSelfClosing = false;
            // Source, Target and Role come from parsing the reverse id, while Nature is copied
            // from the forward relationship.
            var item = new Relationship
            {
                AmtId = relationReverseAmt,
                Nature = nature,
                Operation = newOperationType,
                Source = reverseRelationshipComposite.Source,
                Target = reverseRelationshipComposite.Target,
                Role = reverseRelationshipComposite.Role
            };
            targetPerson.Relationships.Add(item);
        }
        #endregion
    }
}
