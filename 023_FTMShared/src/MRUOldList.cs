/*
 * Recent-file list kept in a SortedList keyed by LastAccessed in descending order, so index 0 and
 * enumeration give the most recent item first. Adding replaces any entry with the same file name
 * and raises Modified. XML reading and writing serialize the items one by one.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System;
using System.Linq;

namespace FTM.Shared
{
    public class MRUOldList : IMRUList, ICollection<MRUItem>, IXmlSerializable
    {

        internal event EventHandler<EventArgs> Modified;
        public event EventHandler<MRUItem> Added;
        public event EventHandler<MRUItem> Removed;

        protected void OnModified(
            EventArgs e)
        {

            if (Modified != null)
            {
                Modified(this, e);
            }
        }

        /// <summary>
        /// Keys are access times, so two items the comparer treats as equal collide, and
        /// SortedList.Add throws on the duplicate key.
        /// </summary>
        private readonly SortedList<DateTime, MRUItem> _items = new SortedList<DateTime, MRUItem>(new DateTimeComparer(ComparerDirection.Descending));

        [XmlArray(ElementName = "items")]
        public MRUItem this[int i]
        {
            get { return (MRUItem)_items.Values[i]; }
        }
        #region ICollection<MRUItem> Members

        /// <summary>
        /// Removing the old entry for the same file first keeps one entry per file; Modified fires
        /// once for the whole add.
        /// </summary>
        public void Add(MRUItem item)
        {


            var result = Find(item.Filename);
            if (result != null)
            {
                RemoveItem(result);
            }
            _items.Add(item.LastAccessed, item);
            OnModified(null);
        }

        public void Clear()
        {
            _items.Clear();
            OnModified(null);
        }

        public bool Contains(MRUItem item)
        {
            // Matches by MRUItem equality, not by file name as Find does.
            return (_items.ContainsValue(item));
        }

        public void CopyTo(MRUItem[] array, int arrayIndex)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public int Count
        {
            get { return _items.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public bool Remove(MRUItem item)
        {
            if (RemoveItem(item))
            {
                OnModified(null);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Removes by LastAccessed, so it removes whatever entry is stored under that time, even a
        /// different item.
        /// </summary>
        private bool RemoveItem(MRUItem item)
        {
            if (item == null)
                return false;
            if (_items.Remove(item.LastAccessed))
            {
                return true;
            }
            return false;
        }

        #endregion

        #region IEnumerable<MRUItem> Members

        public IEnumerator<MRUItem> GetEnumerator()
        {
            return _items.Values.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _items.Values.GetEnumerator();
        }

        #endregion

        #region IXmlSerializable Members

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Deserializes child elements as MRUItems until a non-element node, then consumes the end
        /// tag. Items go in directly, so no Modified fires and duplicate file names are not merged.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            if (reader == null) throw new ArgumentNullException("reader");

            var serializer = new XmlSerializer(typeof(MRUItem));
            bool isEmpty = reader.IsEmptyElement;
            reader.Read();
            if (!isEmpty && !reader.EOF)
            {
                while (reader.MoveToContent() == XmlNodeType.Element)
                {
                    MRUItem item = (MRUItem)serializer.Deserialize(reader);
                    _items.Add(item.LastAccessed, item);
                }
                reader.ReadEndElement();
            }
        }

        /// <summary>
        /// Writes the items newest first; the enclosing element comes from the caller's serializer.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            if (writer == null) throw new ArgumentNullException("writer");

            var serializer = new XmlSerializer(typeof(MRUItem));

            foreach (MRUItem item in _items.Values)
            {
                serializer.Serialize(writer, item);
            }
        }

        #endregion



        #region IMRUList Members


        public bool Replace(MRUItem currentItem, MRUItem newItem)
        {
            return false;
        }

        /// <summary>
        /// A null or empty filename matches an item whose Filename is also null or empty; otherwise
        /// the invariant culture is used, ignoring case. Returns the newest match or null.
        /// </summary>
        public MRUItem Find(string filename)
        {
            return _items.Values.FirstOrDefault(item => (item != null) &&
                                                         ((string.IsNullOrEmpty(filename) && string.IsNullOrEmpty(item.Filename)) ||
                                                         ((!string.IsNullOrEmpty(item.Filename)) &&
                                                         item.Filename.Equals(filename, StringComparison.InvariantCultureIgnoreCase))));
        }

        public void SafeAdd(MRUItem item)
        {
        }

        public void Refresh()
        {
        }

        public IDisposable SuppressSaving()
        {
            return null;
        }
        #endregion
    }
}
