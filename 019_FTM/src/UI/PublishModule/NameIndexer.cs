/*
 * Builds a name index for a printed document. Each bookmark's text is read as a comma-separated
 * list of person IDs, and each person is looked up in the data manager. The person is then filed
 * under their name, formatted as "LFM", with the bookmark's page index plus an offset.
 * IndexBookmarkNode can be called for many bookmarks. IndexToList then turns the collected map
 * into entries sorted by name, each carrying its page numbers sorted and joined with commas.
 */
using System;
using System.Collections.Generic;
using System.Text;
using DevExpress.XtraPrinting;
using FTM.Data;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule
{
    public class NameIndexer
    {
        readonly DataManager dataManager;
        /// <summary>
        /// Maps a formatted name to the distinct pages it appears on; different people whose names
        /// format the same share one entry.
        /// </summary>
        readonly Dictionary<string, List<int>> nameIndex;
        private const int initialIndexCapacity = 7500;

        public NameIndexer(DataManager dataManager)
        {
            this.dataManager = dataManager;
            this.nameIndex = new Dictionary<string, List<int>>(initialIndexCapacity);
        }

        public void IndexBookmarkNode(BookmarkNode bookmarkNode, int pageOffset)
        {
            foreach (PersonID personId in ConvertTextToPersonIds(bookmarkNode.Text))
                IndexPerson(personId, bookmarkNode.PageIndex + pageOffset);
        }

        void IndexPerson(PersonID personId, int pageIndex)
        {
            IPerson person = this.dataManager.People.Get(personId);

            // IDs with no matching person are skipped and add nothing to the index.
            if (person != null)
            {
                string key = person.ToString("LFM");

                if (this.nameIndex.ContainsKey(key))
                {
                    List<int> pageNumbers = this.nameIndex[key];

                    // Keeps each page once per name, so a name met twice on one page lists that
                    // page only once.
                    if (pageNumbers.Contains(pageIndex) == false)
                        pageNumbers.Add(pageIndex);
                }
                else
                {
                    List<int> pageNumbers = new List<int>();
                    pageNumbers.Add(pageIndex);
                    this.nameIndex[key] = pageNumbers;
                }

            }
        }

        private static readonly char[] comma = new char[] { ',' };

        /// <summary>
        /// Empty pieces, as in "12,,34" or a trailing comma, are skipped, and pieces that fail to
        /// convert, such as "abc", are dropped by the catch. So "12,abc,34" yields IDs 12 and 34.
        /// </summary>
        private static List<PersonID> ConvertTextToPersonIds(string text)
        {
            List<PersonID> personIds = new List<PersonID>();

            string[] items = text.Split( comma );
            foreach (string item in items)
            {
                if (!string.IsNullOrEmpty(item))
                {
                    try
                    {
                        personIds.Add((PersonID)Convert.ToInt32(item));
                    }
                    catch
                    {
                        // It's better to be safe
                    }
                }
            }

            return personIds;
        }

        public List<NameIndexEntry> IndexToList()
        {
            List<NameIndexEntry> indexItems = new List<NameIndexEntry>(nameIndex.Count);

            foreach (KeyValuePair<string, List<int>> pair in nameIndex)
                indexItems.Add(new NameIndexEntry(pair.Key, pair.Value));

            // string.CompareTo compares using the current culture, so the order of names follows
            // its rules.
            indexItems.Sort(SortByName);

            return indexItems;
        }

        private static int SortByName(NameIndexEntry x, NameIndexEntry y)
        {
            return x.Name.CompareTo(y.Name);
        }
    }

    public sealed class NameIndexEntry
    {
        readonly string name;
        readonly string pageNumbers;

        public NameIndexEntry(string name, List<int> numbers)
        {
            this.name = name;
            // Sorts the list passed in, in place; from IndexToList that is the list held in the
            // indexer's map. For example, [5, 2, 9] becomes "2,5,9".
            numbers.Sort();
            this.pageNumbers = NumbersToCommaSeparatedList(numbers);
        }

        private static string NumbersToCommaSeparatedList(List<int> numbers)
        {
            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < numbers.Count; i++)
            {
                builder.Append(numbers[i]);
                if (i + 1 < numbers.Count)
                    builder.Append(",");
            }

            return builder.ToString();
        }

        public string Name
        {
            get { return this.name; }
        }

        public string PageNumbers
        {
            get { return this.pageNumbers; }
        }
    }
}
