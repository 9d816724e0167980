/*
 * Builds an in-memory map from lookup text to HighValueData once, in the static constructor, out
 * of a gzip-compressed, tab-separated embedded resource, and serves it through the single
 * Instance. Each line yields one item, indexed under its name key, its pattern and each of its
 * listed names. When a key is already present, the new item is merged in, so the first item loaded
 * for a given type under that key wins.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using Augmentation.Properties;
using Augmentation.Shared.Utility;

namespace Augmentation.Authorities.FeatureAuthority
{
    public class HighValueMemoryDictionary : IHighValueLookup
    {
        static readonly Dictionary<string, HighValueData> dictionary;
        static readonly HighValueMemoryDictionary instance;

        private HighValueMemoryDictionary()
        {
        }

        static HighValueMemoryDictionary()
        {
            // Keys compare through GlobalStringComparer, both here and in the per-line key set, so
            // keys it treats as equal share one entry.
            dictionary = new Dictionary<string, HighValueData>(GlobalStringComparer.Instance);

            GZipStream gz = new GZipStream(new MemoryStream(Resources.HighValueDataAll_txt), CompressionMode.Decompress);
            StreamReader sr = new StreamReader(gz, System.Text.Encoding.UTF8);
            HashSet<string> normalized = new HashSet<string>(GlobalStringComparer.Instance);

            string line;
            while ((line = sr.ReadLine()) != null)
            {
                // Columns are type number, name key, parent keys, pattern, '|'-separated names and
                // flag names. A line with fewer than six columns throws IndexOutOfRangeException.
                string[] values = line.Split('\t');
                HighValueType type = (HighValueType)(int.Parse(values[0]));
                string nameKey = values[1];
                string parentNameKeys = values[2];
                string pattern = values[3];
                string highValueNames = values[4].Trim();
                HighValueFlags flags = HighValueFlags.None;
                if (!String.IsNullOrEmpty(values[5].ToString()))
                    flags = (HighValueFlags)Enum.Parse(typeof(HighValueFlags), values[5].ToString(), true);

                normalized.Add(nameKey.Trim());
                // Hyphens become spaces, so a pattern "north-east" is stored under "north east".
                normalized.Add(pattern.Replace('-', ' ').Trim());
                if (!String.IsNullOrEmpty(highValueNames))
                {
                    foreach (string s in highValueNames.Split(HighValueItem.ParentNameKeyDelimiter))
                    {
                        if (!String.IsNullOrEmpty(s.Trim()))
                            normalized.Add(s.Replace('-', ' ').Trim());
                    }
                }

                // A fresh item and HighValueData are made for each key. This keeps keys from the
                // same line from sharing one mutable HighValueData that a later Merge would extend
                // for all of them.
                foreach (string nt in normalized)
                {
                    HighValueItem item = new HighValueItem(type, nameKey, parentNameKeys, flags);
                    HighValueData hvd = new HighValueData(item);
                    if (dictionary.TryGetValue(nt, out HighValueData fhvd))
                    {
                        fhvd.Merge(hvd);
                    }
                    else
                    {
                        dictionary.Add(nt, hvd);
                    }
                }
                // Cleared so that keys from one line are not indexed again for the next line's
                // item.
                normalized.Clear();
            }
            instance = new HighValueMemoryDictionary();
        }

        /// <summary>
        /// Returns null when the text has no entry.
        /// </summary>
        public HighValueData FindHighValueData(string text)
        {
            dictionary.TryGetValue(text, out HighValueData data);
            return data;
        }

        public static HighValueMemoryDictionary Instance
        {
            get { return instance; }
        }
    }
}
