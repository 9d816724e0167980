/*
 * Produces the relationship report data and its non-table document layout. LoadItemsSource resets
 * the state and runs a RelationshipReportDocument with this source as its processor. The Write
 * methods fill in the header text and a list of prototypes, and any civil and canonical law
 * prototype is appended after the rest. Items are created from the prototypes by index on demand,
 * so loading must come before counting, creating or indexing. RenderDocumentNoTable lays each
 * person pair out as bordered boxes in a table of five or seven columns, with AddPersonInfo
 * filling one row of one box.
 */
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using FTM.BaseWPF.Reports.Document;
using FTM.Charting.Shared.Models;
using FTM.Data;
using FTM.Reports;
using FTM.Shared;
using FTM.Themes;
using FTM.UI.PublishModule.Models;
using FTM.UI.PublishModule.Models.Reports;
using FTM.UI.PublishModule.Utilities;
using TaldaTor.Shared;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;

using TableColumnWidth = FTM.BaseWPF.Reports.Document.TableColumnWidth;

namespace FTM.Workspace.Publish.Reports.RelationshipView
{
   public class RelationshipViewSource : BaseReportSource<RelationshipViewContext>, RelationshipReportDocument.IProcessor
   {
      /// <summary>
      /// Null until LoadItemsSource runs; ItemsCountImpl reports 0 in that state.
      /// </summary>
      private List<RelationshipViewBasePrototype> _prototypes;
      /// <summary>
      /// Held aside while the document is generated and added to the list only at the end, so when
      /// present it is the last item.
      /// </summary>
      private RelationshipViewCivilCanonPrototype _civilCanonProto;

      /// <summary>
      /// Set by WriteRelationshipText; stays null when that method's edition and language condition
      /// is false.
      /// </summary>
      private string _headerText;

      protected internal const string STYLE_NAME_KINSHIP = "FTM Kinship Info";

      protected internal readonly ParagraphStyleID STYLE_ID_KINSHIP = new ParagraphStyleID("KinshipParagraph");

      /// <summary>
      /// Widths in points of the thumbnail column and of the "b:"/"d:" label column; the image
      /// itself is drawn 4 points smaller than its column, i.e. 38 points.
      /// </summary>
      private const double kIconSize = 42, kLabelWidth = 32;

      public RelationshipViewSource(RelationshipViewContext ctx)
         : base(ctx)
      {
         // отдельный хэдер, нужный для выделения тэгом в конкретное таблице
         AddTableHeader("Header", "HeaderItem");
      }

      protected override int ItemsCountImpl => _prototypes?.Count ?? 0;

      protected override ReportDataItem CreateItemAtIndexImpl(int idx)
      {
         return _prototypes[idx].CreateItem(idx, Context);
      }

      protected override void LoadItemsSource(object src, CancellationToken token)
      {
         // All three fields are reset so a reload keeps no rows, header or civil/canon data from
         // the previous run.
         base.LoadItemsSource(src, token);
         _prototypes = new List<RelationshipViewBasePrototype>();
         _civilCanonProto = null;
         _headerText = null;
         // группы с отношениями
         RelationshipReportDocument doc = new RelationshipReportDocument(Context);
         doc.GenerateData(this, token);
         // civil and canonical law relations
         if (_civilCanonProto != null) _prototypes.Add(_civilCanonProto);
      }

      #region Implementation of IProcessor

      public override ReportTableHeader CreateTableHeader(string headerId, bool firstTime, bool firstOnPage)
      {
         // Only the header registered in the constructor uses the generated text; any other ID
         // goes to the base.
         if (headerId == "Header")
            return new ReportTableHeader(_headerText, firstTime, firstOnPage, Context);
         return base.CreateTableHeader(headerId, firstTime, firstOnPage);
      }

      public void WriteCivilCanon(string civil, string canon)
      {
         // Each call replaces the previous prototype, so only the last civil/canon pair is shown.
         _civilCanonProto = new RelationshipViewCivilCanonPrototype(civil, canon);
      }

      public void WriteRelationshipText(IPerson fromPerson, IPerson toPerson, IncludedItemOptions nameOptions, IKinship kinship)
      {
         // When this condition is false, the header text is not set and keeps the null from the
         // reset in LoadItemsSource.
         if (!InstallerLib.RegistryManager.IsStarterEdition || Shared.Utils.CurrentLangIsEnglish("en") || Shared.Utils.CurrentLangIsEnglish("de"))
         {
            // Compares by ID to pick the wording: the same person gives the self text, no kinship
            // gives the unrelated text, and otherwise the related text names toPerson first, then
            // the kinship, then fromPerson.
            if (fromPerson.ID == toPerson.ID)
               _headerText = string.Format(GlobalStrings.RelationshipReport_TypeSelf,
                  ReportUtils.FormatPersonName(fromPerson, nameOptions),
                  ReportUtils.FormatPersonName(toPerson, nameOptions));
            else if (kinship == null)
               _headerText = string.Format(GlobalStrings.RelationshipReport_TypeUnrelated,
                  ReportUtils.FormatPersonName(fromPerson, nameOptions),
                  ReportUtils.FormatPersonName(toPerson, nameOptions));
            else
               _headerText = string.Format(GlobalStrings.RelationshipReport_TypeRelated,
                  ReportUtils.FormatPersonName(toPerson, nameOptions),
                  kinship,
                  ReportUtils.FormatPersonName(fromPerson, nameOptions));
         }
      }

      public void WriteRootPersons(IPerson person1, IPerson person2, string general, IncludedItemOptions nameOptions,
         FactFormatInfo ffi)
      {
         // The root pair shares one general text, whereas WritePersonPair takes one per person.
         // Prototypes are added in call order, which becomes the row order.
         RelationshipViewItemPrototype proto = new RelationshipViewItemPrototype(person1, person2, general, nameOptions, ffi);
         _prototypes.Add(proto);
      }

      public void WritePersonPair(IPerson person1, string general1, IPerson person2, string general2, 
         IncludedItemOptions nameOptions, FactFormatInfo ffi)
      {
         RelationshipViewItemPrototype proto = new RelationshipViewItemPrototype(person1, general1, person2, general2, nameOptions, ffi);
         _prototypes.Add(proto);
      }

      #endregion

      internal override bool TryIndexPersons(IBaseReportRenderContext brrc)
      {
         // Every prototype gets a chance to index its persons; the method reports true regardless.
         foreach (RelationshipViewBasePrototype proto in _prototypes)
            proto.TryIndexPersons(brrc);
         return true;
      }

      internal override void SetupDocumentPart(IDocumentPart part, IReportDocumentSetupCallbacks callbacks)
      {
         base.SetupDocumentPart(part, callbacks);
         // header style
         IParagraphStyle headerStyle = part.GetParagraphStyle(STYLE_ID_DEFAULT_HEADER);
         // Only the last border argument is given, with width 1.0; the first three are passed as
         // null.
         headerStyle.ParagraphFormat.SetBorders(null, null, null, 1.0);
         // kinship style
         IParagraphStyle nameStyle = part.GetParagraphStyle(STYLE_ID_KINSHIP);
         // The kinship style inherits the default paragraph style and differs only by its name and
         // its 8/2 margins.
         nameStyle.SetBasedOn(STYLE_ID_DEFAULT_PAR);
         nameStyle.SetName(STYLE_NAME_KINSHIP);
         nameStyle.ParagraphFormat.SetMargins(8, 2);
      }

      protected override void RenderDocumentNoTable(IDocumentContentRenderer renderer, IDocumentRenderContext renderContext)
      {
         bool showThumbs = Context.ShowThumbnail;
         // With thumbnails there are seven columns: icon, label, name, a 30-point gap, then icon,
         // label, name. Without thumbnails the icon columns drop out, giving five. timeDelta is
         // the first column of the second person (4 or 3), so timeDelta - 1 is the gap column.
         // nameImageCols is the width of one person's block.
         int nrCols = showThumbs ? 7 : 5;
         int timeDelta = showThumbs ? 4 : 3;
         int nameImageCols = showThumbs ? 3 : 2;
         /*
       * ПЕРВАЯ ГРАФА
       * ПРВЫЙ         ||  <-- об  -->  ||     ВТОРОЙ
       *                    <-- дт..--> 
       */
         using (ITable table = renderer.AddTable(nrCols))
         {
            table.SetWidth(100.0, SizeUnit.Percent);
            if (showThumbs)
               table.SetColumnWidths(
              TableColumnWidth.FromPoints(kIconSize), TableColumnWidth.FromPoints(kLabelWidth), TableColumnWidth.FromStar(1),
              TableColumnWidth.FromPoints(30),
              TableColumnWidth.FromPoints(kIconSize), TableColumnWidth.FromPoints(kLabelWidth), TableColumnWidth.FromStar(1));
            else
               table.SetColumnWidths(
              TableColumnWidth.FromPoints(kLabelWidth), TableColumnWidth.FromStar(1),
              TableColumnWidth.FromPoints(30),
              TableColumnWidth.FromPoints(kLabelWidth), TableColumnWidth.FromStar(1));
            table.SetCellsPadding(2, 1, 2, 1);
            using (ITableRow row = table.AppendTableHeader())
            {
               ITableCell cell = row.CellAtIndex(0);
               // The header cell spans every column and shows the text gathered while loading.
               cell.SetSpans(nrCols, 1);
               cell.AddParagraphText(_headerText, STYLE_ID_DEFAULT_PAR);
            }
            int nrItems = ItemsCount;
            for (int idx = 0; idx < nrItems; idx++)
            {
               // Prototypes that don't make a RelationshipViewItem add no rows here, but progress
               // is still reported for their index.
               RelationshipViewItem item = CreateItemAtIndex(idx) as RelationshipViewItem;
               if (item != null)
               {
                  /*
                * Row[0]: general for person1 + general for person2
                */
                  using (ITableRow row = table.AppendRow())
                  {
                     ITableCell cell = row.CellAtIndex(0);
                     // Each general text spans its person's block, starting at column 0 or at
                     // column timeDelta.
                     cell.SetSpans(nameImageCols, 1);
                     cell.AddParagraphText(item.General1, STYLE_ID_KINSHIP);
                     cell = row.CellAtIndex(timeDelta);
                     cell.SetSpans(nameImageCols, 1);
                     cell.AddParagraphText(item.General2, STYLE_ID_KINSHIP);
                  }
                  /*
                * Row[1]: person1.Name + person2.Name
                * Row[2]: birth date and place + ditto
                * Row[3]: death date and place + ditto
                */
                  RectSide allowedTopBorders = RectSide.Left | RectSide.Top | RectSide.Bottom, allowedBottomBorders = RectSide.Top | RectSide.Right | RectSide.Bottom;
                  // For the root pair, the left box drops its right side and the right box its
                  // left side. The two are joined by the lines drawn on the gap column in the first
                  // and last rows. Other pairs get closed boxes.
                  if (!item.IsTop)
                     allowedBottomBorders = allowedTopBorders = RectSide.Left | RectSide.Top | RectSide.Right | RectSide.Bottom;
                  // Row order matters: AddPersonInfo draws the name and top edge at row 0, the
                  // birth line at row 1 and the closing bottom edge at row 2.
                  using (ITableRow row = table.AppendRow())
                  {
                     if (item.IsTop)
                        row.CellAtIndex(timeDelta - 1).SetBorder(RectSide.Top, 1.0, kHeaderBorderColor);
                     AddPersonInfo(row, 0, 0, allowedTopBorders, item.Info1, renderContext);
                     AddPersonInfo(row, 0, timeDelta, allowedBottomBorders, item.Info2, renderContext);
                  }
                  using (ITableRow row = table.AppendRow())
                  {
                     AddPersonInfo(row, 1, 0, allowedTopBorders, item.Info1, renderContext);
                     AddPersonInfo(row, 1, timeDelta, allowedBottomBorders, item.Info2, renderContext);
                  }
                  using (ITableRow row = table.AppendRow())
                  {
                     if (item.IsTop)
                        row.CellAtIndex(timeDelta - 1).SetBorder(RectSide.Bottom, 1.0, kHeaderBorderColor);
                     AddPersonInfo(row, 2, 0, allowedTopBorders, item.Info1, renderContext);
                     AddPersonInfo(row, 2, timeDelta, allowedBottomBorders, item.Info2, renderContext);
                  }
               }
               EvalRenderProgress(idx, false, renderContext);
            }
         }
      }

      private void AddPersonInfo(ITableRow row, int rowIdx, int colStart, RectSide allowedBorders, RelationshipViewItem.PersonInfo info, IDocumentRenderContext renderContext)
      {
         // A blank name leaves this side of the row empty, borders included, so a missing person
         // draws no box.
         if (string.IsNullOrWhiteSpace(info.Name)) return;

         bool hasThumb = Context.ShowThumbnail;
         // The self person's box is drawn with a thicker 1.5 line.
         double borderWidth = info.IsSelf ? 1.5 : 1.0;
         switch (rowIdx)
         {
            case 0:
               if (hasThumb)
               {
                  // 1. Picture : Name
                  ITableCell cell = row.CellAtIndex(colStart++);
                  // With thumbnails the image cell covers one column and all three person rows;
                  // colStart then moves on to the label column.
                  cell.SetSpans(1, 3);
                  cell.SetBorder((RectSide.Left | RectSide.Top | RectSide.Bottom) & allowedBorders, borderWidth, kHeaderBorderColor);
                  using (IParagraph par = cell.AddParagraph(STYLE_ID_DEFAULT_PAR))
                     par.AddImage(info.ImageInfo, kIconSize - 4.0, null);
               }
               ITableCell cell2 = row.CellAtIndex(colStart);
               cell2.SetSpans(2, 1);
               // The name cell spans the label and name columns. It takes the left side only
               // without a thumbnail, since otherwise the image cell carries it. Masking with
               // allowedBorders removes the side facing the other person for the root pair.
               cell2.SetBorder((RectSide.Top | RectSide.Right | (hasThumb ? RectSide.None : RectSide.Left)) & allowedBorders, borderWidth, kHeaderBorderColor);
               using (IParagraph par = cell2.AddParagraph(STYLE_ID_DEFAULT_HEADER))
               {
                  par.AddText(info.Name);
                  // Persons are indexed only when the render context supports it.
                  if (renderContext is IBaseReportRenderContext brrc)
                     brrc.ProcessPersonIndex(par, info.PersonID);
               }
               break;
            case 1:
            {
               bool hasBirthDate = !string.IsNullOrWhiteSpace(info.BirthDate), hasBirthPlace = !string.IsNullOrWhiteSpace(info.BirthPlace);
               bool hasBirthFact = hasBirthDate || hasBirthPlace;
               ITableCell cell = row.CellAtIndex(colStart);
               // Beside the spanned image cell, only the box's left and right sides are drawn in
               // this row. For example, for the second person with thumbnails, column 4 gets the
               // left side and column 6 the right.
               cell.SetBorder(RectSide.Left & allowedBorders, borderWidth, kHeaderBorderColor);
               cell = row.CellAtIndex(colStart + (hasThumb ? 2 : 1));
               cell.SetBorder(RectSide.Right & allowedBorders, borderWidth, kHeaderBorderColor);
               if (hasBirthFact)
               {
                  // With thumbnails the label moves past the image column, e.g. from 4 to 5, with
                  // the value in 6. Date and place go into that one cell as separate paragraphs.
                  if (hasThumb)
                     colStart++;
                  cell = row.CellAtIndex(colStart);
                  cell.AddParagraphText(Localized.Get("b:"), STYLE_ID_DEFAULT_LABEL);
                  cell = row.CellAtIndex(colStart + 1);
                  if (hasBirthDate)
                     cell.AddParagraphText(info.BirthDate, STYLE_ID_DEFAULT_PAR);
                  if (hasBirthPlace)
                     cell.AddParagraphText(info.BirthPlace, STYLE_ID_DEFAULT_PAR);
               }
            }
               break;
            case 2:
            {
               bool hasDeathDate = !string.IsNullOrWhiteSpace(info.DeathDate), hasDeathPlace = !string.IsNullOrWhiteSpace(info.DeathPlace);
               bool hasDeathFact = hasDeathDate || hasDeathPlace;
               int nrCols = hasThumb ? 3 : 2;
               // For example, for the first person without thumbnails this marks cells 0 and 1:
               // bottom and left on 0, bottom and right on 1.
               for (int i = 0; i < nrCols; i++)
               {
                  ITableCell cell = row.CellAtIndex(colStart + i);
                  RectSide side = RectSide.Bottom;
                  if (i == 0)
                     side |= RectSide.Left;
                  else if (i == nrCols - 1)
                     side |= RectSide.Right;
                  // Every cell in this last row gets the bottom side, closing the box.
                  cell.SetBorder(side & allowedBorders, borderWidth, kHeaderBorderColor);
               }
               if (hasDeathFact)
               {
                  // Same column shift as in the birth row.
                  if (hasThumb)
                     colStart++;
                  ITableCell cell = row.CellAtIndex(colStart);
                  cell.AddParagraphText(Localized.Get("d:"), STYLE_ID_DEFAULT_LABEL);
                  cell = row.CellAtIndex(colStart + 1);
                  if (hasDeathDate)
                     cell.AddParagraphText(info.DeathDate, STYLE_ID_DEFAULT_PAR);
                  if (hasDeathPlace)
                     cell.AddParagraphText(info.DeathPlace, STYLE_ID_DEFAULT_PAR);
               }
            }
               break;
         }
      }
   }
}
