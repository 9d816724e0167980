/*
 * Reads couple relationships through IPerson and IRelationship. It finds the other party of a
 * relationship, a spouse's 1-based position in a relationship list, whether a person has more than
 * one spouse or partner relationship, and the relationship linking two people. Matching is by ID,
 * except in GetSpouse, which uses Equals.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TaldaTor.Shared.Interfaces;
using TaldaTor.Shared.Data;

namespace FTM.Shared
{
	public static class SpouseUtil
	{
		public static IPerson GetSpouse(IPerson person, IRelationship rel)
		{
			IPerson spouse = null;
			// If person matches neither side, Primary is returned anyway; either side may be null,
			// so the result can be null.
			if ((rel.Primary != null) && rel.Primary.Equals(person))
				spouse = rel.Secondary;
			else if ((rel.Secondary != null) && rel.Secondary.Equals(person))
				spouse = rel.Primary;
			else
				spouse = rel.Primary;

			return spouse;
		}

		public static int GetSpouseOrder(IPerson person, IPerson spouse, IList<IRelationship> relationships)
		{
			int spouseOrder = -1;
			if ((person != null) && (spouse != null))
			{
				// Positions are 1-based: a match at index 0 returns 1, and -1 means no match or a
				// null person or spouse. Because GetSpouse falls back to Primary, a relationship
				// that doesn't involve person still matches if its Primary has the spouse's ID.
				for (int relPos = 0; relPos < relationships.Count; ++relPos)
				{
					var rel = relationships[relPos];
					var tmpSpouse = GetSpouse(person, rel);
					if ((tmpSpouse != null) && tmpSpouse.ID == spouse.ID)
					{
						spouseOrder = relPos + 1;
						break;
					}
				}
			}
			return spouseOrder;
		}

		public static bool PersonHasMultipleSpouses(IPerson person)
		{
			int cntSpouses = 0;
			if (person != null)
			{
				// Only the Spouse and Partner natures count; two or more gives true, and a null
				// person gives false.
				var rels = person.GetRelationships(false);
				foreach (var rel in rels)
				{
					if (rel.Nature == RelationshipNature.Spouse
						|| rel.Nature == RelationshipNature.Partner)
					{
						cntSpouses++;
					}
				}
			}
			return (cntSpouses > 1);
		}

		public static IRelationship FindRelationshipBetweenCouple(IPerson personOne, IPerson personTwo)
		{
			IRelationship foundRel = null;
			// personOne must not be null, since it is dereferenced here; null is returned when
			// nothing matches.
			var rels1 = personOne.GetRelationships();
			foreach (var rel in rels1)
			{
				// With no second person, only a one-sided relationship whose single party is
				// personOne matches.
				if (personTwo == null)
				{
					if ((rel.Primary != null) && (rel.Secondary == null) && (rel.Primary.ID == personOne.ID))
					{   // This is a odd case but is required for QOSSREL's
						foundRel = rel;
						break;
					}
					else if ((rel.Secondary != null) && (rel.Primary == null) && (rel.Secondary.ID == personOne.ID))
					{   // This is a odd case but is required for QOSSREL's
						foundRel = rel;
						break;
					}
					continue;
				}
				// Either orientation of the pair matches, compared by ID.
				if ((rel.Primary != null) && (rel.Primary.ID == personOne.ID)
					&& (rel.Secondary != null) && (rel.Secondary.ID == personTwo.ID))
				{
					foundRel = rel;
					break;
				}
				else if ((rel.Primary != null) && (rel.Primary.ID == personTwo.ID)
					&& (rel.Secondary != null) && (rel.Secondary.ID == personOne.ID))
				{
					foundRel = rel;
					break;
				}
			}
			return foundRel;
		}

	}
}
