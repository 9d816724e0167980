/*
 * Declares the two-way lookup between ftmId and amtId, shared by the stores that extend it.
 */
namespace FTM.Data.DF.Sync
{
    public interface ISyncProvider
    {
        string GetItemAmtId(string ftmId);
        string GetItemFtmId(string amtId);
    }
}
