/*
 * Builds a list-of-individuals report whose rows, columns and rendering all depend on
 * Context.ListType: Index, IndexWithIDs, Anniversary, Birthday or Contacts. LoadItemsSource walks
 * PersonsMap, drops people that do not suit the list type or the living-only option, computes an
 * age, stores one sorted prototype per kept person, and item requests by index are then served
 * from those prototypes. GetDocumentColumns and RenderItem branch on the same ListType. Each
 * Render method writes one table row whose cell order must match the header array for that type.
 * TryIndexPersons and some Render methods pass person IDs to the render context for indexing.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using FTM.Data;
using FTM.Shared;
using FTM.Shared.Utilities;
using FTM.Themes;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using FTM.Reports;
using FTM.BaseWPF.Reports.Document;
using FTM.UI.PublishModule.Models.ReportOptions;

namespace FTM.Workspace.Publish.Reports.ListOfIndividuals {
	public class ListOfIndividualsSource : PersonsDataSource<ListOfIndividualsContext> {
		/// <summary>
		/// Set with an as-cast, so it is null when the data service's Relationships does not
		/// implement IFtmRelationshipManager.
		/// </summary>
		IFtmRelationshipManager _relsManager;

		/// <summary>
		/// Stays null until LoadItemsSource runs, and ItemsCountImpl reports 0 while it does.
		/// </summary>
		List<BaseItemPrototype> _prototypes;


		protected override int ItemsCountImpl { get { return _prototypes?.Count ?? 0; } }
		/// <summary>
		/// Expects idx in the range 0 to ItemsCountImpl - 1 and creates a new item on every call.
		/// </summary>
		protected override ReportDataItem CreateItemAtIndexImpl(int idx) {
			return _prototypes[idx].CreateItem(idx, Context);
		}

		public ListOfIndividualsSource(ListOfIndividualsContext ctx, IDataService dataService)
		: base(ctx, dataService.People)
		{
			_relsManager = dataService.Relationships as IFtmRelationshipManager;
			
			// Pairs each item template key with its header template key, one pair for each list
			// type.
			AddTableHeader("IndexItem", "IndexItemHeader");
			AddTableHeader("IndexWithIDsItem", "IndexWithIDsItemHeader");
			AddTableHeader("AnniversaryItem", "AnniversaryItemHeader");
			AddTableHeader("BirthdayItem", "BirthdayItemHeader");
			AddTableHeader("ContactsItem", "ContactsItemHeader");
		}

		protected override void LoadItemsSource(object src, CancellationToken token) {
			// The base load runs before PersonsMap is read below.
			base.LoadItemsSource(src, token);

			// A new list is built on every load, so prototypes from a previous load are dropped.
			_prototypes = new List<BaseItemPrototype>();
			
			var forAnniversary = Context.ListType == IndexListType.Anniversary;
			var forBirthday = Context.ListType == IndexListType.Birthday;
			foreach (var kvpPM in PersonsMap) {
				// A cancellation throws here, after _prototypes has already been replaced, so the
				// list can be left holding only part of the people.
				token.ThrowIfCancellationRequested();
				var pm = kvpPM.Value;
				
				// Anniversary lists need a marriage date and Birthday lists need a birth date;
				// other list types skip both checks.
				if (forAnniversary && pm.Marriage?.Date == null) continue;
				if (forBirthday && pm.Birth?.Date == null) continue;
				
				Age age = null;
                // An age is computed only for an SDNDate birth date. A result of zero or fewer
                // days, such as a birth today or in the future, is treated as no age.
                if (pm.Birth?.Date is SDNDate d1) {
	                age = new Age(d1);
	                if (age.InDays <= 0) age = null;
                }

                if (Context.LivingPeopleOnly) {
	                // Living-only keeps a person only if there is a birth date, no death, a
	                // positive age and at most 120 years. A person aged 120 is kept and one aged
	                // 121 is dropped.
	                if (pm.Birth?.Date == null || pm.Death != null || age == null || age.Years > 120) continue;
                }
                
				_prototypes.Add(BaseItemPrototype.CreatePrototype(Context, pm, age));
			}
			// The list is sorted once after filtering, so item indexes follow the comparer's
			// order.
			_prototypes.Sort(new ItemPrototypesComparer(Context, true));
		}

		/// <summary>
		/// The number of headers for each type (5, 5, 4, 5, 4) must match the cell indexes used by
		/// the matching Render method. An unlisted type returns null.
		/// </summary>
		protected override HeaderInfo[] GetDocumentColumns(IContentRendererProvider provider) {
			switch (Context.ListType) {
				case IndexListType.Index:
					return new HeaderInfo[] {
						new HeaderInfo(Localized.Get("Name"), TableColumnWidth.FromStar(3)),
						new HeaderInfo(Localized.Get("Birth"), TableColumnWidth.FromStar(2)),
						new HeaderInfo(Localized.Get("Marriage"), TableColumnWidth.FromStar(2)),
						new HeaderInfo(Localized.Get("Death"), TableColumnWidth.FromStar(2)),
						new HeaderInfo(Localized.Get("Spouse Name"), TableColumnWidth.FromStar(3)),
					};
				
				case IndexListType.IndexWithIDs:
					return new HeaderInfo[] {
						new HeaderInfo(Localized.Get("Per ID"), TableColumnWidth.FromStar(1)),
						new HeaderInfo(Localized.Get("Name"), TableColumnWidth.FromStar(2)),
						new HeaderInfo(Localized.Get("Lifespan"), TableColumnWidth.FromStar(2)),
						new HeaderInfo(Localized.Get("Rel ID"), TableColumnWidth.FromStar(1)),
						new HeaderInfo(Localized.Get("Spouse Name"), TableColumnWidth.FromStar(2)),
					};
				
				case IndexListType.Anniversary:
					return new HeaderInfo[] {
						new HeaderInfo(Localized.Get("Name"), TableColumnWidth.FromStar(2)),
						new HeaderInfo(Localized.Get("Marriage"), TableColumnWidth.FromStar(1)),
						new HeaderInfo(Localized.Get("Spouse Name"), TableColumnWidth.FromStar(2)),
						new HeaderInfo(Localized.Get("Anniversary"), TableColumnWidth.FromStar(2)),
					};
				
				case IndexListType.Birthday:
					return new HeaderInfo[] {
						new HeaderInfo(Localized.Get("Name"), TableColumnWidth.FromStar(3)),
						new HeaderInfo(Localized.Get("Birth"), TableColumnWidth.FromStar(2)),
						new HeaderInfo(Localized.Get("Birthday"), TableColumnWidth.FromStar(1)),
						new HeaderInfo(Localized.Get("Death"), TableColumnWidth.FromStar(2)),
						new HeaderInfo(Localized.Get("Age"), TableColumnWidth.FromStar(1)),
					};
				
				case IndexListType.Contacts:
					return new HeaderInfo[] {
						new HeaderInfo(Localized.Get("Name"), TableColumnWidth.FromStar(3)),
						new HeaderInfo(Localized.Get("Address"), TableColumnWidth.FromStar(4)),
						new HeaderInfo(Localized.Get("Email"), TableColumnWidth.FromStar(3)),
						new HeaderInfo(Localized.Get("Phone"), TableColumnWidth.FromStar(2)),
					};
			}
			return null;
		}

		/// <summary>
		/// With no prototypes loaded nothing is indexed, but the method still returns true.
		/// </summary>
		internal override bool TryIndexPersons(IBaseReportRenderContext brrc) {
			if (_prototypes != null) {
				foreach (var proto in _prototypes) {
					proto.AddIndexedPersons(brrc, Context.ListType);
				}
			}

			return true;
		}

		/// <summary>
		/// Each branch takes one new row and as-casts the item. The cast result is used directly,
		/// so items must have been created for the same ListType.
		/// </summary>
		protected override void RenderItem(ReportDataItem item, TableRowProvider rowProvider, IDocumentRenderContext renderContext) {
				switch (Context.ListType) {
					case IndexListType.Index:
						RenderIndexItem(item as IndexItem, rowProvider.GetNewRow(), renderContext);
						break;
				
					case IndexListType.IndexWithIDs:
						RenderIndexWithIDsItem(item as IndexWithIDsItem, rowProvider.GetNewRow(), renderContext);
						break;

					case IndexListType.Anniversary:
						RenderAnniversaryItem(item as AnniversaryItem, rowProvider.GetNewRow(), renderContext);
						break;

					case IndexListType.Birthday:
						RenderBirthdayItem(item as BirthdayItem, rowProvider.GetNewRow());
						break;

					case IndexListType.Contacts:
						RenderContactsItem(item as ContactsItem, rowProvider.GetNewRow());
						break;
				}
			}

		/// <summary>
		/// The name cells pass their paragraph to ProcessPersonIndex only when the render context
		/// is an IBaseReportRenderContext, and date cells use STYLE_ID_DATE.
		/// </summary>
		void RenderIndexItem(IndexItem indexItem, ITableRow row, IDocumentRenderContext renderContext) {
			using (var par = row.CellAtIndex(0).AddParagraph()) {
				par.AddStyledText(indexItem.Name, STYLE_ID_PERSON_NAME_BASE);
				if (renderContext is IBaseReportRenderContext brrc) brrc.ProcessPersonIndex(par, indexItem.PersonID);
			}
			using (var par = row.CellAtIndex(1).AddParagraph()) {
				par.AddStyledText(indexItem.Birth, STYLE_ID_DATE);
			}
			using (var par = row.CellAtIndex(2).AddParagraph()) {
				par.AddStyledText(indexItem.Marriage, STYLE_ID_DATE);
			}
			using (var par = row.CellAtIndex(3).AddParagraph()) {
				par.AddStyledText(indexItem.Death, STYLE_ID_DATE);
			}
			using (var par = row.CellAtIndex(4).AddParagraph()) {
				par.AddStyledText(indexItem.SpouseName, STYLE_ID_PERSON_NAME_BASE);
				if (renderContext is IBaseReportRenderContext brrc) brrc.ProcessPersonIndex(par, indexItem.SpouseID);
			}
		}

		/// <summary>
		/// The two reference-ID cells use a null style, and the person and spouse name cells are
		/// indexed the same way as in RenderIndexItem.
		/// </summary>
		void RenderIndexWithIDsItem(IndexWithIDsItem indexWithIDsItem, ITableRow row, IDocumentRenderContext renderContext) {
			using (var par = row.CellAtIndex(0).AddParagraph()) {
				par.AddStyledText(indexWithIDsItem.PersonRefID, null);
			}
			using (var par = row.CellAtIndex(1).AddParagraph()) {
				par.AddStyledText(indexWithIDsItem.Name, STYLE_ID_PERSON_NAME_BASE);
				if (renderContext is IBaseReportRenderContext brrc) brrc.ProcessPersonIndex(par, indexWithIDsItem.PersonID);
			}
			using (var par = row.CellAtIndex(2).AddParagraph()) {
				par.AddStyledText(indexWithIDsItem.Lifespan, STYLE_ID_DATE);
			}
			using (var par = row.CellAtIndex(3).AddParagraph()) {
				par.AddStyledText(indexWithIDsItem.RelationshipRefID, null);
			}
			using (var par = row.CellAtIndex(4).AddParagraph()) {
				par.AddStyledText(indexWithIDsItem.SpouseName, STYLE_ID_PERSON_NAME_BASE);
				if (renderContext is IBaseReportRenderContext brrc) brrc.ProcessPersonIndex(par, indexWithIDsItem.SpouseID);
			}
		}

		/// <summary>
		/// Takes no render context, so names in this list are never indexed. YearsFromBirth fills
		/// the "Birthday" column and AgeAtDeath fills the "Age" column.
		/// </summary>
		void RenderBirthdayItem(BirthdayItem birthdayItem, ITableRow row) {
			using (var par = row.CellAtIndex(0).AddParagraph()) {
				par.AddStyledText(birthdayItem.Name, STYLE_ID_PERSON_NAME_BASE);
			}
			using (var par = row.CellAtIndex(1).AddParagraph()) {
				par.AddStyledText(birthdayItem.Birth, STYLE_ID_DATE);
			}
			using (var par = row.CellAtIndex(2).AddParagraph()) {
				par.AddStyledText(birthdayItem.YearsFromBirth, null);
			}
			using (var par = row.CellAtIndex(3).AddParagraph()) {
				par.AddStyledText(birthdayItem.Death, STYLE_ID_DATE);
			}
			using (var par = row.CellAtIndex(4).AddParagraph()) {
				par.AddStyledText(birthdayItem.AgeAtDeath, null);
			}
		}

		/// <summary>
		/// Indexes both the person and spouse names, and the Anniversary text uses a null style.
		/// </summary>
		void RenderAnniversaryItem(AnniversaryItem anniversaryItem, ITableRow row, IDocumentRenderContext renderContext) {
			using (var par = row.CellAtIndex(0).AddParagraph()) {
				par.AddStyledText(anniversaryItem.Name, STYLE_ID_PERSON_NAME_BASE);
				if (renderContext is IBaseReportRenderContext brrc) brrc.ProcessPersonIndex(par, anniversaryItem.PersonID);
			}
			using (var par = row.CellAtIndex(1).AddParagraph()) {
				par.AddStyledText(anniversaryItem.Marriage, STYLE_ID_DATE);
			}
			using (var par = row.CellAtIndex(2).AddParagraph()) {
				par.AddStyledText(anniversaryItem.SpouseName, STYLE_ID_PERSON_NAME_BASE);
				if (renderContext is IBaseReportRenderContext brrc) brrc.ProcessPersonIndex(par, anniversaryItem.SpouseID);
			}
			using (var par = row.CellAtIndex(3).AddParagraph()) {
				par.AddStyledText(anniversaryItem.Anniversary, null);
			}
		}

		/// <summary>
		/// Like the birthday rows, contact rows skip person indexing, and the address, email and
		/// phone cells use a null style.
		/// </summary>
		void RenderContactsItem(ContactsItem contactsItem, ITableRow row) {
			using (var par = row.CellAtIndex(0).AddParagraph()) {
				par.AddStyledText(contactsItem.Name, STYLE_ID_PERSON_NAME_BASE);
			}
			using (var par = row.CellAtIndex(1).AddParagraph()) {
				par.AddStyledText(contactsItem.Address, null);
			}
			using (var par = row.CellAtIndex(2).AddParagraph()) {
				par.AddStyledText(contactsItem.Email, null);
			}
			using (var par = row.CellAtIndex(3).AddParagraph()) {
				par.AddStyledText(contactsItem.Phone, null);
			}
		}

	} // end of ListOfIndividualsSource
}
