/*
 * Builds and renders the single-person report for the individual passed in as the items source.
 * LoadItemsSource rebuilds a flat _items list in a fixed order: a summary item, a header with the
 * person's own facts, one header per relationship with shared facts and children, and a final
 * notes header. Notes are not placed where they are found; they are buffered in _noteItems while
 * the other sections are built and emitted together by CreateNotes at the end.
 * RenderDocumentNoTable then walks _items, drawing the summary as its own table and turning each
 * header plus the info items after it into a two-column table.
 */
using FTM.BaseWPF.Reports.Document;
using FTM.Charting.Shared.Models;
using FTM.Charting.Shared.Utilities;
using FTM.Data;
using FTM.Reports;
using FTM.Shared;
using FTM.Themes;
using FTM.UI.PublishModule.Models.Reports;
using FTM.UI.PublishModule.Utilities;
using TaldaTor.Shared;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;
using System.Collections.Generic;
using System.Threading;
using PersonFormatUtilities = FTM.Shared.PersonFormatUtilities;

namespace FTM.Workspace.Publish.Reports.Individual
{
	public partial class IndividualSource : BaseReportSource<IndividualContext>
	{
		/// <summary>
		/// Flat report rows in display order; each item is built with its own index, which is
		/// _items.Count just before it is added, so an item's index equals its position here.
		/// </summary>
		private List<ReportDataItem> _items;
		/// <summary>
		/// Pairs of (label, RTF note text) gathered during a load; null means no note passed the
		/// filters, which CreateNotes uses to show a "no notes" row.
		/// </summary>
		private List<System.Tuple<string, string>> _noteItems;
		/// <summary>
		/// Null when citations are switched off, which makes the summary and FillFactInfo skip
		/// citation chunks.
		/// </summary>
		private CitationStringGenerator _citations;
		/// <summary>
		/// Person from the most recent load, compared on each reload to decide whether the
		/// context's items must be invalidated.
		/// </summary>
		private IPerson _person;
		protected override int ItemsCountImpl
		{
			get
			{
				// Reports 0 until the first load has created the list.
				return this._items?.Count ?? 0;
			}
		}
		protected override ReportDataItem CreateItemAtIndexImpl(int idx)
		{
			return this._items[idx];
		}
		public IndividualSource(IndividualContext ctx, IDataService db) : base(ctx)
		{
		}
		/// <summary>
		/// Resets the rows and note buffer on every call, so nothing carries over from a previous
		/// person or from earlier options.
		/// </summary>
		protected override void LoadItemsSource(object src, CancellationToken token)
		{
			base.LoadItemsSource(src, token);
			this._items = new List<ReportDataItem>();
			this._noteItems = null;
			IPerson person = src as IPerson;
			// A null source or a different person invalidates the context's items; reloading the
			// same person leaves them as they are.
			if (person != null ? !person.Equals(this._person) : true)
			{
				this._person = person;
				base.Context.InvalidateItems();
			}
			// Must be set before CreateSummary and the fact sections run, because they read
			// _citations when adding citation chunks.
			this._citations = base.Context.ItemsOptions.CitationsInclude ? Citations : null;
			IncludedItemOptions nameOptions = ReportUtils.GetNameOptions(base.Context.ItemsOptions.IncludedItemsList);
			// Person and relationship notes are collected before any facts, so CreateNotes lists
			// them first and fact notes, appended while facts are added, after them.
			this.CreateSummary(nameOptions);
			this.CollectPersonNotes();
			if (base.Context.ItemsOptions.NotesRelationshipInclude)
			{
				this.CollectRelationshipNotes();
			}
			this.AddHeader(GlobalStrings.IndividualFacts, null, null);
			this.CreateIndividualFacts();
			this.CreateSharedFacts(nameOptions);
			this.CreateNotes();
		}
		protected override void RenderDocumentNoTable(IDocumentContentRenderer renderer, IDocumentRenderContext renderContext)
		{
			// Groups rows into tables: a header opens a group and the ItemWithInfo rows that
			// follow belong to it until the next header.
			HeaderItem header = null;
			List<ItemWithInfo> infoItems = new List<ItemWithInfo>();
			foreach (ReportDataItem item in this._items)
			{
				SummaryItem sumItem = item as SummaryItem;
				if (sumItem != null)
				{
					this.RenderSummary(sumItem, renderer, renderContext);
				}
				else
				{
					HeaderItem headerItem = item as HeaderItem;
					if (headerItem != null)
					{
						// Reaching a new header flushes the previous header's group, even when
						// that group holds no rows.
						if (header != null)
						{
							this.RenderTable(header, infoItems, renderer, renderContext);
						}
						header = headerItem;
						infoItems.Clear();
					}
					else
					{
						ItemWithInfo itemWithInfo = item as ItemWithInfo;
						if (itemWithInfo != null)
						{
							infoItems.Add(itemWithInfo);
						}
					}
				}
			}
			// The last group is drawn only if it has rows; the notes section always adds at least
			// one row, so the final notes table is rendered.
			if (infoItems.Count > 0)
			{
				this.RenderTable(header, infoItems, renderer, renderContext);
			}
		}
		private void RenderSummary(SummaryItem sumItem, IDocumentContentRenderer renderer, IDocumentRenderContext renderContext)
		{
			// Three columns: a 150-point label column, a star column for the name and details, and
			// a 50-point thumbnail column.
			using (ITable table = renderer.AddTable(3))
			{
				double thumbnailSize = 50.0;
				table.SetWidth(100.0, SizeUnit.Percent);
				table.SetColumnWidths(new TableColumnWidth[3]
				{
					TableColumnWidth.FromPoints(150.0),
					TableColumnWidth.FromStar(1.0),
					TableColumnWidth.FromPoints(thumbnailSize)
				});
				// The same padding value is reused for the image size below, so the thumbnail is
				// 50 - 2 * 2 = 46 points.
				double num = 2.0;
				table.SetCellsPadding(0.0, 1.0, 0.0, num);
				using (ITableRow tableRow = table.AppendRow())
				{
					ITableCell tableCell = tableRow.CellAtIndex(0);
					using (IParagraph paragraph = tableCell.AddParagraph(IndividualSource.STYLE_ID_DEFAULT_HEADER))
					{
						paragraph.Format?.SetContentsLevel(ContentsLevel.Level1);
						paragraph.AddText(Localized.Get("Individual Summary"));
					}
					tableCell = tableRow.CellAtIndex(1);
					sumItem.Name.RenderToContent(tableCell, IndividualSource.STYLE_ID_DEFAULT_HEADER, this, renderContext);
					if (base.Context.ShowLifespan)
					{
						using (IParagraph paragraph2 = tableCell.AddParagraph(IndividualSource.STYLE_ID_DEFAULT_PAR))
						{
							paragraph2.AddStyledText(sumItem.Lifespan, IndividualSource.STYLE_ID_DATE);
						}
					}
					if (base.Context.ShowIndThumbnail)
					{
						tableCell = tableRow.CellAtIndex(2);
						// The span of 4 matches the four rows this table gets (name, sex, father,
						// mother), letting the thumbnail run down beside all of them.
						tableCell.SetSpans(1, 4);
						using (IParagraph paragraph3 = tableCell.AddParagraph(IndividualSource.STYLE_ID_DEFAULT_PAR))
						{
							paragraph3.AddImage(sumItem.ImageInfo, thumbnailSize - num * 2.0);
						}
					}
				}
				// The sex, father and mother rows render whatever FillFactInfo and FillPersonInfo
				// stored; when the fact or parent was null, label and text are left as created.
				using (ITableRow tableRow2 = table.AppendRow())
				{
					ITableCell tableCell = tableRow2.CellAtIndex(0);
					using (IParagraph paragraph4 = tableCell.AddParagraph(IndividualSource.STYLE_ID_DEFAULT_LABEL))
					{
						paragraph4.AddText(sumItem.Sex.Label);
					}
					tableCell = tableRow2.CellAtIndex(1);
					sumItem.Sex.Text.RenderToContent(tableCell, IndividualSource.STYLE_ID_DEFAULT_PAR, this, renderContext);
				}
				using (ITableRow tableRow3 = table.AppendRow())
				{
					ITableCell tableCell = tableRow3.CellAtIndex(0);
					using (IParagraph paragraph5 = tableCell.AddParagraph(IndividualSource.STYLE_ID_DEFAULT_LABEL))
					{
						paragraph5.AddText(sumItem.Father.Label);
					}
					tableCell = tableRow3.CellAtIndex(1);
					sumItem.Father.Text.RenderToContent(tableCell, IndividualSource.STYLE_ID_DEFAULT_PAR, this, renderContext);
				}
				using (ITableRow tableRow4 = table.AppendRow())
				{
					ITableCell tableCell = tableRow4.CellAtIndex(0);
					using (IParagraph paragraph6 = tableCell.AddParagraph(IndividualSource.STYLE_ID_DEFAULT_LABEL))
					{
						paragraph6.AddText(sumItem.Mother.Label);
					}
					tableCell = tableRow4.CellAtIndex(1);
					sumItem.Mother.Text.RenderToContent(tableCell, IndividualSource.STYLE_ID_DEFAULT_PAR, this, renderContext);
				}
			}
		}
		private void RenderTable(HeaderItem header, IReadOnlyList<ItemWithInfo> items, IDocumentContentRenderer renderer, IDocumentRenderContext renderContext)
		{
			// Empty paragraph placed before each section table, separating it from the content
			// above.
			using (renderer.AddParagraph())
			{
			}
			using (ITable table = renderer.AddTable(2))
			{
				table.SetWidth(100.0, SizeUnit.Percent);
				table.SetColumnWidths(new TableColumnWidth[2]
				{
					TableColumnWidth.FromPoints(150.0),
					TableColumnWidth.FromStar(1.0)
				});
				// The first row carries the section label at contents level 1 and, for
				// relationship sections, the spouse name chunk.
				using (ITableRow tableRow = table.AppendRow())
				{
					ITableCell tableCell = tableRow.CellAtIndex(0);
					using (IParagraph paragraph = tableCell.AddParagraph(IndividualSource.STYLE_ID_DEFAULT_HEADER))
					{
						paragraph.Format?.SetContentsLevel(ContentsLevel.Level1);
						paragraph.AddText(header.Label);
					}
					tableCell = tableRow.CellAtIndex(1);
					header.Name.RenderToContent(tableCell, IndividualSource.STYLE_ID_DEFAULT_HEADER, this, renderContext);
				}
				foreach (ItemWithInfo datum in items)
				{
					using (ITableRow tableRow2 = table.AppendRow())
					{
						ITableCell tableCell;
						// A blank label leaves the first cell empty; this is how child rows after
						// the first and the "no facts" rows appear.
						if (!string.IsNullOrWhiteSpace(datum.Info.Label))
						{
							tableCell = tableRow2.CellAtIndex(0);
							using (IParagraph paragraph2 = tableCell.AddParagraph(IndividualSource.STYLE_ID_DEFAULT_LABEL))
							{
								paragraph2.Format?.SetContentsLevel(ContentsLevel.Level2);
								paragraph2.AddText(datum.Info.Label);
							}
						}
						// With blended families on, a child row gets a 16x16 owner icon followed
						// by plain text, and continue skips the normal rich render for that row.
						if (base.Context.ShowBlendedFamilies)
						{
							ChildItem childItem = datum as ChildItem;
							if (childItem != null)
							{
								tableCell = tableRow2.CellAtIndex(1);
								using (IParagraph paragraph3 = tableCell.AddParagraph(IndividualSource.STYLE_ID_DEFAULT_LABEL))
								{
									paragraph3.Format?.SetTextAlignment(HorizontalAlignment.Left);
									paragraph3.Format?.SetVerticalAlignment(VerticalAlignment.Top);
									paragraph3.AddImage(childItem.BlendedImageInfo, 16.0, 16.0);
									paragraph3.AddText(" ");
									paragraph3.AddText(datum.Info.Text.ToString());
									continue;
								}
							}
						}
						tableCell = tableRow2.CellAtIndex(1);
						datum.Info.Text.RenderToContent(tableCell, IndividualSource.STYLE_ID_DEFAULT_PAR, this, renderContext);
					}
				}
			}
		}
		private void AddHeader(string label1, string personName, PersonFormatUtilities.FormatExtras extras)
		{
			// The header takes the next index before being added, in step with the other row
			// builders.
			HeaderItem item = new HeaderItem(label1, personName, extras, this._items.Count, base.Context);
			this._items.Add(item);
		}
		/// <summary>
		/// Used for rows that carry only a label and a plain text chunk, such as the "no facts" and
		/// "no notes" placeholders.
		/// </summary>
		private void AddSimpleItem(string label, string text)
		{
			FactItem factItem = new FactItem(this._items.Count, base.Context);
			this._items.Add(factItem);
			factItem.Info.Label = label;
			factItem.Info.Text.AddChunk(text, PersonFormatUtilities.ChunkType.Plain);
		}
		private void CreateSummary(IncludedItemOptions nameOptions)
		{
			IndividualContext context = base.Context;
			// The summary is always the first row, so its index is 0 on a fresh load.
			SummaryItem sumItem = new SummaryItem(this._items.Count, context);
			this._items.Add(sumItem);
			string name = string.Empty;
			IFact preferred = this._person.Facts.GetPreferred(FactTypeID.Name);
			if (preferred != null)
			{
				// A private preferred name fact blanks the name unless private facts are included;
				// every other case, and a person with no preferred name fact, gets the formatted
				// name.
				if (!context.ItemsOptions.FactsIncludePrivateFacts && preferred.IsPrivate)
				{
					name = string.Empty;
				}
				else if (context.ItemsOptions.FactsIncludePrivateFacts && preferred.IsPrivate || !preferred.IsPrivate)
				{
					name = ReportUtils.FormatPersonName(this._person, nameOptions);
				}
			}
			else
			{
				name = ReportUtils.FormatPersonName(this._person, nameOptions);
			}
			// The name chunk links to the person whether or not the name was blanked.
			sumItem.Name.AddChunkWithExtras(name, PersonFormatUtilities.ChunkType.PrimaryName, PersonFormatUtilities.FormatExtras.ExtrasWithHyperlinkToPerson(this._person));
			if (this._citations != null)
			{
				this._citations.AddCitationsForFact(preferred);
				sumItem.Name.AddChunk(this._citations.GetCitationString((ICitationContainer)preferred), PersonFormatUtilities.ChunkType.Citation);
			}
			// A missing birth or death date becomes the lowercased Unknown string in brackets, so
			// a person with a birth date but no death date shows "<birth> - [unknown]".
			string unknown = GlobalStrings.Unknown.ToLower();
			string a = this._person?.Birth?.Date?.ToString("DMY") ?? ("[" + unknown + "]");
			string b = this._person?.Death?.Date?.ToString("DMY") ?? ("[" + unknown + "]");
			sumItem.Lifespan = $"{a} - {b}";
			IFact preferred2 = this._person.Facts.GetPreferred(FactTypeID.Sex);
			this.FillFactInfo(preferred2, sumItem.Sex);
			// Father and mother come from the preferred parents' Primary and Secondary; with no
			// preferred parents both stay unfilled.
			IRelationship preferredParents = this._person.GetPreferredParents();
			this.FillPersonInfo(preferredParents?.Primary, sumItem.Father, PersonFormatUtilities.BioSentences.Father + ":", nameOptions);
			this.FillPersonInfo(preferredParents?.Secondary, sumItem.Mother, "Mother:", nameOptions);
			// The photo is looked up only when the thumbnail will be shown, otherwise ImageInfo is
			// null.
			sumItem.ImageInfo = (base.Context.ShowIndThumbnail ? base.Context.GetPersonPhotoInfo(this._person, true) : null);
		}
		private void CollectPersonNotes()
		{
			INoteContainer noteContainer = this._person as INoteContainer;
			if (noteContainer == null)
			{
				return;
			}
			foreach (INote item in noteContainer.Notes.GetAll())
			{
				// Private notes are skipped unless private notes are included; among the rest,
				// General and General_Private notes need NotesPersonInclude and Research notes
				// need NotesResearchInclude, while other note types are never added.
				if (item != null && (!item.IsPrivate || base.Context.ItemsOptions.NotesPrivateInclude))
				{
					bool flag = item.Type == NoteType.General || item.Type == NoteType.General_Private;
					string arg = flag ? GlobalStrings.NotePersonGeneralNoteLabel : GlobalStrings.NoteResearchNoteLabel;
					if ((flag && base.Context.ItemsOptions.NotesPersonInclude) || (item.Type == NoteType.Research && base.Context.ItemsOptions.NotesResearchInclude))
					{
						this.AppendNote(arg, item.Text);
					}
				}
			}
		}
		private void CollectRelationshipNotes()
		{
			// Every relationship note shares one label built from the Relationship and Notes
			// strings.
			string arg = GlobalStrings.Relationship + " " + GlobalStrings.Notes;
			foreach (IRelationship relationship in this._person.GetRelationships(false))
			{
				INoteContainer noteContainer = relationship as INoteContainer;
				if (noteContainer != null)
				{
					foreach (INote item in noteContainer.Notes.GetAll())
					{
						// Private relationship notes depend only on NotesPrivateInclude, while
						// non-private ones depend on NotesPersonInclude.
						if (item != null && ((item.IsPrivate && base.Context.ItemsOptions.NotesPrivateInclude) || (!item.IsPrivate && base.Context.ItemsOptions.NotesPersonInclude)))
						{
							this.AppendNote(arg, item.Text);
						}
					}
				}
			}
		}
		/// <summary>
		/// Returns the facts for a person or a relationship, ordered by date or with preferred
		/// facts first within each type run, and filtered by whether each fact is shared.
		/// </summary>
		private IEnumerable<IFact> AllFactsForContainer(IFactContainer cont)
		{
			IPerson p = cont as IPerson;
			IRelationship rel = cont as IRelationship;
			IndividualContext context = base.Context;
			// The cast expects the utility to return a List, since Sort and the rearranging below
			// work on List.
			List<IFact> factListForFactContainer = (List<IFact>)ReportUtils.GetFactListForFactContainer(p, context.ItemsOptions, context.DataService, rel);
			if (factListForFactContainer.Count > 0)
			{
                if (context.UseChronologicalOrder)
                {
                    factListForFactContainer.Sort(new PreferredPrecedentFactDateComparer());
                }
				else
				{
					// ArrangePreferredFactsToBeFirst reads facts[0], which the Count check above
					// guarantees exists.
					factListForFactContainer = ArrangePreferredFactsToBeFirst(factListForFactContainer, cont);
				}
				foreach (IFact item in factListForFactContainer)
				{
					bool flag = Utils.IsSharedFact(item);
					// For a person only non-shared facts pass; for a relationship only shared
					// facts pass; a container that is neither lets every fact through.
					if ((!(p != null) || !flag) && (rel == null || flag))
					{
						yield return item;
					}
				}
			}
		}
		private void CreateIndividualFacts()
		{
			IndividualContext context = base.Context;
			bool flag = false;
			foreach (IFact item in this.AllFactsForContainer(this._person))
			{
				// The preferred name and the sex are already in the summary, so they are not
				// repeated here; flag records whether any fact row was added.
				if (!ReportUtils.FactIsPreferredNameFact(this._person, item) && item.Type.ID != FactTypeID.Sex)
				{
					flag = true;
					this.AppendItemWithFact(item);
				}
				// Notes are gathered for every fact, including the skipped name and sex facts.
				if (context.ItemsOptions.NotesFactInclude)
				{
					this.AppendNotesForFact(item);
				}
			}
			// With no fact rows, the section still gets a single "no facts" row so the table is
			// not empty.
			if (!flag)
			{
				this.AddSimpleItem(string.Empty, GlobalStrings.Publish_NoFacts);
			}
		}
		private void CreateSharedFacts(IncludedItemOptions nameOptions)
		{
			IndividualContext context = base.Context;
			PersonFormatInfo pfi = ReportUtils.PersonFormatInfoFactory(nameOptions);
			bool showBlendedFamilies = context.ShowBlendedFamilies;
			// The cast requires the person to be an FtmPerson.
			IList<IRelationship> sortedRelationships = ((FtmPerson)this._person).GetSortedRelationships();
			IPerson spouse = null;
			if (sortedRelationships?.Count > 0)
			{
				foreach (IRelationship item in sortedRelationships)
				{
					bool flag = false;
					// A relationship without a known spouse gets the Unknown spouse label; the
					// header's hyperlink extras are then built from a null spouse.
					string arg = GlobalStrings.UnknownSpouseLabel;
					spouse = ReportUtils.GetSpouse(this._person, item);
					if (spouse != null)
					{
						arg = ((System.IFormattable)spouse).ToString(nameOptions.NameFormatString, pfi);
					}
					this.AddHeader(GlobalStrings.SharedFacts, arg, PersonFormatUtilities.FormatExtras.ExtrasWithHyperlinkToPerson(spouse));
					foreach (IFact item2 in this.AllFactsForContainer(item))
					{
						if (!ReportUtils.FactIsPreferredNameFact(this._person, item2) && item2.Type.ID != FactTypeID.Sex)
						{
							flag = true;
							this.AppendItemWithFact(item2);
						}
						if (context.ItemsOptions.NotesFactInclude)
						{
							this.AppendNotesForFact(item2);
						}
					}
					if (!flag)
					{
						this.AddSimpleItem(string.Empty, GlobalStrings.Publish_NoFacts);
					}
					// isFirst makes only the first child row of each relationship carry the
					// "Children:" label, across both loops below.
					bool isFirst = true;
					IList<IChild> children = item.GetChildren();
					foreach (IChild item3 in children)
					{
						BlendedFamilyChildOwner blendedFamilyChildOwner = BlendedFamilyChildOwner.Unknown;
						if (showBlendedFamilies)
						{
							// Without blended families the owner stays Unknown and no owner lookup
							// is done.
							blendedFamilyChildOwner = ReportUtils.GetBlendedChildOwnerType(item3, item.Primary, item.Secondary, item);
						}
						this.AppendItemWithChild(item3.Person, item, nameOptions, pfi, isFirst, blendedFamilyChildOwner);
						isFirst = false;
					}
					// With blended families on, the spouse's children that are not in this
					// relationship, compared with ChildComparer, are listed too, with no
					// relationship and an owner taken from the child's own father and mother.
					if (showBlendedFamilies && spouse != null)
					{
						HashSet<IChild> hashSet = new HashSet<IChild>(spouse.GetChildren(), new ChildComparer());
						hashSet.ExceptWith(children);
						foreach (IChild item4 in hashSet)
						{
							BlendedFamilyChildOwner blendedChildOwnerType = ReportUtils.GetBlendedChildOwnerType(item4, item4.Person.Father, item4.Person.Mother, item);
							this.AppendItemWithChild(item4.Person, null, nameOptions, pfi, isFirst, blendedChildOwnerType);
							isFirst = false;
						}
					}
				}
				// Returning here means the code after the loop runs only for a person with no
				// relationships.
				return;
			}
			if (context.ItemsOptions.FactsIncludeBlankFacts)
			{
				foreach (IncludedItemOptions includedItems in context.ItemsOptions.IncludedItemsList)
				{
					IFactType factType = context.DataService.FactTypes.Get(includedItems.FactTypeID);
					if (factType != null && (factType.Info & FactTypeInfo.CanBeBlank) != 0)
					{
						FactTypeData type = new FactTypeData(factType);
						FactData data = new FactData
						{
							Type = type
						};
					}
				}
			}
			else
			{
				// With no relationships and blank facts excluded, the person still gets a single
				// "no facts" row.
				this.AddSimpleItem(string.Empty, GlobalStrings.Publish_NoFacts);
			}
		}
		private void CreateNotes()
		{
			// The notes header is always added, so every report ends with a notes section.
			this.AddHeader(GlobalStrings.Notes, null, null);
			if (this._noteItems != null)
			{
				{
					foreach (System.Tuple<string, string> _noteItem in this._noteItems)
					{
						NoteItem noteItem = new NoteItem(this._items.Count, base.Context);
						this._items.Add(noteItem);
						noteItem.Info.Label = _noteItem.Item1;
						// Note text is added as RTF, in the order the notes were collected.
						noteItem.Info.Text.AddRTF(_noteItem.Item2, PersonFormatUtilities.ChunkType.FactASource);
					}
					return;
				}
			}
			// With no collected notes, a single placeholder row is shown under the PersonNotes
			// label.
			this.AddSimpleItem(GlobalStrings.PersonNotes, GlobalStrings.Publish_NoNotes);
		}
		private void AppendItemWithFact(IFact fact, bool isShared = false)
		{
			// The row is added before it is filled, so its index is the position it takes in
			// _items.
			FactItem factItem = new FactItem(this._items.Count, base.Context);
			this._items.Add(factItem);
			this.FillFactInfo(fact, factItem.Info);
		}
		private void AppendItemWithChild(IPerson child, IRelationship rel, IncludedItemOptions nameOpts, PersonFormatInfo pfi, bool isFirst, BlendedFamilyChildOwner blendedFamilyChildOwner)
		{
			ChildItem child2 = new ChildItem(this._items.Count, blendedFamilyChildOwner, base.Context);
			this._items.Add(child2);
			// Later children get an empty label, which RenderTable leaves as a blank first cell.
			child2.Info.Label = (isFirst ? (GlobalStrings.Children + ":") : "");
			string name = ((System.IFormattable)child).ToString(nameOpts.NameFormatString, pfi);
			PersonFormatUtilities.FormatExtras extras = PersonFormatUtilities.FormatExtras.ExtrasWithHyperlinkToPerson(child);
			child2.Info.Text.AddChunkWithExtras(name, PersonFormatUtilities.ChunkType.ChildName, extras);
		}
		private void AppendNotesForFact(IFact fact)
		{
			INoteContainer noteContainer = fact as INoteContainer;
			if (noteContainer == null)
			{
				return;
			}
			foreach (INote item in noteContainer.Notes.GetAll())
			{
				if (item != null && (!item.IsPrivate || base.Context.ItemsOptions.NotesPrivateInclude))
				{
					// The label is the fact type's name in the current UI culture followed by the
					// Notes string; private notes need NotesPrivateInclude.
					this.AppendNote(fact.Type.ToString(System.Threading.Thread.CurrentThread.CurrentUICulture) + " " + GlobalStrings.Notes, item.Text);
				}
			}
		}
		private void AppendNote(string label, string text)
		{
			// The list is created on first use so that null can keep meaning that no notes were
			// found.
			if (this._noteItems == null)
			{
				this._noteItems = new List<System.Tuple<string, string>>();
			}
			this._noteItems.Add(new System.Tuple<string, string>(label, text));
		}
		private void FillPersonInfo(IPerson person, SingleItemInfo info, string label, IncludedItemOptions nameOptions)
		{
			// A null person leaves the info unchanged, so its label and text stay as they were.
			if (person == null)
			{
				return;
			}
			info.Label = label;
			info.Text.AddChunkWithExtras(ReportUtils.FormatPersonName(person, nameOptions), PersonFormatUtilities.ChunkType.PersonName, PersonFormatUtilities.FormatExtras.ExtrasWithHyperlinkToPerson(person));
		}
		private void FillFactInfo(IFact fact, SingleItemInfo info)
		{
			if (fact == null)
			{
				return;
			}
			IndividualContext context = base.Context;
			// The formatter is cloned so that the short place format set below changes only this
			// copy.
			FactFormatInfo factFormatInfo = (FactFormatInfo)fact.Formatter.Clone();
			if (context.ItemsOptions.FactsUseShortPlaceName)
			{
				factFormatInfo.PlaceFormat = "DN";
			}
			FactTypeID iD = fact.Type.ID;
			// A fact type not found in the included-item lookup is formatted with default
			// IncludedItemOptions.
			if (!context.IncludedItemLookup.TryGetValue(iD, out IncludedItemOptions value))
			{
				value = new IncludedItemOptions();
			}
			info.Label = ReportUtils.GetFormattedFactLabel(fact, value, context.ItemsOptions.FactsUseShortPlaceName);
			info.Text.AddChunk(ReportUtils.FormatFactWithoutLabel(fact, value, factFormatInfo), PersonFormatUtilities.ChunkType.Plain);
			// Citations are registered with the generator before its string for this fact is read
			// and appended as a citation chunk.
			if (this._citations != null)
			{
				this._citations.AddCitationsForFact(fact);
				info.Text.AddChunk(this._citations.GetCitationString((ICitationContainer)fact), PersonFormatUtilities.ChunkType.Citation);
			}
		}
		/// <summary>
		/// Splits the list into runs of consecutive facts with the same type ID and sorts each run
		/// so preferred facts come first; for types [Birth, Residence, Residence(preferred)] the
		/// runs are [Birth] and [Residence, Residence(preferred)], giving Birth,
		/// Residence(preferred), Residence.
		/// </summary>
		private static List<IFact> ArrangePreferredFactsToBeFirst(List<IFact> facts, IFactContainer factContainer)
		{
			List<IFact> list = new List<IFact>();
			IndividualReportFactComparer comparer = new IndividualReportFactComparer(factContainer);
			int iD = (int)facts[0].Type.ID;
			List<IFact> list2 = new List<IFact>();
			foreach (IFact fact in facts)
			{
				if ((int)fact.Type.ID == iD)
				{
					list2.Add(fact);
					continue;
				}
				list2.Sort(comparer);
				list.AddRange(list2);
				list2 = new List<IFact>();
				list2.Add(fact);
				iD = (int)fact.Type.ID;
			}
			// The last run never meets a type change inside the loop, so it is sorted and added
			// here.
			list2.Sort(comparer);
			list.AddRange(list2);
			return list;
		}
	}
}
