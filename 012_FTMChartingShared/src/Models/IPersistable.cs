namespace FTM.Charting.Shared.Models
{
    /// <summary>
    /// A publication item (chart, report, book) that is saved as text and restored from it.
    /// </summary>
    public interface IPersistable
    {
        string GetPersistablePayload();

        void Restore(string payload);
    }
}
