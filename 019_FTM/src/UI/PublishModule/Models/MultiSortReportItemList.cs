/*
 * Builds a bindable list of per-person report items, sorts it, and gathers the citations those
 * items reference into numbered report sources. The constructors only store options. GenerateData
 * calls Init, which rebuilds the items from the person collection and sorts them with the nested
 * comparer on the primary field, using the secondary field as a tie-breaker when one is given.
 * Each item then registers its citations in a shared dictionary; when citations are included,
 * these are numbered, turned into styled sources, and written back into the items as reference
 * numbers. ITypedList lets data binding discover the properties of items and of their nested
 * collections.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FTM.Charting.Shared.Models;
using FTM.Charting.Shared.Utilities;
using FTM.UI.PublishModule.Models.Reports;
using FTM.UI.PublishModule.Utilities;
using TaldaTor.Shared;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;


namespace FTM.UI.PublishModule.Models
{
	public sealed class MultiSortReportItemList : List<SortableReportItem>, ITypedList, IReportBindable
	{
		private readonly FactSortField _primary;
		private readonly FactSortField _secondary;
		private readonly ItemsToIncludeOptions _itemsToIncludeOptions;
		private readonly Dictionary<int, ICitation> _citationDictionary;
		private readonly ReportSources _sources;
		private readonly FontOptions _fontOptions;
		private readonly ICollection<IPerson> _personList;
		private readonly IDataService _dataService;

		#region constructors

		/// <summary>
		/// Leaves the person list, data service and both sort fields null; only the options, the
		/// citation dictionary and the sources get empty instances.
		/// </summary>
		public MultiSortReportItemList()
		{
			_primary = null;
			_secondary = null;
			_itemsToIncludeOptions = new ItemsToIncludeOptions();
			_citationDictionary = new Dictionary<int, ICitation>();
			_sources = new ReportSources();
			_fontOptions = new FontOptions();
		}

		/// <summary>
		/// Stores the arguments as given without checking them. No items exist until Init runs, and
		/// a null secondary field means sorting has no tie-breaker.
		/// </summary>
		public MultiSortReportItemList(ICollection<IPerson> persons, ItemsToIncludeOptions itemsToIncludeOptions,
								 FactSortField primary, FactSortField secondary, IDataService dataService,
								 FontOptions fontOptions)
		{
			_personList = persons;
			_fontOptions = fontOptions;
			_itemsToIncludeOptions = itemsToIncludeOptions;
			_sources = new ReportSources();
			_dataService = dataService;

			_primary = primary;
			_secondary = secondary;
			_citationDictionary = new Dictionary<int, ICitation>();
		}

		#endregion

		#region private methods

		/// <summary>
		/// Takes the first included item whose fact type is Name, so name sorting follows the
		/// report's own name format; a default IncludedItemOptions is used when there is none.
		/// </summary>
		private void InitSorting()
		{
			IncludedItemOptions nameOptions = null;

			foreach (var item in _itemsToIncludeOptions.IncludedItemsList)
			{
				if (item.FactTypeID == FactTypeID.Name)
				{
					nameOptions = item;
					break;
				}
			}

			if (nameOptions == null)
			{
				nameOptions = new IncludedItemOptions();
			}

			Sort(_primary, _secondary, nameOptions, this);
		}

		private static void Sort(FactSortField primarySortField,
		                         FactSortField secondarySortField,
		                         IncludedItemOptions nameOptions,
		                         List<SortableReportItem> sortableItems)
		{
			// List.Sort is not stable, so items equal on both sort fields may end up in any
			// relative order.
			sortableItems.Sort(new SortableReportItemComparer(primarySortField, secondarySortField, nameOptions));
		}

		#endregion

		#region interface members

		public string GetListName(PropertyDescriptor[] listAccessors)
		{
			return "SortableReportItems";
		}

		/// <summary>
		/// Data binding passes a chain of accessors, and only the last one decides the element
		/// type: FactDetailCollection maps to FactDetail, NotesCollection to NoteContents, and
		/// IPerson to itself. A null or empty chain, or any other type, falls back to
		/// SortableReportItem.
		/// </summary>
		public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
		{
			if ((listAccessors != null) && (listAccessors.Length > 0))
			{
				PropertyDescriptor item = listAccessors[listAccessors.Length - 1];

				if (item.PropertyType.Equals(typeof(FactDetailCollection)))
				{
					return TypeDescriptor.GetProperties(typeof(FactDetail));
				}
				if (item.PropertyType.Equals(typeof(IPerson)))
				{
					return TypeDescriptor.GetProperties(typeof(IPerson));
				}
				if (item.PropertyType.Equals(typeof(NotesCollection)))
				{
					return TypeDescriptor.GetProperties(typeof(NoteContents));
				}
			}
			return TypeDescriptor.GetProperties(typeof(SortableReportItem));
		}

		public void Init()
		{
			// Clearing the items, citations and sources first makes repeated calls rebuild the
			// list instead of appending to it.
			Clear();
			_citationDictionary.Clear();
			_sources.Items.Clear();

			foreach (var person in _personList)
			{
				Add(new SortableReportItem(person, _itemsToIncludeOptions, _dataService, _primary, _fontOptions));
			}

			// Sorting runs before fact details are created, so the items fill the citation
			// dictionary in report order.
			InitSorting();

			foreach (var item in this)
			{
				// Each item adds the citations it uses to the shared dictionary, keyed by an int
				// id.
				item.CreateFactDetails(_citationDictionary);
			}

			int sourceNumber = 1;
			// When citations are excluded or none were found, the sources stay empty and the items
			// keep their source ids.
			if (_itemsToIncludeOptions.CitationsInclude && _citationDictionary.Count != 0)
			{
				TextOptions sourceFootnoteTextOptions;
				_fontOptions.TextOptionsDictionary.TryGetValue((int)TextType.Footnote, out sourceFootnoteTextOptions);
				Color sourceFootNoteTextColor = Color.FromName(sourceFootnoteTextOptions.TextColor);
				Font sourceFootnoteTextFont = sourceFootnoteTextOptions.TextFont;
				TextAlignment sourceFootnoteTextAlignment = sourceFootnoteTextOptions.TextAlignment;

				// Maps each citation key to its printed number; for example, keys 40, 7 and 12
				// enumerated in that order get 1, 2 and 3, so key 7 maps to 2.
				Dictionary<int, int> sourceIdSourceNumberDictionary = new Dictionary<int, int>();
				foreach (KeyValuePair<int, ICitation> item in _citationDictionary)
				{
					// The source text is the citation formatted with "FRN", restyled with the
					// footnote font, color and alignment.
					BaseReportSource reportSource = new BaseReportSource
					{
						SourceNumber = sourceNumber,
						SourceText = RTFUtils.ReplaceFontColorAlignment(item.Value.ToString("FRN"), sourceFootnoteTextFont, sourceFootNoteTextColor, sourceFootnoteTextAlignment, null)
					};
					_sources.Items.Add(reportSource);

					sourceIdSourceNumberDictionary.Add(item.Key, sourceNumber);

					sourceNumber++;
				}

				TextOptions sourceReferenceTextOptions;
				_fontOptions.TextOptionsDictionary.TryGetValue((int)TextType.Report_Sources, out sourceReferenceTextOptions);
				Color sourceReferenceTextColor = Color.FromName(sourceReferenceTextOptions.TextColor);
				Font sourceReferenceTextFont = sourceReferenceTextOptions.TextFont;

				// This second pass runs only after every number is assigned; each item swaps its
				// source ids for numbers styled with the Report_Sources text options.
				foreach (var item in this)
				{
					item.ReplaceSourceIdWithSourceNumberReportReference(sourceIdSourceNumberDictionary, sourceReferenceTextFont, sourceReferenceTextColor);
				}
			}
		}

		#endregion

		#region sorting impl

		private class SortableReportItemComparer : IComparer<SortableReportItem>
		{
			private readonly FactSortField primarySortField;
			private readonly FactSortField secondarySortField;
			private readonly IncludedItemOptions nameOptions;

			public SortableReportItemComparer(FactSortField primarySortField, FactSortField secondarySortField, IncludedItemOptions nameOptions)
			{
				this.primarySortField = primarySortField;
				this.secondarySortField = secondarySortField;
				this.nameOptions = nameOptions;
			}

			/// <summary>
			/// Null items sort before non-null ones. The secondary field is consulted only when the
			/// primary comparison ties and a secondary field exists.
			/// </summary>
			public int Compare(SortableReportItem x, SortableReportItem y)
			{
				int result;
				if (x == null)
				{
					if (y == null)
					{
						result = 0;
					}
					else
					{
						result = -1;
					}
				}
				else if (y == null)
				{
					result = 1;
				}
				else
				{
					// The looked-up facts may be null; CompareFields passes a null date, place or
					// text on to the specialized comparers.
					IFact a = x.LookupFact(primarySortField.SortFieldFactTypeId);
					IFact b = y.LookupFact(primarySortField.SortFieldFactTypeId);
					result = CompareFields(primarySortField, x.Person, y.Person, a, b);
					if (result == 0 && secondarySortField != null)
					{
						a = x.LookupFact(secondarySortField.SortFieldFactTypeId);
						b = y.LookupFact(secondarySortField.SortFieldFactTypeId);
						result = CompareFields(secondarySortField, x.Person, y.Person, a, b);
					}
				}
				return result;
			}

			/// <summary>
			/// For a Name field, the facts are ignored and both persons are compared by their
			/// formatted names, using culture-sensitive string ordering. Other fields compare the
			/// fact's Date or Place, or otherwise its Text using AlphaNumericComparer.
			/// </summary>
			private int CompareFields(FactSortField sortField, IPerson x, IPerson y, IFact a, IFact b)
			{
				int result;
				if (sortField.SortFieldFactTypeId == FactTypeID.Name)
				{
					PersonFormatInfo formatProvider = ReportUtils.PersonFormatInfoFactory(nameOptions);

					string xString = x.ToString(nameOptions.NameFormatString, formatProvider);
					string yString = y.ToString(nameOptions.NameFormatString, formatProvider);

					result = xString.CompareTo(yString);
				}
				else
				{
					switch (sortField.SortFactProperty)
					{
						case SortFactProperty.Date:
							{
								result = new DateComparer().Compare(a == null ? null : a.Date, b == null ? null : b.Date);
								break;
							}
						case SortFactProperty.Place:
							{
								result = new PlaceComparer().Compare(a == null ? null : a.Place, b == null ? null : b.Place);
								break;
							}
						default:
							{
								result = new AlphaNumericComparer().Compare(a == null ? null : a.Text, b == null ? null : b.Text);
								break;
							}
					}
				}

				// Negation applies to either branch, so a result of 1 becomes -1 when the field is
				// descending.
				if (sortField.SortDirection == SortDirection.Descending)
				{
					result = -result;
				}

				return result;
			}
		}

		#endregion

		#region IReportBindable Members

		public ReportSources Sources
		{
			get { return _sources; }
		}

		public object DataSource
		{
			// The list itself is the binding source, so its items and sources must be generated
			// first.
			get { return this; }
		}

		/// <summary>
		/// Runs Init synchronously; the cancellation token is not passed on.
		/// </summary>
		public void GenerateData(System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
		{
			Init();
		}

		public void SetupSavedElements()
		{
		}

		#endregion
	}
}
