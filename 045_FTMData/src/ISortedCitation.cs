/*
 * Builds an asynchronous sorted citation-text list from prepared id-to-text pairs.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using FTM.Data.Sort;

namespace FTM.Data
{
	public interface ISortedCitation
	{
		Task<IFtmCitationTextSortedList> CreatePreparedCitationSortedList(IDictionary<int, string> preparedData);
	}
}
