/*
 * Lays out a genealogy report: people from the tabRegistry table are grouped by generation, then
 * person, then spouse, then child, and a numbered source list comes from the tabSource table.
 * InitializeComponent builds the band tree and its data bindings. SetupReportSpecificSections
 * applies the fonts and widths from the options. The BeforePrint handlers then reformat each row
 * as it prints. sourceCount, lastGeneration and isFirstSourceHeader carry state from one printed
 * row to the next, so the output depends on print order and on using a fresh instance for each
 * run.
 */
using System;
using System.Collections.Generic;

using System.Drawing;
using System.Drawing.Printing;

using System.ComponentModel;

using System.Windows.Forms;

using DevExpress.XtraReports.UI;

using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using FTM.Shared;
using FTM.Charting;
using FTM.Charting.Shared.Models;
using FTM.UI.PublishModule.Utilities;
using FTM.UI.PublishModule.Models.ReportOptions;

namespace FTM.UI.PublishModule.Reports
{
    /// <summary>
    /// Base class for the genealogy reports.
    /// </summary>
    public class BaseGenealogyReport : BaseReport
    {
        #region ---------- Protected form variables ----------

        protected int order = 0;
        /// <summary>
        /// The root person of the genealogy
        /// </summary>
        protected IPerson person;
        /// <summary>
        /// People to be included in the genealogy
        /// </summary>
        protected List<IRelationship> relationshipList;
        protected bool showShortBio = false;
        /// <summary>
        /// Starts at 1 because xrXRefSource_BeforePrint reads the value and then increments it, so
        /// the first source prints as 1.
        /// </summary>
        protected int sourceCount = 1;
        #endregion

        /// <summary>
        /// Holds the last formatted generation heading, so a heading repeated for the same
        /// generation can be marked as a continuation.
        /// </summary>
        private string lastGeneration = string.Empty;
        protected XRLine xrLineTitle;
        protected XRLabel xrDataGeneration;
        protected XRLabel xrLabelChildNo;
        protected XRLabel xrLabelPersonNo;
        protected DetailReportBand DetailReportPeople;
        protected DetailBand DetailPerson;
        protected GroupHeaderBand GroupHeaderChild;
        protected GroupHeaderBand GroupHeaderSpouse;
        protected GroupHeaderBand GroupHeaderPerson;
        protected DetailReportBand DetailReportSources;
        protected DetailBand DetailSource;
        protected GroupHeaderBand GroupHeaderGeneration;
        protected GroupFooterBand GroupFooterChild;
        protected GroupFooterBand GroupFooterSpouse;
        protected GroupFooterBand GroupFooterPerson;
        protected GroupFooterBand GroupFooterGeneration;
        protected GroupHeaderBand GroupHeaderSource;
        private XRPictureBox xrPictureBox1;
        protected XRLabel xrXRefSource;
        protected XRRichText xrDataSource;
        protected XRRichText xrLabelPersonBio;
        protected XRLabel xrLabelSources;
        protected XRRichText xrRichTextNotes;
        /// <summary>
        /// Stays 99 unless the NumberGenerations setter or InitializeFromOptions replaces it.
        /// </summary>
        protected int numberGenerations = 99;

        public BaseGenealogyReport()
        {
            InitializeComponent();
            reportName = "BaseGenealogyReport";
        }

        public IPerson Person
        {
            set { person = value; }
        }
        public int NumberGenerations
        {
            set { numberGenerations = value; }
        }
        public List<IRelationship> RelationshipList
        {
            get { return relationshipList; }
            set { relationshipList = value; }
        }
        public bool ShowShortBio
        {
            set { showShortBio = value; }
        }
       
        /// <summary>
        /// Inside DetailReportPeople the group levels nest Generation (3) outside Person (2),
        /// Spouse (1) and Child (0). Child numbers sort descending. The Tag of each person control
        /// is bound to colType, and the handlers parse it as the generation number.
        /// </summary>
        void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BaseGenealogyReport));
            this.xrLabelChildNo = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabelPersonNo = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLineTitle = new DevExpress.XtraReports.UI.XRLine();
            this.xrDataGeneration = new DevExpress.XtraReports.UI.XRLabel();
            this.DetailReportPeople = new DevExpress.XtraReports.UI.DetailReportBand();
            this.DetailPerson = new DevExpress.XtraReports.UI.DetailBand();
            this.xrPictureBox1 = new DevExpress.XtraReports.UI.XRPictureBox();
            this.xrRichTextNotes = new DevExpress.XtraReports.UI.XRRichText();
            this.xrLabelPersonBio = new DevExpress.XtraReports.UI.XRRichText();
            this.GroupHeaderChild = new DevExpress.XtraReports.UI.GroupHeaderBand();
            this.GroupHeaderSpouse = new DevExpress.XtraReports.UI.GroupHeaderBand();
            this.GroupHeaderPerson = new DevExpress.XtraReports.UI.GroupHeaderBand();
            this.GroupHeaderGeneration = new DevExpress.XtraReports.UI.GroupHeaderBand();
            this.GroupFooterChild = new DevExpress.XtraReports.UI.GroupFooterBand();
            this.GroupFooterSpouse = new DevExpress.XtraReports.UI.GroupFooterBand();
            this.GroupFooterPerson = new DevExpress.XtraReports.UI.GroupFooterBand();
            this.GroupFooterGeneration = new DevExpress.XtraReports.UI.GroupFooterBand();
            this.DetailReportSources = new DevExpress.XtraReports.UI.DetailReportBand();
            this.DetailSource = new DevExpress.XtraReports.UI.DetailBand();
            this.xrXRefSource = new DevExpress.XtraReports.UI.XRLabel();
            this.xrDataSource = new DevExpress.XtraReports.UI.XRRichText();
            this.GroupHeaderSource = new DevExpress.XtraReports.UI.GroupHeaderBand();
            this.xrLabelSources = new DevExpress.XtraReports.UI.XRLabel();
            ((System.ComponentModel.ISupportInitialize)(this.dataSet)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.xrRichTextNotes)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.xrLabelPersonBio)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.xrDataSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // 
            // PageHeader
            // 
            this.PageHeader.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrLineTitle});
            this.PageHeader.StylePriority.UseBackColor = false;
            this.PageHeader.Controls.SetChildIndex(this.xrLabelReportTitle, 0);
            this.PageHeader.Controls.SetChildIndex(this.xrLabelBookHeader, 0);
            this.PageHeader.Controls.SetChildIndex(this.xrLineTitle, 0);
            // 
            // Detail
            // 
            resources.ApplyResources(this.Detail, "Detail");
            this.Detail.KeepTogether = true;
            this.Detail.StylePriority.UseBackColor = false;
            // 
            // PageFooter
            // 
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
            // xrLabelChildNo
            // 
            resources.ApplyResources(this.xrLabelChildNo, "xrLabelChildNo");
            this.xrLabelChildNo.CanShrink = true;
            this.xrLabelChildNo.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabRegistry.colChildNo"),
            new DevExpress.XtraReports.UI.XRBinding("Tag", null, "tabRegistry.colType")});
            this.xrLabelChildNo.Name = "xrLabelChildNo";
            this.xrLabelChildNo.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrLabelChildNo.StylePriority.UseBackColor = false;
            // 
            // xrLabelPersonNo
            // 
            resources.ApplyResources(this.xrLabelPersonNo, "xrLabelPersonNo");
            this.xrLabelPersonNo.CanShrink = true;
            this.xrLabelPersonNo.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabRegistry.colPersonNo"),
            new DevExpress.XtraReports.UI.XRBinding("Tag", null, "tabRegistry.colType")});
            this.xrLabelPersonNo.Name = "xrLabelPersonNo";
            this.xrLabelPersonNo.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrLabelPersonNo.StylePriority.UseBackColor = false;
            // 
            // xrLineTitle
            // 
            this.xrLineTitle.BorderWidth = 3;
            this.xrLineTitle.LineWidth = 3;
            resources.ApplyResources(this.xrLineTitle, "xrLineTitle");
            this.xrLineTitle.Name = "xrLineTitle";
            // 
            // xrDataGeneration
            // 
            resources.ApplyResources(this.xrDataGeneration, "xrDataGeneration");
            this.xrDataGeneration.Borders = DevExpress.XtraPrinting.BorderSide.Bottom;
            this.xrDataGeneration.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabRegistry.colGeneration")});
            this.xrDataGeneration.Name = "xrDataGeneration";
            this.xrDataGeneration.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrDataGeneration.StylePriority.UseBackColor = false;
            this.xrDataGeneration.StylePriority.UseBorderColor = false;
            this.xrDataGeneration.Tag = "Generation {0}";
            // 
            // DetailReportPeople
            // 
            this.DetailReportPeople.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.DetailPerson,
            this.GroupHeaderChild,
            this.GroupHeaderSpouse,
            this.GroupHeaderPerson,
            this.GroupHeaderGeneration,
            this.GroupFooterChild,
            this.GroupFooterSpouse,
            this.GroupFooterPerson,
            this.GroupFooterGeneration});
            this.DetailReportPeople.DataSource = this.dataSet;
            this.DetailReportPeople.Level = 1;
            this.DetailReportPeople.Name = "DetailReportPeople";
            // 
            // DetailPerson
            // 
            this.DetailPerson.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrPictureBox1,
            this.xrRichTextNotes,
            this.xrLabelPersonBio,
            this.xrLabelPersonNo,
            this.xrLabelChildNo});
            resources.ApplyResources(this.DetailPerson, "DetailPerson");
            this.DetailPerson.Name = "DetailPerson";
            this.DetailPerson.StylePriority.UseBackColor = false;
            // 
            // xrPictureBox1
            // 
            this.xrPictureBox1.Borders = ((DevExpress.XtraPrinting.BorderSide)((DevExpress.XtraPrinting.BorderSide.Left | DevExpress.XtraPrinting.BorderSide.Top)
            | DevExpress.XtraPrinting.BorderSide.Right));
            resources.ApplyResources(this.xrPictureBox1, "xrPictureBox1");
            this.xrPictureBox1.Name = "xrPictureBox1";
            this.xrPictureBox1.StylePriority.UseBorders = false;
            // 
            // xrRichTextNotes
            // 
            resources.ApplyResources(this.xrRichTextNotes, "xrRichTextNotes");
            this.xrRichTextNotes.CanShrink = true;
            this.xrRichTextNotes.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Tag", null, "tabRegistry.colType"),
            new DevExpress.XtraReports.UI.XRBinding("Rtf", null, "tabRegistry.colPersonNotes")});
            this.xrRichTextNotes.Name = "xrRichTextNotes";
            this.xrRichTextNotes.StylePriority.UseBackColor = false;
            // 
            // xrLabelPersonBio
            // 
            resources.ApplyResources(this.xrLabelPersonBio, "xrLabelPersonBio");
            this.xrLabelPersonBio.CanShrink = true;
            this.xrLabelPersonBio.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Rtf", null, "tabRegistry.colPersonBio"),
            new DevExpress.XtraReports.UI.XRBinding("Tag", null, "tabRegistry.colType"),
            new DevExpress.XtraReports.UI.XRBinding("Bookmark", null, "tabRegistry.PersonIds")});
            this.xrLabelPersonBio.KeepTogether = true;
            this.xrLabelPersonBio.Name = "xrLabelPersonBio";
            this.xrLabelPersonBio.StylePriority.UseBackColor = false;
            // 
            // GroupHeaderChild
            // 
            this.GroupHeaderChild.GroupFields.AddRange(new DevExpress.XtraReports.UI.GroupField[] {
            new DevExpress.XtraReports.UI.GroupField("colChildNo", DevExpress.XtraReports.UI.XRColumnSortOrder.Descending)});
            resources.ApplyResources(this.GroupHeaderChild, "GroupHeaderChild");
            this.GroupHeaderChild.Name = "GroupHeaderChild";
            // 
            // GroupHeaderSpouse
            // 
            this.GroupHeaderSpouse.GroupFields.AddRange(new DevExpress.XtraReports.UI.GroupField[] {
            new DevExpress.XtraReports.UI.GroupField("colSpouseNo", DevExpress.XtraReports.UI.XRColumnSortOrder.Ascending)});
            resources.ApplyResources(this.GroupHeaderSpouse, "GroupHeaderSpouse");
            this.GroupHeaderSpouse.Level = 1;
            this.GroupHeaderSpouse.Name = "GroupHeaderSpouse";
            // 
            // GroupHeaderPerson
            // 
            this.GroupHeaderPerson.GroupFields.AddRange(new DevExpress.XtraReports.UI.GroupField[] {
            new DevExpress.XtraReports.UI.GroupField("colPersonID", DevExpress.XtraReports.UI.XRColumnSortOrder.Ascending)});
            resources.ApplyResources(this.GroupHeaderPerson, "GroupHeaderPerson");
            this.GroupHeaderPerson.Level = 2;
            this.GroupHeaderPerson.Name = "GroupHeaderPerson";
            // 
            // GroupHeaderGeneration
            // 
            this.GroupHeaderGeneration.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrDataGeneration});
            this.GroupHeaderGeneration.GroupFields.AddRange(new DevExpress.XtraReports.UI.GroupField[] {
            new DevExpress.XtraReports.UI.GroupField("colGeneration", DevExpress.XtraReports.UI.XRColumnSortOrder.Ascending)});
            resources.ApplyResources(this.GroupHeaderGeneration, "GroupHeaderGeneration");
            this.GroupHeaderGeneration.KeepTogether = true;
            this.GroupHeaderGeneration.Level = 3;
            this.GroupHeaderGeneration.Name = "GroupHeaderGeneration";
            this.GroupHeaderGeneration.RepeatEveryPage = true;
            // 
            // GroupFooterChild
            // 
            resources.ApplyResources(this.GroupFooterChild, "GroupFooterChild");
            this.GroupFooterChild.Name = "GroupFooterChild";
            // 
            // GroupFooterSpouse
            // 
            resources.ApplyResources(this.GroupFooterSpouse, "GroupFooterSpouse");
            this.GroupFooterSpouse.Level = 1;
            this.GroupFooterSpouse.Name = "GroupFooterSpouse";
            // 
            // GroupFooterPerson
            // 
            resources.ApplyResources(this.GroupFooterPerson, "GroupFooterPerson");
            this.GroupFooterPerson.Level = 2;
            this.GroupFooterPerson.Name = "GroupFooterPerson";
            // 
            // GroupFooterGeneration
            // 
            resources.ApplyResources(this.GroupFooterGeneration, "GroupFooterGeneration");
            this.GroupFooterGeneration.Level = 3;
            this.GroupFooterGeneration.Name = "GroupFooterGeneration";
            // 
            // DetailReportSources
            // 
            this.DetailReportSources.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.DetailSource,
            this.GroupHeaderSource});
            this.DetailReportSources.DataMember = "tabSource";
            this.DetailReportSources.DataSource = this.dataSet;
            this.DetailReportSources.Level = 0;
            this.DetailReportSources.Name = "DetailReportSources";
            // 
            // DetailSource
            // 
            this.DetailSource.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrXRefSource,
            this.xrDataSource});
            resources.ApplyResources(this.DetailSource, "DetailSource");
            this.DetailSource.Name = "DetailSource";
            // 
            // xrXRefSource
            // 
            resources.ApplyResources(this.xrXRefSource, "xrXRefSource");
            this.xrXRefSource.CanShrink = true;
            this.xrXRefSource.KeepTogether = true;
            this.xrXRefSource.Name = "xrXRefSource";
            this.xrXRefSource.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrXRefSource.StylePriority.UseBackColor = false;
            this.xrXRefSource.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrXRefSource_BeforePrint);
            // 
            // xrDataSource
            // 
            resources.ApplyResources(this.xrDataSource, "xrDataSource");
            this.xrDataSource.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Rtf", null, "tabSource.colSource")});
            this.xrDataSource.KeepTogether = true;
            this.xrDataSource.Name = "xrDataSource";
            this.xrDataSource.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrDataSource.StylePriority.UseBackColor = false;
            // 
            // GroupHeaderSource
            // 
            this.GroupHeaderSource.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrLabelSources});
            resources.ApplyResources(this.GroupHeaderSource, "GroupHeaderSource");
            this.GroupHeaderSource.KeepTogether = true;
            this.GroupHeaderSource.Name = "GroupHeaderSource";
            this.GroupHeaderSource.RepeatEveryPage = true;
            // 
            // xrLabelSources
            // 
            resources.ApplyResources(this.xrLabelSources, "xrLabelSources");
            this.xrLabelSources.Borders = DevExpress.XtraPrinting.BorderSide.Bottom;
            this.xrLabelSources.BorderWidth = 3;
            this.xrLabelSources.CanShrink = true;
            this.xrLabelSources.Name = "xrLabelSources";
            this.xrLabelSources.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrLabelSources.StylePriority.UseBackColor = false;
            // 
            // BaseGenealogyReport
            // 
            this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.PageHeader,
            this.Detail,
            this.ReportFooter,
            this.PageFooter,
            this.topMarginBand1,
            this.bottomMarginBand1,
            this.DetailReportPeople,
            this.DetailReportSources});
            this.DataSource = null;
            this.Version = "12.2";
            this.Controls.SetChildIndex(this.DetailReportSources, 0);
            this.Controls.SetChildIndex(this.DetailReportPeople, 0);
            this.Controls.SetChildIndex(this.bottomMarginBand1, 0);
            this.Controls.SetChildIndex(this.topMarginBand1, 0);
            this.Controls.SetChildIndex(this.PageFooter, 0);
            this.Controls.SetChildIndex(this.ReportFooter, 0);
            this.Controls.SetChildIndex(this.Detail, 0);
            this.Controls.SetChildIndex(this.PageHeader, 0);
            ((System.ComponentModel.ISupportInitialize)(this.dataSet)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.xrRichTextNotes)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.xrLabelPersonBio)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.xrDataSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();

        }

        /// <summary>
        /// Numbers source rows in the order they print: 1, 2, 3 and so on. The counter is never
        /// reset, so rendering the same instance again keeps counting upward.
        /// </summary>
        private void xrXRefSource_BeforePrint(object sender, System.Drawing.Printing.PrintEventArgs e)
        {
            XRLabel label = sender as XRLabel;
            label.Text = Convert.ToString(sourceCount);
            sourceCount++;
        }

        protected override void SetupReportSpecificSections()
        {
            TextOptions labelOptions;

            // The Generation
            fontOptions.TextOptionsDictionary.TryGetValue((int)TextType.Report_BodyLabel, out labelOptions);
            // The generation heading and the sources heading share the Report_BodyLabel options.
            ReportUtils.SetControlOptions(xrDataGeneration, labelOptions, true);

            // The Source Labels
            ReportUtils.SetControlOptions(xrLabelSources, labelOptions, true);

            fontOptions.TextOptionsDictionary.TryGetValue((int)TextType.Report_BodyLabel, out labelOptions);
            ReportUtils.SetControlOptions(xrLabelChildNo, labelOptions, true);
            ReportUtils.SetControlOptions(xrLabelPersonNo, labelOptions, true);
            ReportUtils.SetControlOptions(xrXRefSource, labelOptions, true);
            // When citations are shown, the cross-reference number is capped at 18 points and
            // keeps its family and style; for example, a 24-point label font prints it at 18.
            if (itemsToIncludeOptions.CitationsInclude && labelOptions.TextFont.Size > 18)
            {
                Font font = new Font(labelOptions.TextFont.FontFamily, 18, labelOptions.TextFont.Style);
                xrXRefSource.Font = font;
            }

            fontOptions.TextOptionsDictionary.TryGetValue((int)TextType.Report_Body, out labelOptions);
            ReportUtils.SetControlOptions(xrLabelPersonBio, labelOptions, true);
            ReportUtils.SetControlOptions(xrDataSource, labelOptions, true);

            // width comes from the base report, and these controls are stretched to the full
            // printable width.
            xrLineTitle.Width = width;
            xrLineFooter.Width = width;

            Bands["DetailReportSources"].Visible = itemsToIncludeOptions.CitationsInclude;
            xrDataGeneration.Width = width;
            xrLabelSources.Width = width;
            // Fills the space to the right of the source text's own left edge, so it sits beside
            // the cross-reference number.
            xrDataSource.Width = width - xrDataSource.Left;
        }

        protected override void CreateDataSet()
        {
            // Runs after the base so that the check sees the tables the base has built.
            base.CreateDataSet();

            if (dataSet.Tables["tabSource"] == null)
            {
                Bands["DetailReportSources"].Visible = false;
            }
        }

        /// <summary>
        /// The sources heading repeats on every page. Its first print stays plain, and later prints
        /// get GlobalStrings.ConT appended. The Contains check stops a second suffix, because the
        /// label keeps its text between prints.
        /// </summary>
        private bool isFirstSourceHeader = true;
        private void xrLabelSources_BeforePrint(object sender, System.Drawing.Printing.PrintEventArgs pea)
        {
            XRLabel label = sender as XRLabel;

            if (!isFirstSourceHeader && !label.Text.Contains(GlobalStrings.ConT))
            {
                label.Text += GlobalStrings.ConT;
            }
            isFirstSourceHeader = false;
        }

        private void xrLabelChildNo_BeforePrint(object sender, System.Drawing.Printing.PrintEventArgs e)
        {
            XRLabel label = sender as XRLabel;
            // Tag is bound to colType and read as the generation number; int.Parse throws if it is
            // not an integer.
            int generation = int.Parse(label.Tag as string);
            int number = int.Parse(label.Text);

            // A child number of "00000" marks a row without a child, and cancelling hides the
            // label for that row.
            if (label.Text == "00000")
            {
                e.Cancel = true;
                return;
            }

            // Turns the child number into a lower-case numeral followed by a period.
            label.Text = RomanNumerals.FromInteger(number).ToLower() + ".";

            // Generations 1–3 are indented to 33 and generation 4 to 66, in report units. Other
            // generations keep their designer position.
            if (generation == 1 || generation == 2 || generation == 3)
                label.Left = 33;
            else if (generation == 4)
                label.Left = 66;
            
            TextOptions labelOptions;
            fontOptions.TextOptionsDictionary.TryGetValue((int)TextType.Report_Body, out labelOptions);
            // Uses the Report_Body font and colour, not the label font, and then resizes the
            // control to fit the new text.
            label.Font = labelOptions.TextFont;
            label.ForeColor = Color.FromName(labelOptions.TextColor);

            ReportUtils.SizeXRControlToFitText(ReportUnit, label);
        }

        private void xrLabelPersonBio_BeforePrint(object sender, System.Drawing.Printing.PrintEventArgs e)
        {
            XRRichText label = sender as XRRichText;
            int generation = int.Parse(label.Tag as string);

            // Generation 4 gets a deeper indent of 99. In both cases the width shrinks by the same
            // amount, so the right edge stays at width.
            if (generation == 1 || generation == 2 || generation == 3)
            {
                label.Left = 33;
                label.Width = width - label.Left;
            }
            else if (generation == 4)
            {
                label.Left = 99;
                label.Width = width - label.Left;
            }
        }

        private void xrRichTextNotes_BeforePrint(object sender, System.Drawing.Printing.PrintEventArgs e)
        {
            XRRichText label = sender as XRRichText;
            // Copies the bio's current Left, so the notes share its indent.
            label.Left = xrLabelPersonBio.Left;
            label.Width = width - label.Left;
        }

        /// <summary>
        /// Virtual so that subclasses can change how person numbers are drawn.
        /// </summary>
        protected virtual void xrLabelPersonNo_BeforePrint(object sender, System.Drawing.Printing.PrintEventArgs e)
        {
            XRLabel label = sender as XRLabel;

            TextOptions labelOptions;
            fontOptions.TextOptionsDictionary.TryGetValue((int)TextType.Report_Body, out labelOptions);
            label.Font = labelOptions.TextFont;
            label.ForeColor = Color.FromName(labelOptions.TextColor);

            ReportUtils.SizeXRControlToFitText(ReportUnit, label);
        }

        private void xrDataGeneration_BeforePrint(object sender, System.Drawing.Printing.PrintEventArgs e)
        {
            XRLabel label = sender as XRLabel;
            string template = label.Tag as string;
            int number = int.Parse(label.Text);

            // Tag holds the template "Generation {0}" and Text holds colGeneration, so "3" becomes
            // "Generation 3". A repeat of that heading on a new page gets GlobalStrings.ConT
            // appended.
            string generation = string.Format(template, number);
            label.Text = string.Format(template, number);

            if (generation.Equals(lastGeneration))
                label.Text += GlobalStrings.ConT;

            lastGeneration = generation;
        }

        public override void InitializeFromOptions(BaseReportOptions options, IDataService dataManager)
        {
            base.InitializeFromOptions(options, dataManager);
            // The options must be GenealogyReportOptions. Any other type leaves gOptions null, and
            // the next line then throws NullReferenceException.
            GenealogyReportOptions gOptions = options as GenealogyReportOptions;
            this.showShortBio = gOptions.UseShortBios;
            this.numberGenerations = gOptions.NumberOfGenerations;
            this.person = gOptions.RootPerson;
        }
    }   
}
