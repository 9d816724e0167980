/*
 * Cache of prepared facts per person, read as a list or by fact type.
 */
using System.Collections.Generic;
using TaldaTor.Shared.Interfaces;

namespace FTM.Data
{
	public interface IPeoplePreparedFactsBox : IPreparedBox
	{
		IList<IFact> GetPreparedFactsForPerson(int personId);
		IFact GetPreparedFactForPerson(int personId, int factTypeId);
	}
}
