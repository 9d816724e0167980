/*
 * A provider on the base contract that adds ClearHistory.
 */
namespace FTM.Data.DF.DataObjectProvider
{
    public interface IHistoryListProvider : IDataObjectProvider
    {
        void ClearHistory();
    }
}
