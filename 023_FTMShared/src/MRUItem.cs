/*
 * Holds one recent-file entry, a file path plus the time it was last accessed, in a shape that
 * XmlSerializer writes as "date" and "file" elements.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace FTM.Shared
{
    /// <summary>
    /// This class holds the individual MRU items
    /// </summary>
    public class MRUItem
    {
        /// <summary>
        /// Left at the default DateTime value when the parameterless constructor is used.
        /// </summary>
        private DateTime _lastAccessed = new DateTime();
        private string _filename;

        /// <summary>
        /// XmlSerializer needs this parameterless constructor to create items while reading.
        /// </summary>
        public MRUItem()
        {
        }

        public MRUItem(string filename)
        {
            _filename = filename;
            // Stamps the entry with the current local time, which becomes its sort key in the
            // recent list.
            _lastAccessed = DateTime.Now;
        }

        [XmlElement("date")]
        public DateTime LastAccessed
        {
            get { return _lastAccessed; }
            set { _lastAccessed = value; }
        }

        [XmlElement("file")]
        public string Filename
        {
            get { return _filename; }
            set { _filename = value; }
        }

        public override string ToString()
        {
            // Shows only the file name part of the path, with no directories.
            return string.Concat("MRUItem: ", Path.GetFileName(Filename));
        }
    }
}
