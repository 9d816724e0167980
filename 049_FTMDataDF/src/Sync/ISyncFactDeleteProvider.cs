/*
 * Declares a store of fact ftmId and amtId pairs grouped by owner. The amtIds are read back per
 * owner, either directly or as a Task, and entries are cleared per owner or all at once.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FTM.Data.DF.Sync
{
    public interface ISyncFactDeleteProvider : ISyncProvider
    {
        void AddFact(string ftmId, string amtId, long ownerId);
        List<string> GetAmtIdByOwner(long ownerId);
        Task<List<string>> GetAmtIdByOwnerAsync(long ownerId);

        void DeleteAll();
        void DeleteItemsByOwner(long ownerId);
    }
}
