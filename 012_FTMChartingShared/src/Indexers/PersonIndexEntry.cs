/*
 * Collects the distinct page numbers on which one person appears and renders them as an index line
 * such as "Smith, John: 2,5,9". The pages are held in a set, so a repeated page is stored once.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace FTM.Charting.Shared.Indexers
{
	public sealed class PersonIndexEntry
	{
		public string PersonName
		{
			get => _personName;
			set
			{
				_personName = value;
				// An empty name leaves FirstLetter at whatever value it had before.
				if (_personName.Length > 0)
					_firstLetter = _personName.Substring(0, 1);
			}
		}

		public string FirstLetter => _firstLetter;
		public string FormattedPersonIndexEntry => _personName + ": " + CommaSeparatePageNumbers();

        private string _personName = string.Empty;
        private string _firstLetter = string.Empty;
		private readonly HashSet<int> _pageNumbers;

		public PersonIndexEntry()
		{
			_pageNumbers = new HashSet<int>();
		}

		public void AddPageNumber(int num)
		{
			_pageNumbers.Add(num);
		}

		/// <summary>
		/// Merges another entry's pages shifted by startPage. For example, pages {1,3} with a
		/// startPage of 10 add pages 11 and 13. A null entry adds nothing.
		/// </summary>
		public void Append(PersonIndexEntry value, int startPage)
		{
			HashSet<int> pgs = value?._pageNumbers;
			if (pgs is null)
				return;
			foreach(int pg in pgs)
				_pageNumbers.Add(pg + startPage);
		}

		public string CommaSeparatePageNumbers()
		{
			List<int> pages = _pageNumbers.ToList();
			pages.Sort();

			// Pages are sorted ascending before joining, so {9,2,5} gives "2,5,9". A single
			// negative page renders as "[?]", and an empty set renders as an empty string.
			if (pages.Count == 1 && pages[0] < 0)
				return "[?]";

			var sb = new StringBuilder(2 * pages.Count);
			for (int i = 0; i < _pageNumbers.Count; i++)
			{
				sb.Append(pages[i]);
				if (i + 1 < _pageNumbers.Count)
					sb.Append(IndexDelimiter);
			}

			return sb.ToString();
		}

		public IEnumerable<int> Pages => _pageNumbers;

		public static readonly string IndexDelimiter = ",";
    }
}
