/*
 * Sorted person view that can identify and refresh AKA rows. Its person index lookup takes
 * considerAka, which is true by default.
 */
namespace FTM.Data.DF.DataObjectProvider
{
    public interface ISortedPersonDataProvider : IUpdatableSortedDataProvider
    {
        bool IsAKARecord(int index);
        void UpdateAKARecord(long akaRecordID);

        long GetIndexByPersonId(long objectId, bool considerAka = true);
    }
}
