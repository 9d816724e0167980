using System.Collections.Generic;

namespace FTM.Charting.Shared.Containers
{
    /// <summary>
    /// A list with one selected entry (SelectedIndex -1 when none is selected).
    /// </summary>
    public class SelectableList<T> : List<T>
    {
        private int selectedIndex = -1;

        public SelectableList()
        {
        }

        public SelectableList(IEnumerable<T> items)
            : base(items)
        {
        }

        public int SelectedIndex
        {
            get { return selectedIndex; }
            set { selectedIndex = (value >= 0 && value < Count) ? value : -1; }
        }

        /// <summary>
        /// default(T) when nothing is selected; selecting an item not in the list adds it.
        /// </summary>
        public T SelectedItem
        {
            get { return selectedIndex >= 0 ? this[selectedIndex] : default(T); }
            set
            {
                int index = IndexOf(value);
                if (index < 0)
                {
                    Add(value);
                    index = Count - 1;
                }
                selectedIndex = index;
            }
        }
    }
}
