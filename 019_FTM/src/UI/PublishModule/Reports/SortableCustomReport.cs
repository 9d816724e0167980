/*
 * Builds a DevExpress report of rows grouped by a primary sort field. Each row prints its primary
 * field label, then its fact details and notes as nested detail bands, and, when citations are
 * included, a sources subreport in the level-1 group footer. InitializeFromOptions sets the
 * divider, sources and clickability flags, and SetupReportSpecificSections later reads them to
 * apply fonts and widths and to remove unused controls. BeforePrint handlers hide repeated primary
 * labels, the first divider and empty fact or note bands. In book mode, GenerateReport builds the
 * document itself and then merges bookmark nodes that share text and page.
 */
using DevExpress.XtraPrinting;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Printing;
using System.Threading.Tasks;
using DevExpress.XtraReports.UI;
using FTM.Shared;
using FTM.UI.PublishModule.Models;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Utilities;
using TaldaTor.Shared.Interfaces;
using FTM.UI.PublishModule.Views.Controls;
using System.Drawing;
using System.Windows.Forms;

namespace FTM.UI.PublishModule.Reports
{
    public class SortableCustomReport : BaseReport
    {
        /// <summary>
        /// When false, SetupReportSpecificSections removes the sources subreport and collapses its
        /// footer.
        /// </summary>
        private bool includeSources;
        /// <summary>
        /// One-shot flag: true until the first divider reaches BeforePrint. Nothing in this class
        /// sets it back to true.
        /// </summary>
        private bool firstDividerEncountered = true;
        /// <summary>
        /// Text of the previously printed primary label, compared against the current one to
        /// suppress repeats.
        /// </summary>
        private string lastDisplayedPrimaryField;
        private bool showDivider;
        /// <summary>
        /// Designer height of the primary label, captured in the constructor. It is used both to
        /// restore the label and to grow or shrink Detail by the same amount.
        /// </summary>
        private readonly int primaryDisplayFieldInitialHeight;
        private bool canEditPersonPrimaryField;
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraReports.UI.XRLine xrLine1;
        private DevExpress.XtraReports.UI.DetailReportBand DetailReport;
        private DevExpress.XtraReports.UI.DetailBand Detail1;
        private DevExpress.XtraReports.UI.XRLabel xrLabelPrimaryField;
        private DevExpress.XtraReports.UI.XRLine xrLineDivider;
        private DevExpress.XtraReports.UI.XRLabel xrLabelFactLabel;
        private DevExpress.XtraReports.UI.XRRichText xrRichTextDisplayableFactText;
        private DevExpress.XtraReports.UI.XRSubreport xrSubreportSources;
        private DevExpress.XtraReports.UI.GroupHeaderBand GroupHeader1;
        private DevExpress.XtraReports.UI.GroupFooterBand GroupFooter1;
        private DevExpress.XtraReports.UI.GroupHeaderBand GroupHeader2;
        private DevExpress.XtraReports.UI.GroupFooterBand GroupFooter2;
        private DevExpress.XtraReports.UI.DetailReportBand DetailReportNotes;
        private DevExpress.XtraReports.UI.DetailBand Detail2;
        private DevExpress.XtraReports.UI.XRLabel xrLabelNoteType;
        private DevExpress.XtraReports.UI.XRRichText xrRichTextNoteText;

        /// <summary>
        /// Key pairing bookmark text with page index, so that DeduplicateBookmarkNodes can spot
        /// nodes that repeat on the same page.
        /// </summary>
        class BookmarkNodeKey
        {
            string text;
            int pageIndex;

            /// <summary>
            /// Keys match when the page indexes are equal and string.Compare, a culture-sensitive
            /// comparison, returns 0 for the texts.
            /// </summary>
            public override bool Equals(object obj)
            {
                BookmarkNodeKey other = obj as BookmarkNodeKey;
                return other.pageIndex == this.pageIndex && string.Compare(this.text, other.text) == 0;
            }

            public string Text
            {
                get { return text; }
                set { text = value; }
            }

            public int PageIndex
            {
                get { return pageIndex; }
                set { pageIndex = value; }
            }

            /// <summary>
            /// XORs both field hashes so that keys which are equal under Equals fall into the same
            /// dictionary bucket.
            /// </summary>
            public override int GetHashCode()
            {
                return this.text.GetHashCode() ^ this.pageIndex.GetHashCode();
            }
        }

        /// <summary>
        /// InitializeComponent must run first, because xrLabelPrimaryField does not exist until it
        /// creates it.
        /// </summary>
        public SortableCustomReport()
        {
            InitializeComponent();
            reportName = "CustomReport";
            Name = PersonReportsResource.PersonReport_B_Custom;
            primaryDisplayFieldInitialHeight = xrLabelPrimaryField.Height;
        }

        /// <summary>
        /// Outside book mode this defers to the base. Otherwise it runs setup, document creation
        /// and bookmark merging in that order, because bookmarks exist only after CreateDocument.
        /// Any exception is swallowed, and a completed task is returned either way.
        /// </summary>
        public override Task GenerateReport()
        {
            if (!inBookMode)
            {
                return base.GenerateReport();
            }
            try
            {
                if (!disposed)
                {
                    SetupReport();
                    CreateDocument();
                    DeduplicateBookmarkNodes();
                }
            }
            catch
            {
            }
            return Task.FromResult(true);
        }

        /// <summary>
        /// Keeps the first bookmark seen for each text and page pair. For example, two "Smith"
        /// nodes on page 3 become one, while "Smith" on pages 3 and 4 stays as two. The survivors
        /// are re-added as new nodes carrying the original text and Pair. Only the top-level
        /// BookmarkNodes collection is scanned.
        /// </summary>
        private void DeduplicateBookmarkNodes()
        {
            Dictionary<BookmarkNodeKey, BookmarkNode> nodeHash = new Dictionary<BookmarkNodeKey, BookmarkNode>();
            foreach (BookmarkNode bookmark in PrintingSystem.Document.BookmarkNodes)
            {
                BookmarkNodeKey key = new BookmarkNodeKey { PageIndex = bookmark.PageIndex, Text = bookmark.Text };
                if (!nodeHash.ContainsKey(key))
                {
                    nodeHash.Add(key, bookmark);
                }
            }
            PrintingSystem.Document.BookmarkNodes.Clear();
            foreach (KeyValuePair<BookmarkNodeKey, BookmarkNode> kvp in nodeHash)
            {
                PrintingSystem.Document.BookmarkNodes.Add(new BookmarkNode(kvp.Value.Text, kvp.Value.Pair));
            }
        }

        public bool CanEditPersonPrimaryField
        {
            set { canEditPersonPrimaryField = value; }
        }

        public bool ShowDivider
        {
            get { return showDivider; }
            set { showDivider = value; }
        }

        public bool IncludeSources
        {
            set { includeSources = value; }
        }

        /// <summary>
        /// Deliberately empty: data arrives through the ReportDataSource setter, which assigns
        /// DataSource directly.
        /// </summary>
        protected override void CreateDataSet()
        {
            return;
        }

        public override object ReportDataSource
        {
            set { DataSource = value; }
        }

        /// <summary>
        /// Looks up text options by key: 10 for the primary label, Report_Body for both rich texts,
        /// and 11 for both type labels. A missing key makes TryGetValue set defaultOptions to its
        /// default value, and that value is passed on.
        /// </summary>
        protected override void SetupReportSpecificSections()
        {
            Charting.Shared.Models.TextOptions defaultOptions;
            fontOptions.TextOptionsDictionary.TryGetValue(10, out defaultOptions);
            ReportUtils.SetControlOptions(xrLabelPrimaryField, defaultOptions, false);
            fontOptions.TextOptionsDictionary.TryGetValue((int)FTM.Charting.Shared.Models.TextType.Report_Body, out defaultOptions);
            ReportUtils.SetControlOptions(xrRichTextDisplayableFactText, defaultOptions, true);
            ReportUtils.SetControlOptions(xrRichTextNoteText, defaultOptions, true);
            fontOptions.TextOptionsDictionary.TryGetValue(11, out defaultOptions);
            ReportUtils.SetControlOptions(xrLabelFactLabel, defaultOptions, false);
            ReportUtils.SetControlOptions(xrLabelNoteType, defaultOptions, false);
            // Without a divider, the label takes the divider's top position and Detail shrinks by
            // the divider's height, so no blank strip remains.
            if (!showDivider)
            {
                //show primary field name if not showing divider
                xrLabelPrimaryField.Top = xrLineDivider.Top;
                xrLineDivider.Visible = false;
                Detail.Controls.Remove(xrLineDivider);
                Detail.Height -= xrLineDivider.Height;
            }

            // Lines and the primary label span the full width. The rich texts subtract their Left
            // offset so that their right edges end at the same width.
            xrLine1.Width = width;
            xrLineDivider.Width = width;
            xrLabelPrimaryField.Width = width;
            xrRichTextDisplayableFactText.Width = width - xrRichTextDisplayableFactText.Left;
            xrRichTextNoteText.Width = width - xrRichTextNoteText.Left;
            // DataSource must be a MultiSortReportItemList here, because its Sources feed the
            // subreport.
            if (includeSources)
            {
                SourcesSubreport sourcesReport = new SourcesSubreport();
                sourcesReport.Init((this.DataSource as MultiSortReportItemList).Sources, width, fontOptions);
                xrSubreportSources.ReportSource = sourcesReport;
            }
            else
            {
                // Removing the control and zeroing the height keeps the level-1 group footer from
                // printing empty space.
                GroupFooter2.Controls.Remove(xrSubreportSources);
                GroupFooter2.Height = 0;
            }
            if (canEditPersonPrimaryField)
            {
                RegisterClickableReportItem(xrLabelPrimaryField);
            }
        }

        /// <summary>
        /// When the row's sort field fact type id is 1, this returns before comparing texts or
        /// updating lastDisplayedPrimaryField, so the label always prints. Otherwise, for texts A,
        /// A, A, B: the first A prints; the second A is cancelled and Detail shrinks by the initial
        /// height; the third A is cancelled with no further shrink, because wasShown is false; B
        /// restores the label height and grows Detail back.
        /// </summary>
        private void xrLabelPrimaryField_BeforePrint(object sender, System.Drawing.Printing.PrintEventArgs e)
        {
			XRLabel topLevelLabel = (XRLabel)sender;
			var rowItem = (SortableReportItem)GetCurrentRow();
			if (rowItem != null && rowItem.PrimarySortField != null && (int)rowItem.PrimarySortField.SortFieldFactTypeId == 1)
			{
				return;
			}
			if (0 == string.Compare(lastDisplayedPrimaryField, topLevelLabel.Text))
            {
                //same as last one, so hide this display field and shrink it
                e.Cancel = true;
                bool wasShown = xrLabelPrimaryField.Height != 0;
                xrLabelPrimaryField.Height = 0;
                if (wasShown)
                {
                    Detail.Height -= primaryDisplayFieldInitialHeight;
                }
            }
            else
            {
                if (xrLabelPrimaryField.Height == 0)
                {
                    Detail.Height += primaryDisplayFieldInitialHeight;
                }
                xrLabelPrimaryField.Height = primaryDisplayFieldInitialHeight;
            }
            lastDisplayedPrimaryField = topLevelLabel.Text;
        }

        /// <summary>
        /// Cancels only the first divider printed. Every later divider prints normally.
        /// </summary>
        private void xrLineDivider_BeforePrint(object sender, System.Drawing.Printing.PrintEventArgs e)
        {
            if (firstDividerEncountered)
            {
                //first one has preceding pagebreak, so hide divider on first one
                e.Cancel = true;
                firstDividerEncountered = false;
            }
        }

        /// <summary>
        /// Must run before SetupReportSpecificSections, which reads these flags. The options object
        /// must be a DividedSectionsReportOptions, and only a sort field fact type id of 1 makes
        /// the primary label clickable.
        /// </summary>
        public override void InitializeFromOptions(BaseReportOptions options, IDataService dataManager)
        {
            base.InitializeFromOptions(options, dataManager);

            showDivider = (options as DividedSectionsReportOptions).ShowDivider;
            includeSources = options.ItemsToIncludeOptions.CitationsInclude;
            //Unlike for other reports, for this report, the primary field needs to be clickable in both directions for Person sorts
            canEditPersonPrimaryField = ((int)options.ItemsToIncludeOptions.PrimarySortField.SortFieldFactTypeId == 1);
        }

        /// <summary>
        /// Suppresses the notes band for rows with an empty Notes list. When the current row is
        /// null, the band prints.
        /// </summary>
        private void Detail2_BeforePrint(object sender, PrintEventArgs e)
        {
            var rowItem = (SortableReportItem) GetCurrentRow();
            if (rowItem != null && rowItem.Notes.Count == 0)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Same rule as the notes band, applied to rows with no DisplayableFactDetails.
        /// </summary>
        private void Detail1_BeforePrint(object sender, PrintEventArgs e)
        {
            var rowItem = (SortableReportItem)GetCurrentRow();
            if (rowItem != null && rowItem.DisplayableFactDetails.Count == 0)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Clears a DarkGray highlight and repaints the preview. It then treats the brick's
        /// bookmark as a PersonID, which is bound from PersonId in the designer. If the lookup
        /// finds a person, it opens that person for editing. Any failure is swallowed.
        /// </summary>
        protected override void EditPersonOnDoubleClick(object sender, PreviewMouseEventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            try
            {
				if (e.Brick.BackColor == Color.DarkGray)
                {
                    e.Brick.BackColor = System.Drawing.Color.Transparent;
                    e.PreviewControl.Invalidate();
                }
				PersonID personID = (PersonID)e.Brick.BookmarkInfo.Bookmark;
				IPerson person = dbManager.People.Get(personID);
                if (null != person)
                {
                    MessagePumper.EditPerson(workItem, person);
                }
            }
            catch
            {
            }
            Cursor.Current = Cursors.WaitCursor;
        }

        /// <summary>
        /// Applies only when the report's Name equals the LDS resource string. In that case the LDS
        /// marker text is stripped from the fact type label before printing.
        /// </summary>
        private void xrLabelFactLabel_BeforePrint(object sender, PrintEventArgs e)
        {
            //If it is an LDS ordinance, we want to remove the extra string indicating it is LDS on the type field
            if (Name == PersonReportsResource.PersonReport_D_LDS)
            {
                XRLabel topLevelLabel = sender as XRLabel;
                if (topLevelLabel != null && topLevelLabel.Text.Contains(GlobalStrings.ReportLabelLDS))
                {
                    topLevelLabel.Text = topLevelLabel.Text.Replace(GlobalStrings.ReportLabelLDS, string.Empty);
                }
            }
        }

        /// <summary>
        /// Disposes the subreport's report source before the subreport control, then clears
        /// DataSource and disposes components before the base report.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (xrSubreportSources != null)
                {
                    if (xrSubreportSources.ReportSource != null)
                    {
                        xrSubreportSources.ReportSource.Dispose();
                    }
                    xrSubreportSources.Dispose();
                    xrSubreportSources.ReportSource = null;
                    xrSubreportSources = null;
                }
                this.DataSource = null;
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
		#region Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SortableCustomReport));
            xrLine1 = new DevExpress.XtraReports.UI.XRLine();
            DetailReport = new DevExpress.XtraReports.UI.DetailReportBand();
            Detail1 = new DevExpress.XtraReports.UI.DetailBand();
            xrLabelFactLabel = new DevExpress.XtraReports.UI.XRLabel();
            xrRichTextDisplayableFactText = new DevExpress.XtraReports.UI.XRRichText();
            xrLabelPrimaryField = new DevExpress.XtraReports.UI.XRLabel();
            xrLineDivider = new DevExpress.XtraReports.UI.XRLine();
            xrSubreportSources = new DevExpress.XtraReports.UI.XRSubreport();
            GroupHeader1 = new DevExpress.XtraReports.UI.GroupHeaderBand();
            GroupFooter1 = new DevExpress.XtraReports.UI.GroupFooterBand();
            GroupHeader2 = new DevExpress.XtraReports.UI.GroupHeaderBand();
            GroupFooter2 = new DevExpress.XtraReports.UI.GroupFooterBand();
            DetailReportNotes = new DevExpress.XtraReports.UI.DetailReportBand();
            Detail2 = new DevExpress.XtraReports.UI.DetailBand();
            xrLabelNoteType = new DevExpress.XtraReports.UI.XRLabel();
            xrRichTextNoteText = new DevExpress.XtraReports.UI.XRRichText();
            ((System.ComponentModel.ISupportInitialize)(this.dataSet)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.xrRichTextDisplayableFactText)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.xrRichTextNoteText)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // 
            // PageHeader
            // 
            this.PageHeader.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrLine1});
            this.PageHeader.StylePriority.UseBackColor = false;
            this.PageHeader.Controls.SetChildIndex(this.xrLabelReportTitle, 0);
            this.PageHeader.Controls.SetChildIndex(this.xrLabelBookHeader, 0);
            this.PageHeader.Controls.SetChildIndex(this.xrLine1, 0);
            // 
            // Detail
            // 
            this.Detail.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrLineDivider,
            this.xrLabelPrimaryField});
            resources.ApplyResources(this.Detail, "Detail");
            this.Detail.KeepTogetherWithDetailReports = true;
            this.Detail.StylePriority.UseBackColor = false;
            // 
            // ReportFooter
            // 
            resources.ApplyResources(this.ReportFooter, "ReportFooter");
            this.ReportFooter.StylePriority.UseBackColor = false;
            // 
            // PageFooter
            // 
            resources.ApplyResources(this.PageFooter, "PageFooter");
            this.PageFooter.StylePriority.UseBackColor = false;
            // 
            // xrLabelReportTitle
            // 
            resources.ApplyResources(this.xrLabelReportTitle, "xrLabelReportTitle");
            // 
            // xrLabelBookFooter
            // 
            this.xrLabelBookFooter.StylePriority.UseBackColor = false;
            this.xrLabelBookFooter.StylePriority.UseFont = false;
            this.xrLabelBookFooter.StylePriority.UseTextAlignment = false;
            // 
            // xrLabelBookHeader
            // 
            this.xrLabelBookHeader.StylePriority.UseTextAlignment = false;
            // 
            // xrLabelPageNumber
            // 
            this.xrLabelPageNumber.StylePriority.UseBackColor = false;
            this.xrLabelPageNumber.StylePriority.UseFont = false;
            this.xrLabelPageNumber.StylePriority.UseTextAlignment = false;
            // 
            // xrLabelDateTime
            // 
            this.xrLabelDateTime.StylePriority.UseFont = false;
            this.xrLabelDateTime.StylePriority.UseTextAlignment = false;
            // 
            // xrLine1
            // 
            this.xrLine1.BorderWidth = 3;
            this.xrLine1.LineWidth = 3;
            resources.ApplyResources(this.xrLine1, "xrLine1");
            this.xrLine1.Name = "xrLine1";
            // 
            // DetailReport
            // 
            this.DetailReport.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.Detail1});
            this.DetailReport.DataMember = "DisplayableFactDetails";
            this.DetailReport.Level = 0;
            this.DetailReport.Name = "DetailReport";
            // 
            // Detail1
            // 
            this.Detail1.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrLabelFactLabel,
            this.xrRichTextDisplayableFactText});
            resources.ApplyResources(this.Detail1, "Detail1");
            this.Detail1.Name = "Detail1";
            this.Detail1.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.Detail1_BeforePrint);
            // 
            // xrLabelFactLabel
            // 
            this.xrLabelFactLabel.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "DisplayableFactDetails.Type")});
            resources.ApplyResources(this.xrLabelFactLabel, "xrLabelFactLabel");
            this.xrLabelFactLabel.Name = "xrLabelFactLabel";
            this.xrLabelFactLabel.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrLabelFactLabel.StylePriority.UseTextAlignment = false;
            this.xrLabelFactLabel.BeforePrint += new System.Drawing.Printing.PrintEventHandler(xrLabelFactLabel_BeforePrint);
            // 
            // xrRichTextDisplayableFactText
            // 
            this.xrRichTextDisplayableFactText.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Rtf", null, "DisplayableFactDetails.Text"),
            new DevExpress.XtraReports.UI.XRBinding("Bookmark", null, "PersonId")});
            resources.ApplyResources(this.xrRichTextDisplayableFactText, "xrRichTextDisplayableFactText");
            this.xrRichTextDisplayableFactText.Name = "xrRichTextDisplayableFactText";
            this.xrRichTextDisplayableFactText.SerializableRtfString = resources.GetString("xrRichTextDisplayableFactText.SerializableRtfString");
            this.xrRichTextDisplayableFactText.StylePriority.UseBackColor = false;
            // 
            // xrLabelPrimaryField
            // 
            this.xrLabelPrimaryField.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "DisplayableField"),
            new DevExpress.XtraReports.UI.XRBinding("Bookmark", null, "PersonId")});
            resources.ApplyResources(this.xrLabelPrimaryField, "xrLabelPrimaryField");
            this.xrLabelPrimaryField.Name = "xrLabelPrimaryField";
            this.xrLabelPrimaryField.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrLabelPrimaryField.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrLabelPrimaryField_BeforePrint);
            // 
            // xrLineDivider
            // 
            this.xrLineDivider.BorderWidth = 3;
            resources.ApplyResources(this.xrLineDivider, "xrLineDivider");
            this.xrLineDivider.LineStyle = System.Drawing.Drawing2D.DashStyle.Dot;
            this.xrLineDivider.Name = "xrLineDivider";
            this.xrLineDivider.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrLineDivider_BeforePrint);
            // 
            // xrSubreportSources
            // 
            resources.ApplyResources(this.xrSubreportSources, "xrSubreportSources");
            this.xrSubreportSources.Name = "xrSubreportSources";
            // 
            // GroupHeader1
            // 
            resources.ApplyResources(this.GroupHeader1, "GroupHeader1");
            this.GroupHeader1.Name = "GroupHeader1";
            // 
            // GroupFooter1
            // 
            resources.ApplyResources(this.GroupFooter1, "GroupFooter1");
            this.GroupFooter1.Name = "GroupFooter1";
            // 
            // GroupHeader2
            // 
            resources.ApplyResources(this.GroupHeader2, "GroupHeader2");
            this.GroupHeader2.Level = 1;
            this.GroupHeader2.Name = "GroupHeader2";
            // 
            // GroupFooter2
            // 
            this.GroupFooter2.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrSubreportSources});
            resources.ApplyResources(this.GroupFooter2, "GroupFooter2");
            this.GroupFooter2.Level = 1;
            this.GroupFooter2.Name = "GroupFooter2";
            // 
            // DetailReportNotes
            // 
            this.DetailReportNotes.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.Detail2});
            this.DetailReportNotes.DataMember = "Notes";
            this.DetailReportNotes.Level = 1;
            this.DetailReportNotes.Name = "DetailReportNotes";
            // 
            // Detail2
            // 
            this.Detail2.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrLabelNoteType,
            this.xrRichTextNoteText});
            resources.ApplyResources(this.Detail2, "Detail2");
            this.Detail2.Name = "Detail2";
            this.Detail2.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.Detail2_BeforePrint);
            // 
            // xrLabelNoteType
            // 
            this.xrLabelNoteType.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "Notes.NoteTypeText")});
            resources.ApplyResources(this.xrLabelNoteType, "xrLabelNoteType");
            this.xrLabelNoteType.Name = "xrLabelNoteType";
            this.xrLabelNoteType.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrLabelNoteType.StylePriority.UseBackColor = false;
            this.xrLabelNoteType.StylePriority.UseTextAlignment = false;
            // 
            // xrRichTextNoteText
            // 
            this.xrRichTextNoteText.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Rtf", null, "Notes.NoteText")});
            resources.ApplyResources(this.xrRichTextNoteText, "xrRichTextNoteText");
            this.xrRichTextNoteText.Name = "xrRichTextNoteText";
            this.xrRichTextNoteText.SerializableRtfString = resources.GetString("xrRichTextNoteText.SerializableRtfString");
            // 
            // SortableCustomReport
            // 
            this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.PageHeader,
            this.Detail,
            this.ReportFooter,
            this.PageFooter,
            this.DetailReport,
            this.GroupHeader1,
            this.GroupFooter1,
            this.GroupHeader2,
            this.GroupFooter2,
            this.DetailReportNotes,
            this.topMarginBand1,
            this.bottomMarginBand1});
            this.Version = "12.2";
            this.Controls.SetChildIndex(this.bottomMarginBand1, 0);
            this.Controls.SetChildIndex(this.topMarginBand1, 0);
            this.Controls.SetChildIndex(this.DetailReportNotes, 0);
            this.Controls.SetChildIndex(this.GroupFooter2, 0);
            this.Controls.SetChildIndex(this.GroupHeader2, 0);
            this.Controls.SetChildIndex(this.GroupFooter1, 0);
            this.Controls.SetChildIndex(this.GroupHeader1, 0);
            this.Controls.SetChildIndex(this.DetailReport, 0);
            this.Controls.SetChildIndex(this.PageFooter, 0);
            this.Controls.SetChildIndex(this.ReportFooter, 0);
            this.Controls.SetChildIndex(this.Detail, 0);
            this.Controls.SetChildIndex(this.PageHeader, 0);
            ((System.ComponentModel.ISupportInitialize)(this.dataSet)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.xrRichTextDisplayableFactText)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.xrRichTextNoteText)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();

        }
        #endregion

    }
}
