namespace FTM.UI.Common.PeopleCollection.Views
{
    /// <summary>
    /// The people list of the people collection. Only its filter-change item is named so far (the
    /// people-filter dialog that report views open takes it).
    /// </summary>
    public class PeopleCollectionListView
    {
        /// <summary>
        /// The filter item a people-filter dialog was opened to change.
        /// </summary>
        public class ChangedFilterItem
        {
        }
    }
}
