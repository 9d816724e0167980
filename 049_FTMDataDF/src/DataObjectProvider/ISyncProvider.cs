/*
 * Sync lookups between local ids and artifact ids. GetArtifactAmtIdByFtmId takes an int, while the
 * other id methods take long.
 */
namespace FTM.Data.DF.DataObjectProvider
{
    public interface ISyncProvider
    {
        bool IsSyncDataAvailable { get; }

        bool IsMediaPresentInArtifactMap(long ftmId);
        string GetArtifactAmtIdByFtmId(int ftmId);
        bool ChangeFtmIdInArtifactMap(long currentFtmId, long newFtmId);

        void RemoveAllReferencesFromArtifactRef(string amtID);
    }
}
