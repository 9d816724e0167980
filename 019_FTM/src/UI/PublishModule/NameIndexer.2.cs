using System;
using System.Collections.Generic;
using System.Text;
using DevExpress.XtraPrinting;
using FTM.Data;
using TaldaTor.Shared.Interfaces;
using ID = TaldaTor.Shared.Interfaces.PersonID;
using FTM.Data.DB;

namespace FTM.UI.PublishModule
{
	/// <summary>
	/// Used to build a name index on a Family View report.  This is
	/// done by examining the person IDs in the text of the bookmarks
	/// of the report.
	/// </summary>
	public class NameIndexer
	{
		public NameIndexer(DataManager dataManager)
		{
			this.dataManager = dataManager;
			nameIndex = new Dictionary<string, List<int>>(initialIndexCapacity);
		}

		/// <summary>
		/// pageOffset is added to each bookmark's page index, so a bookmark on index 3 with offset
		/// 10 is recorded as page 13.
		/// </summary>
		public void IndexBookmarkNode(BookmarkNode bookmarkNode, int pageOffset)
		{
			// Convert bookmark text to a list of person IDs
			// (the text is a comma-separated list of person IDs)
			//----------------------------------------------------------
			List<ID> ids = ConvertTextToPersonIds(bookmarkNode.Text);

			// Index the people associated with these IDs
			foreach (ID id in ids)
				IndexPerson(id, bookmarkNode.PageIndex + pageOffset);
		}

		private void IndexPerson(ID personId, int pageIndex)
		{
			IPerson person = dataManager.People.Get(personId);
			// IDs with no matching person are ignored rather than added under a blank name.
			if (person != null)
			{
				// Add page number to index if not already present
				string key = person.ToString("LFM");

				List<int> numbers;
				if (nameIndex.ContainsKey(key))
				{
					// key was already present
					numbers = nameIndex[key];
					// A person named several times on one page keeps that page only once in the
					// list.
					if (!numbers.Contains(pageIndex))
						numbers.Add(pageIndex);
				}
				else
				{
					// create new key entry and insert into dictionary
					numbers = new List<int>();
					numbers.Add(pageIndex);
					nameIndex[key] = numbers;
				}
			}
		}

		private static readonly char[] comma = new char[] { ',' };

		private static List<ID> ConvertTextToPersonIds(string text)
		{
			// Extract all person IDs from bookmark's text and add them to a list
			//------------------------------------------------------------------
			List<ID> ids = new List<ID>();

			// Parse index values (a comma may appear anywhere in the text)
			string[] values = text.Split(comma);

			// Add an ID for each valid (nonblank) value
			foreach (string value in values)
				if (!String.IsNullOrEmpty(value))
				{
					try
					{
						// Values that are not whole numbers, such as "12a" or ones past the int
						// range, throw and are skipped, so one bad value never drops the rest of
						// the bookmark's IDs.
						ids.Add((ID)Convert.ToInt32(value));
					}
					catch { }
				}

			return ids;
		}

		public List<NameIndexEntry> IndexToList()
		{
			List<NameIndexEntry> indexedNames = new List<NameIndexEntry>(nameIndex.Count);

			foreach (KeyValuePair<string, List<int>> v in nameIndex)
				indexedNames.Add(new NameIndexEntry(v.Key, v.Value));

			indexedNames.Sort(SortByName);

			return indexedNames;
		}

		private static int SortByName(NameIndexEntry x, NameIndexEntry y)
		{
			// Ordinal comparison on the formatted name, so the list follows the "LFM" name format.
			return x.Name.CompareTo(y.Name);
		}

		private readonly DataManager dataManager;
		private readonly Dictionary<string, List<int>> nameIndex;

		private const int initialIndexCapacity = 7500;
	}

	public sealed class NameIndexEntry
	{
		public NameIndexEntry(string name, List<int> numbers)
		{
			this.name = name;

			// Sorts the caller's list in place, so pages added as 5,2,9 are stored as "2,5,9".
			numbers.Sort();

			this.pageNumbers = NumbersToCommaSeparatedList(numbers);
		}

		private static string NumbersToCommaSeparatedList(List<int> numbers)
		{
			StringBuilder sb = new StringBuilder();

			for (int x = 0; x < numbers.Count; ++x)
			{
				sb.Append(numbers[x]);

				if (x + 1 < numbers.Count)
					sb.Append(",");
			}

			return sb.ToString();
		}

		public string Name { get { return name; } }
		public string PageNumbers { get { return pageNumbers; } }

		private readonly string name;
		private readonly string pageNumbers;
	}
}
