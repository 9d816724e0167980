namespace FTM.UI.Common
{
    /// <summary>
    /// The dialog that changes many facts of one type at once.
    /// </summary>
    public interface IChangeFactData
    {
        int RecordsChanged { get; }

        void UpdatedRecordsProcessed(int current, int total);
    }
}
