/*
 * Builds the Surname report's rows from the persons map the report receives. LoadItemsSource
 * groups persons by case-insensitive surname into SurnameItemPrototype objects, sorts them in the
 * order the context chooses and appends a total row. CreateItemAtIndexImpl then turns a prototype
 * into a SurnameItem on request, and RenderItem writes it into the six columns that
 * GetDocumentColumns declares. Until LoadItemsSource runs, the item count is 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using FTM.BaseWPF.Reports.Document;
using FTM.Data;
using FTM.Reports;
using FTM.Themes;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using FTM.Data.DB;
using FTM.Data.NextDB;

namespace FTM.Workspace.Publish.Reports.Surname
{
	public class SurnameSource : BaseReportSource<SurnameContext>
	{
		List<SurnameItemPrototype> _prototypes;

		public SurnameSource(SurnameContext ctx) : base(ctx)
		{
			// Registers the header under the key that SurnameItem.TableId returns, so every item
			// finds its table.
			AddTableHeader(SurnameItem.HEADER, "SurnameHeader");
		}

		protected override int ItemsCountImpl
		{
			get { return _prototypes?.Count ?? 0; }
		}

		protected override ReportDataItem CreateItemAtIndexImpl(int idx)
		{
			return _prototypes[idx].CreateItem(idx, Context);
		}

		protected override void LoadItemsSource(object src, CancellationToken token)
		{
			base.LoadItemsSource(src, token);

			// The source must be a dictionary of persons; any other type makes this cast throw.
			var personsMap = (IReadOnlyDictionary<int, IPerson>)src;

			var surnameDict = new Dictionary<string, SurnameItemPrototype>();

			IEnumerable<IDbPerson> peopleToCount = null;
			SurnameItemPrototype totalPrototype = null;
			HashSet<string> lowerCaseSurnamesFromIncludedPeople = null;

			// "Count surnames from:	- persons included in the report OR - all persons in the database"
			// Setting a checkbox: "Include only persons present in the report."
			// decide how many persons to process
			if (Context.CountOnlyIncludedIndividuals)
			{
				// only List people from persons map
				peopleToCount = PersonsFromMap(personsMap);
			}
			else  // take all persons from the database, restricted to the surnames of the included persons
			{
				// put surnames in persons map into a dictionary
				lowerCaseSurnamesFromIncludedPeople = new HashSet<string>();
				// Only included values that wrap an IDbPerson record with a family name contribute
				// a surname, stored lower-cased for matching.
				foreach (KeyValuePair<int, IPerson> pair in personsMap)
				{
					var value = pair.Value as BaseManaged23<IDbPerson>;
					var valueRecordLower = value?.Record?.FamilyName?.ToLower();
					if (valueRecordLower != null)
					{
						if (lowerCaseSurnamesFromIncludedPeople == null)
							lowerCaseSurnamesFromIncludedPeople = new HashSet<string>();
						lowerCaseSurnamesFromIncludedPeople.Add(valueRecordLower);
					}
				}
				// and all of the persons
				var peopleManager = ((IDbManagersProvider)(Context.DataService as DataManager).NextDB).DbPersonManager;
				// This path needs the data service to be a DataManager whose NextDB implements
				// IDbManagersProvider; with the filter built above, every database person who
				// shares a surname with an included person is counted.
				peopleToCount = peopleManager.GetAll();
			}

			foreach (var person in peopleToCount)
			{
				string surname = person.FamilyName;
				// Grouping uses the lower-cased surname, so "Smith" and "SMITH" share one
				// prototype whose displayed spelling comes from the first person seen; a null
				// family name groups under the empty key.
				string surnameLower = surname?.ToLower() ?? "";

				// only count persons whose surname belongs to the included persons, if that filter is set
				if (lowerCaseSurnamesFromIncludedPeople == null || lowerCaseSurnamesFromIncludedPeople.Contains(surnameLower))
				{
					if (surnameDict.TryGetValue(surnameLower, out SurnameItemPrototype prototype))
						prototype.AppendPerson(person);
					else
					{
						prototype = new SurnameItemPrototype(person, surname);
						surnameDict.Add(surnameLower, prototype);
					}
					
					// The first counted person creates the total row and later ones are appended,
					// so the total covers every person that passed the filter.
					if (totalPrototype == null)
						totalPrototype = new SurnameItemPrototype(person, "Total");
					else
						totalPrototype.AppendPerson(person);
				}
			}

			_prototypes = surnameDict.Values.ToList();

			if (Context.SortBySurnameCount)
				_prototypes.Sort((x, y) => { return x.CompareByCount(y); });
			else
				_prototypes.Sort((x, y) => { return x.CompareByName(y); });

			// The total is added after sorting so it stays the last row in either order; if nobody
			// was counted there is no total and the list stays empty.
			if (totalPrototype != null)
				_prototypes.Add(totalPrototype);
		}

		/// <summary>
		/// Lazily yields the IDbPerson record of each map value, skipping values that are not
		/// BaseManaged23&lt;IDbPerson&gt; or have no record.
		/// </summary>
		private static IEnumerable<IDbPerson> PersonsFromMap(IReadOnlyDictionary<int, IPerson> personsMap)
		{
			foreach (var pair in personsMap)
			{
				var record = (pair.Value as BaseManaged23<IDbPerson>)?.Record as IDbPerson;
				if (record != null)
					yield return record;
			}
		}	

		/// <summary>
		/// Star widths 8:2:2:2:3:3 give the surname 8 of 20 shares, 40% of the free width; the
		/// column order matches the cell indices used in RenderItem.
		/// </summary>
		protected override HeaderInfo[] GetDocumentColumns(IContentRendererProvider provider)
		{
			return new[]
			{
			new HeaderInfo(
				Localized.Get("Surname"),
				TableColumnWidth.FromStar(8)), 
		    new HeaderInfo(
				Localized.Get("Count"),
			   TableColumnWidth.FromStar(2)),
			 new HeaderInfo(
				Localized.Get("Male"),
			   TableColumnWidth.FromStar(2)),
			new HeaderInfo(
				Localized.Get("Female"),
			   TableColumnWidth.FromStar(2)),
			 new HeaderInfo(
				Localized.Get("Earliest"),
			   TableColumnWidth.FromStar(3)),
			 new HeaderInfo(
				Localized.Get("Most Recent"),
			   TableColumnWidth.FromStar(3))
			};
		}

		/// <summary>
		/// Each item becomes one row; the two year cells use the date style, and empty count or
		/// year strings leave their cells blank.
		/// </summary>
		protected override void RenderItem(ReportDataItem inItem, TableRowProvider rowProvider, IDocumentRenderContext renderContext)
		{
			var item = (SurnameItem)inItem;

			var row = rowProvider.GetNewRow();

			//first row
			//
			//surname
			using (var p = row.CellAtIndex(0).AddParagraph(STYLE_ID_DEFAULT_PAR))
			{
				p.AddText(item.Surname);
			}

			//count surnames
			using (var p = row.CellAtIndex(1).AddParagraph(STYLE_ID_DEFAULT_PAR))
			{
				p.AddText(item.Count);
			}

			//male count
			using (var p = row.CellAtIndex(2).AddParagraph(STYLE_ID_DEFAULT_PAR))
			{
				p.AddText(item.MalesCount);
			}

			//females count
			using (var p = row.CellAtIndex(3).AddParagraph(STYLE_ID_DEFAULT_PAR))
			{
				p.AddText(item.FemalesCount);
			}

			//earliest year
			using (var p = row.CellAtIndex(4).AddParagraph(STYLE_ID_DEFAULT_PAR))
			{
				p.AddStyledText(item.Earliest, STYLE_ID_DATE);
			}

			//most recent year
			using (var p = row.CellAtIndex(5).AddParagraph(STYLE_ID_DEFAULT_PAR))
			{
				p.AddStyledText(item.Latest, STYLE_ID_DATE);
			}
		}

	}
}
