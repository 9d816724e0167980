/*
 * Matches LDS ordinance events across two family-tree containers by FamilySearch id. Each event's
 * TargetGid is resolved to a person in its own container, and the first FamilySearchId identifier
 * on each side is compared by exact string equality. The ordinance table decides which family
 * relations of a destination person may stand in for the event's target.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using Fenbera.PersonModel;

namespace FTM.Data.PersonModel
{
	public class FamilySearchUtilities
	{
		/// <summary>
		/// Maps ordinance event types to the relation kinds searched for a counterpart target; for
		/// example, Endowment looks at spouses and biological children, while SealedToSpouse looks
		/// only at spouses. Merge treats only these keys as ordinances.
		/// </summary>
		public readonly Dictionary<EventType, FamilyRelationType[]> LDSOrdinances = new Dictionary<EventType, FamilyRelationType[]>()
		{
			{ EventType.BaptismLds, new[] { FamilyRelationType.BiologicalChild } },
			{ EventType.Confirmation, new[] { FamilyRelationType.BiologicalChild } },
			{ EventType.Endowment, new[] { FamilyRelationType.Spouse, FamilyRelationType.BiologicalChild } },
			{ EventType.SealedToParents, new[] { FamilyRelationType.BiologicalChild } },
			{ EventType.SealedToSpouse, new[] { FamilyRelationType.Spouse } },
		};

		/// <summary>
		/// Returns eventA only when both targets resolve and carry equal, non-empty FamilySearch
		/// ids; any null input, unresolved person or missing id gives null.
		/// </summary>
		public Event CheckForMatchingFsId(Event eventA, Event eventB, Container containerA, Container containerB)
		{
			if ((eventA == null || eventB == null || containerA == null || containerB == null))
			{
				return null;
			}
			Person personA = containerA.GetPerson(eventA.TargetGid);
			Person personB = containerB.GetPerson(eventB.TargetGid);
			if (personA == null || personB == null)
			{
				return null;
			}
			Identifier fsidA = personA.Identifiers.FirstOrDefault(id => id.Type == IdentifierType.FamilySearchId);
			Identifier fsidB = personB.Identifiers.FirstOrDefault(id => id.Type == IdentifierType.FamilySearchId);
			if (fsidA == null || string.IsNullOrEmpty(fsidA.Value) || fsidB == null || string.IsNullOrEmpty(fsidB.Value))
			{
				return null;
			}
			if (fsidA.Value.Equals(fsidB.Value))
			{
				return eventA;
			}
			return null;
		}

		/// <summary>
		/// Returns personB's own Gid when it carries the FamilySearch id of eventA's target;
		/// otherwise returns the TargetGid of the first qualifying family relation whose person has
		/// that id, or null.
		/// </summary>
		public GID FindTargetForMatchingFsId(Event eventA, Person personB, Container containerA, Container containerB)
		{
			if ((eventA == null || personB == null || containerA == null || containerB == null))
			{
				return null;
			}
			Person personA = containerA.GetPerson(eventA.TargetGid);
			if (personA == null)
			{
				return null;
			}
			Identifier fsidA = personA.Identifiers.FirstOrDefault(id => id.Type == IdentifierType.FamilySearchId);
			if (fsidA == null || string.IsNullOrEmpty(fsidA.Value))
			{
				return null;
			}
			Identifier fsid = personB.Identifiers.FirstOrDefault(id => id.Type == IdentifierType.FamilySearchId);
			if (fsid != null && !string.IsNullOrEmpty(fsid.Value))
			{
				if (fsid.Value.Equals(fsidA.Value))
				{
					return personB.Gid;
				}
			}
			// Event types outside the ordinance table give no relations, so only personB itself
			// can match them.
			var relations = GetFamilyRelations(eventA.Type);

			// Relations whose person is absent from containerB, or who have no FamilySearch id,
			// are skipped.
			return (
				from a in
					from familyRelation in
						from f in personB.Family where relations.Contains(f.Type) select f
					select new { familyRelation, person = containerB.GetPerson(familyRelation.TargetGid) }
				where a.person != null
				select new { a, fsid = a.person.Identifiers.FirstOrDefault(id => id.Type == IdentifierType.FamilySearchId) }
				into a
				where a.fsid != null && !string.IsNullOrEmpty(a.fsid.Value)
				where a.fsid.Value.Equals(fsidA.Value)
				select a.a.familyRelation.TargetGid).FirstOrDefault();
		}

		/// <summary>
		/// Yields an empty sequence rather than null for types that are not keys or that map to
		/// null.
		/// </summary>
		public IEnumerable<FamilyRelationType> GetFamilyRelations(EventType eventType)
		{
			if (LDSOrdinances.ContainsKey(eventType) && LDSOrdinances[eventType] != null)
			{
				return LDSOrdinances[eventType];
			}
			return Enumerable.Empty<FamilyRelationType>();
		}
	}
}
