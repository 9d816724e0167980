/*
 * Cache of prepared facts per relationship, read as a whole list or one fact per fact type.
 */
using System.Collections.Generic;
using TaldaTor.Shared.Interfaces;

namespace FTM.Data
{
	public interface IRelationShipsPreparedFactsBox : IPreparedBox
	{
		IList<IFact> GetPreparedFactsForRelationship(int relationshipId);
		IFact GetPreparedFactForRelationship(int relationshipId, int factTypeId);
	}
}
