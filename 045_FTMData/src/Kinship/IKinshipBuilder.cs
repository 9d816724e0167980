/*
 * Internal contract for updating kinship data as children are added or removed and spouses added.
 */
using TaldaTor.Shared.Interfaces;

namespace FTM.Data.Kinship
{
	internal interface IKinshipBuilder
	{
		void AddChild(RelationshipID relId, PersonID childId);
		void RemoveChild(RelationshipID relId, PersonID childId);
		void AddSpouse(RelationshipID relId, PersonID spouseId);
	}
}
