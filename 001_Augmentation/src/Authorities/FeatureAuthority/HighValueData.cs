/*
 * Keeps the typed items found for one lookup key, and writes or reads them as a byte count
 * followed by each item's type, name key, parent-key string and flags. Merge combines two sets so
 * that the first item seen for a type is kept. GetItem and GetNameKey scan the array linearly for
 * a type.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;

namespace Augmentation.Authorities.FeatureAuthority
{
    [Serializable]
    public class HighValueData
    {
        HighValueItem[] items;

        /// <summary>
        /// Guards the collection constructor because the item count is serialized as a single byte,
        /// so 256 or more items throw here.
        /// </summary>
        void ValidateCount(int count)
        {
            if (count > byte.MaxValue)
                throw new InvalidOperationException("Item count " + count + " is greater than max item count " + byte.MaxValue);
        }

        public HighValueData(HighValueItem item)
        {
            items = new HighValueItem[] { item };
        }

        /// <summary>
        /// Each record is a type byte, the name key, the parent-key string and a flags byte, the
        /// same order ToBinary writes.
        /// </summary>
        public HighValueData(BinaryReader reader)
        {
            byte itemCount = reader.ReadByte();
            items = new HighValueItem[itemCount];
            for (int i = 0; i < itemCount; i++)
            {
                items[i] = new HighValueItem((HighValueType)reader.ReadByte(), reader.ReadString(), reader.ReadString(), (HighValueFlags)reader.ReadByte());
            }
        }

        public HighValueData(ICollection<HighValueItem> items)
        {
            ValidateCount(items.Count);

            this.items = new HighValueItem[items.Count];
            items.CopyTo(this.items, 0);
        }

        public void ToBinary(BinaryWriter writer)
        {
            // Sorts the stored array in place by type through HighValueItem.CompareTo, so after a
            // write, Items and the lookups also see the sorted order.
            Array.Sort<HighValueItem>(items);

            writer.Write((byte)items.Length);
            foreach (HighValueItem item in items)
            {
                writer.Write((byte)item.Type);
                writer.Write(item.NameKey);
                writer.Write(item.parentNameKeyString);
                writer.Write((byte)item.Flags);
            }
        }

        /// <summary>
        /// Returns the first item whose type matches, or null when none does.
        /// </summary>
        public HighValueItem GetItem(HighValueType type)
        {
            for (int i = 0; i < items.Length; i++)
            {
                if (items[i].Type == type)
                    return items[i];
            }
            return null;
        }

        public string GetNameKey(HighValueType type)
        {
            for (int i = 0; i < items.Length; i++)
            {
                if (items[i].Type == type)
                    return items[i].NameKey;
            }
            return null;
        }

        /// <summary>
        /// Keeps every existing item and appends only incoming items whose type is not yet present.
        /// The check runs against the growing list, so a second incoming item of the same type is
        /// also dropped. Example: existing {A1} merged with {A2, B1} gives {A1, B1}.
        /// </summary>
        public void Merge(HighValueData data)
        {
            if (data == null)
                return;

            List<HighValueItem> itemList = new List<HighValueItem>(items);
            foreach (HighValueItem newItem in data.items)
            {
                bool found = false;

                foreach (HighValueItem item in itemList)
                {
                    if (newItem.Type == item.Type)
                    {
                        found = true;
                        break;
                    }
                }

                if (!found)
                    itemList.Add(newItem);
            }
            items = itemList.ToArray();
        }

        #region Properties

        /// <summary>
        /// Wraps the current array read-only. Merge swaps in a new array, so a wrapper taken before
        /// a Merge does not show the merged items.
        /// </summary>
        public ReadOnlyCollection<HighValueItem> Items
        {
            get { return Array.AsReadOnly<HighValueItem>(items); }
        }

        #endregion
    }
}
