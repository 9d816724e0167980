using System;
using System.Collections.Generic;
using FTM.Data.DF.Sync.DataObjects;

namespace FTM.Data.DF.Sync
{
    /// <summary>
    /// Maps local person ids to online ids and also stores a separate family search id.
    /// </summary>
    public interface ISyncPersonProvider : ISyncProvider
    {
        string GetPersonAmtId(long ftmId);
        long GetPersonFtmId(string amtId);
        System.Threading.Tasks.Task<string> GetPersonAmtIdAsync(long ftmId);
        /// <summary>
        /// Returns two strings for one local person; the tuple gives no names, so check the
        /// implementation for their order.
        /// </summary>
        Tuple<string, string> GetDataPerson(long ftmId);
        List<Person> GetAllPersons();

        void AddPerson(long ftmId, string amtId, string familySearchId, DateTime createDateTime, DateTime modifyDateTime);
        void AddPerson(long ftmId, string amtId, string familySearchId, DateTime createDateTime, DateTime modifyDateTime, int mapState);

        /// <summary>
        /// A record still written by a bulk sync has a map state (IsTemplate); the sync clears it
        /// when it is done with the record.
        /// </summary>
        bool IsTemplate(string amtId);
        void SetIsTemplateToNull(string amtId);
        void ClearAllIsTeplate();
        void DeletePerson(long ftmId);
        void UpdateFamilySearchId(long ftmId, string newFamilysearchId);
    }
}
