/*
 * Keeps one process-wide list of recently used files, loaded from and saved to an MRU.config file
 * beside the per-user configuration file. Items are kept in a SortedList keyed by their
 * LastAccessed time, and a file is matched by name without regard to case. Each change raises
 * Added or Removed and then rewrites the file under a named mutex shared by processes that use the
 * same settings folder. SuppressSaving turns off both the events and the writes for a while, and
 * SafeAdd reloads from disk before adding so that entries saved by other processes are kept.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;

namespace FTM.Shared
{
    public class MRUList : IMRUList          // Most Recently Used List (for recent files)
    {
        /// <summary>
        /// Sets the suppression flag when created and clears it on Dispose, so a using block scopes
        /// the suppression.
        /// </summary>
        private class SaveSuppressor : IDisposable
        {
            private MRUList _parent;

            public SaveSuppressor(MRUList parent)
            {
                parent._suppressSaving = true;
                _parent = parent;
            }

            #region IDisposable Members

            public void Dispose()
            {
                _parent._suppressSaving = false;
            }

            #endregion
        }
        
        /// <summary>
        /// The single shared instance; the constructor is private.
        /// </summary>
        public static MRUList Instance { get; } = new MRUList();

        #region Member Variables

        private readonly String _fileName;
        private readonly String _mutextName;

        #endregion
        
        #region Constructors

        public const String FileTitle = "MRU.config";

        /// <summary>
        /// Places the file next to the roaming-and-local per-user config file, so it shares that
        /// folder.
        /// </summary>
        private MRUList()
        {
            string mruFilePath = ConfigurationManager
                .OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal)?.FilePath;

            // When no config path is available, the file name and mutex name both stay null.
            if (string.IsNullOrEmpty(mruFilePath))
            {
                return;
            }

            var exeFolder = Path.GetDirectoryName(mruFilePath);
            
            // This folder must be writable
            _fileName = Path.Combine(exeFolder, FileTitle);

            // The name uses only the last folder segment, so a folder ending in "Settings" gives
            // FTM_MRU_MUTEX_Settings, and any process using a folder with the same last segment
            // waits on the same mutex.
            _mutextName = $"FTM_MRU_MUTEX_{Path.GetFileName(exeFolder)}";
        }

        #endregion
        
        private bool _suppressSaving;

        private System.Collections.Generic.SortedList<DateTime, MRUItem> _list;
        private System.Collections.Generic.SortedList<DateTime, MRUItem> SortedList {
            get {
                if (_list == null)
                {
                    // Keys are LastAccessed times ordered by the comparer built with
                    // ComparerDirection.Descending, and SortedList.Add throws if two items share
                    // the same timestamp.
                    _list = new System.Collections.Generic.SortedList<DateTime, MRUItem>(new DateTimeComparer(ComparerDirection.Descending));
                    // Loads the list on first access; Refresh sees the new list as not null and so
                    // fills it from the file.
                    Refresh();
                }

                return _list;
            }            
        }

        [XmlArray(ElementName = "items")]
        public MRUItem this[int i] => SortedList.Values[i];

        public event EventHandler<MRUItem> Added;

        public event EventHandler<MRUItem> Removed;

        public bool Contains(MRUItem item)
        {
            return SortedList.ContainsValue(item);
        }

        public void CopyTo(MRUItem[] array, int arrayIndex)
        {
            SortedList.Values.CopyTo(array, arrayIndex);
        }

        public int Count => SortedList.Count;

        public bool IsReadOnly => false;

        public void Add(MRUItem item)
        {
            // Any entry with the same file name, compared without case, is removed first, so
            // adding a file that is already listed moves it to its new timestamp.
            RemoveInternal(item);
            SortedList.Add(item.LastAccessed, item);
            
            OnItemAdded(item);
        }

        public void SafeAdd(MRUItem item)
        {
            // Reload, remove, add and write all happen under one hold of the mutex, so another
            // process cannot write in between.
            ExecuteSynchronized(() =>
            {
                // Reloads from disk first, so entries that other processes have saved are kept
                // when this list is written back.
                Refresh();
                RemoveInternal(item);
                SortedList.Add(item.LastAccessed, item);
                // Raises Added and writes through SaveImpl directly, so this path ignores
                // SuppressSaving.
                Added?.Invoke(this, item);
                SaveImpl();
            });
        }

        public bool Remove(MRUItem item)
        {
            // Returns false for a null item or when no entry has a matching file name; the item
            // passed in does not have to be the stored instance.
            if (RemoveInternal(item))
            {
                OnItemRemoved(item);
                return true;
            }
            return false;
        }

        public bool Replace(MRUItem currentItem, MRUItem newItem)
        {
            var result = false;
            // When currentItem is not found, newItem is not added either.
            if (RemoveInternal(currentItem))
            {
                // Removed is raised here even while saving is suppressed, but Added and the write
                // go through OnItemAdded and respect suppression.
                Removed?.Invoke(this, currentItem);
                SortedList.Add(newItem.LastAccessed, newItem);

                OnItemAdded(newItem);
                result = true;
            }
            return result;
        }

        public void Clear()
        {
            // The items are copied before clearing so that each removed item can still be
            // reported.
            var items = SortedList.Values.ToArray();
            SortedList.Clear();
            foreach (var item in items)
            {
                OnItemRemoved(item);
            }

            // Each OnItemRemoved call has already saved, so this final save covers the case of an
            // empty list with no events.
            Save();
        }

        private bool RemoveInternal(MRUItem item)
        {
            if (item == null) return false;

            // Matching is by file name, and the entry is then removed through its own timestamp
            // key.
            var currentItem = Find(item.Filename);
            return currentItem != null && SortedList.Remove(currentItem.LastAccessed);
        }

        public IEnumerator<MRUItem> GetEnumerator()
        {
            return SortedList.Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return SortedList.Values.GetEnumerator();
        }

        /// <summary>
        /// While saving is suppressed, neither the event nor the write happens.
        /// </summary>
        private void OnItemAdded(MRUItem item)
        {
            if (!_suppressSaving)
            {
                Added?.Invoke(this, item);
                Save();
            }
        }

        private void OnItemRemoved(MRUItem item)
        {
            if (!_suppressSaving)
            {
                Removed?.Invoke(this, item);
                Save();
            }
        }

        public MRUItem Find(string filename)
        {
            // Returns the first match in sort order, or null when nothing matches.
            return SortedList.Values.FirstOrDefault(item =>
            {
                if (item != null)
                {
                    // A null or empty search name matches an item whose file name is also null or
                    // empty.
                    if (string.IsNullOrEmpty(filename) && string.IsNullOrEmpty(item.Filename))
                    {
                        return true;
                    }
                    if (!string.IsNullOrEmpty(item.Filename) 
                        && item.Filename.Equals(filename, StringComparison.InvariantCultureIgnoreCase))
                    {
                        return true;
                    }
                }
                return false;
            });
        }

        public void Refresh()
        {
            // Force creation
            if (_list == null)
            {
                SortedList.Any();
                return;
            }
            else
            {
                // Entries in memory are discarded, and the list is rebuilt from the file alone.
                SortedList.Clear();
            }

            if (File.Exists(_fileName))
            {
                // Any read or parse error is swallowed, leaving whatever items were read before
                // the failure, or an empty list.
                try
                {
                    using (var reader = XmlReader.Create(_fileName))
                    {
                        var xmlSerializer = new XmlSerializer(typeof(MRUItem));
                        reader.Read();
                        // Expects the root element written by SaveImpl; any other root leaves the
                        // list empty.
                        if (reader.IsStartElement("MRUList"))
                        {
                            reader.Read();
                            if (!reader.EOF)
                            {
                                // Deserializes one item element at a time while the reader stays
                                // positioned on a start element.
                                do
                                {
                                    var item = (MRUItem)xmlSerializer.Deserialize(reader);
                                    SortedList.Add(item.LastAccessed, item);
                                } while (reader.IsStartElement());
                            }
                        }
                    }
                }
                catch
                {
                    // ignored
                }
            }
        }

        private void Save()
        {
            if (_suppressSaving)
            {
                return;
            }
            // Writing is skipped until the list has been loaded, so an unread file is not
            // overwritten with an empty list.
            if (_list == null)
            {
                // Nothing loaded yet, so nothing is written
                return;
            }

            // Takes the cross-process mutex around the write; SafeAdd calls SaveImpl directly
            // because it already holds the mutex.
            ExecuteSynchronized(SaveImpl);
        }

        private void SaveImpl()
        {
            var fileName = _fileName;
            var settings = new XmlWriterSettings
            {
                Indent = true,
                OmitXmlDeclaration = true
            };

            // Overwrites the whole file, writing the items in sorted order inside a single MRUList
            // root.
            using (var writer = XmlWriter.Create(fileName, settings))
            {
                writer.WriteStartElement("MRUList");
                var xmlSerializer = new XmlSerializer(typeof(MRUItem));
                var namespaces = new XmlSerializerNamespaces();
                // The empty prefix-to-namespace mapping keeps XmlSerializer from adding xmlns
                // attributes to each item element.
                namespaces.Add(string.Empty, string.Empty);
                foreach (var item in SortedList.Values)
                {
                    xmlSerializer.Serialize(writer, item, namespaces);
                }
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Creates or opens the named mutex, waits for it with no timeout, runs the action, then
        /// releases and disposes it even if the action throws.
        /// </summary>
        private void ExecuteSynchronized(Action action)
        {
            Mutex myTest = null;

            try
            {
                myTest = new Mutex(false, _mutextName);
                myTest.WaitOne();

                action();
            }
            finally
            {
                myTest.ReleaseMutex();
                myTest.Dispose();
            }
        }

        /// <summary>
        /// Suppression cannot be nested: a second call before the first is disposed throws
        /// InvalidOperationException.
        /// </summary>
        public IDisposable SuppressSaving()
        {
            if (_suppressSaving)
            {
                throw new InvalidOperationException();
            }
            return new SaveSuppressor(this);
        }
    }

}
