using System.Collections;
using System.Collections.Generic;

namespace FTM.Charting.Shared.Containers
{
    /// <summary>
    /// A list of items kept in groups (each group's items together, groups in the order they were
    /// first added), with one selected item. Indexes are over the whole list.
    /// </summary>
    public class GroupedList<TGroup, TItem> : IEnumerable<TItem>
    {
        protected readonly List<TItem> items = new List<TItem>();
        protected readonly List<TGroup> itemGroups = new List<TGroup>();
        protected readonly TGroup defaultGroup;
        protected int selectedIndex = -1;

        /// <summary>
        /// defaultGroup is the group GetGroup gives for an item the list does not hold.
        /// </summary>
        public GroupedList(TGroup defaultGroup)
        {
            this.defaultGroup = defaultGroup;
        }

        public int Count
        {
            get { return items.Count; }
        }

        public TItem this[int index]
        {
            get { return items[index]; }
        }

        /// <summary>
        /// The selected item's index, -1 when none is selected.
        /// </summary>
        public virtual int SelectedIndex
        {
            get { return selectedIndex; }
            set { selectedIndex = value >= 0 && value < items.Count ? value : -1; }
        }

        public TItem SelectedItem
        {
            get { return selectedIndex != -1 ? items[selectedIndex] : default(TItem); }
        }

        /// <summary>
        /// Adds the item to the list's default group (the one the list was made with).
        /// </summary>
        public void Add(TItem item)
        {
            Add(item, defaultGroup);
        }

        /// <summary>
        /// Adds the item at the end of its group (a new group goes at the end of the list).
        /// </summary>
        public void Add(TItem item, TGroup group)
        {
            int index = itemGroups.LastIndexOf(group) + 1;
            if (index == 0)
            {
                index = items.Count;
            }
            items.Insert(index, item);
            itemGroups.Insert(index, group);
            if (selectedIndex >= index)
            {
                selectedIndex++;
            }
        }

        public bool Remove(TItem item)
        {
            int index = items.IndexOf(item);
            if (index == -1)
            {
                return false;
            }
            RemoveAt(index);
            return true;
        }

        /// <summary>
        /// Takes every item of the group out.
        /// </summary>
        public void RemoveGroup(TGroup group)
        {
            for (int i = items.Count - 1; i >= 0; i--)
            {
                if (EqualityComparer<TGroup>.Default.Equals(itemGroups[i], group))
                {
                    RemoveAt(i);
                }
            }
        }

        void RemoveAt(int index)
        {
            items.RemoveAt(index);
            itemGroups.RemoveAt(index);
            if (selectedIndex == index)
            {
                selectedIndex = -1;
            }
            else if (selectedIndex > index)
            {
                selectedIndex--;
            }
        }

        public int IndexOf(TItem item)
        {
            return items.IndexOf(item);
        }

        /// <summary>
        /// The index of the item in the group, -1 when the group does not hold it.
        /// </summary>
        public int IndexOf(TGroup group, TItem item)
        {
            for (int i = 0; i < items.Count; i++)
            {
                if (EqualityComparer<TGroup>.Default.Equals(itemGroups[i], group) && EqualityComparer<TItem>.Default.Equals(items[i], item))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// The group of the item's first place in the list.
        /// </summary>
        public TGroup GetGroup(TItem item)
        {
            int index = items.IndexOf(item);
            return index != -1 ? itemGroups[index] : defaultGroup;
        }

        /// <summary>
        /// The groups that hold items, in list order.
        /// </summary>
        public List<TGroup> GetGroupsList()
        {
            List<TGroup> groups = new List<TGroup>();
            foreach (TGroup group in itemGroups)
            {
                if (!groups.Contains(group))
                {
                    groups.Add(group);
                }
            }
            return groups;
        }

        public List<TItem> GetGroupMembers(TGroup group)
        {
            List<TItem> members = new List<TItem>();
            for (int i = 0; i < items.Count; i++)
            {
                if (EqualityComparer<TGroup>.Default.Equals(itemGroups[i], group))
                {
                    members.Add(items[i]);
                }
            }
            return members;
        }

        public IEnumerator<TItem> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }
}
