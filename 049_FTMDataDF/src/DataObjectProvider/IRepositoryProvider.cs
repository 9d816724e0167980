/*
 * Repository provider that adds only a list of all ids.
 */
using System.Collections.Generic;

namespace FTM.Data.DF.DataObjectProvider
{
    public interface IRepositoryProvider : IDataObjectProvider
    {
        IList<long> GetAllIDs();
    }
}
