namespace FTM.UI.Common
{
    /// <summary>
    /// One saved list: a named group of people of the tree.
    /// </summary>
    public class FilterItem
    {
        public FilterItem(long filterGroupId, string name)
        {
            FilterGroupId = filterGroupId;
            Name = name;
        }

        /// <summary>
        /// The group's id, as IDataService.GetPersonsForGroup takes it.
        /// </summary>
        public long FilterGroupId { get; }

        public string Name { get; }

        public override string ToString()
        {
            return Name;
        }
    }
}
