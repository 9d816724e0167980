/*
 * Lays out and prints a per-person report on DevExpress XtraReports from the tabIndividual table,
 * grouped by colName and then colID. Each group header has a left column with picture, name,
 * parents, FSID, birth and death, and a right column with five ordinance rows. Detail rows add
 * marriage and SealS, and an optional dotted footer line separates people. InitializeFromOptions
 * sets the thumbnail and divider flags, which SetupReportSpecificSections reads when it sizes
 * every control from the report width, so the flags must be set before layout runs. At print time,
 * BeforePrint handlers fill the picture, shorten names to fit and colour ordinance labels by their
 * bound status.
 */
using DevExpress.XtraReports.UI;
using FTM.Charting.Shared.Models;
using FTM.UI.Common;
using FTM.UI.PublishModule.Models;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Utilities;
using FTM.UI.PublishModule.Views;
using TaldaTor.Shared.Interfaces;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;

namespace FTM.UI.PublishModule.Reports
{
    /// <summary>
    /// Uses fontOptions, dbManager, width, xrLineFooter and the page bands inherited from
    /// BaseReport rather than declaring them.
    /// </summary>
    public class LdsOrdinanceReport : BaseReport
    {
        private IContainer components = null;
        private XRLine xrLine1;
        private XRLabel xrPersonName;
        private GroupHeaderBand GroupHeaderPerson;
        private GroupFooterBand GroupFooterPerson;
        private XRLine xrLine2;
        private XRLabel xrPersonMarriage;
        private XRPictureBox xrPictPerson;
        private XRLabel xrPersonDeath;
        private XRLabel xrPersonBirth;
        private XRLabel xrPersonFather;
        private XRLabel xrPersonMother;
        private XRLabel xrPersonEndow;
        private XRLabel xrPersonInit;
        private XRLabel xrPersonConf;
        private XRLabel xrPersonBapt;
        private XRLabel xrPersonSealP;
        private XRLabel xrPersonSealS;
        private XRLabel xrPersonFSID;
        private XRPanel xrPanelPerson;
        private XRPanel xrPanelBCIEP;
        private XRLabel xrLabelMarriage;
        private XRLabel xrLabelSealS;
        private XRPanel xrPanelDeath;
        private XRLabel xrLabelBirth;
        private XRPanel xrPanelBapt;
        private XRLabel xrLabelBapt;
        private XRPanel xrPanelConf;
        private XRLabel xrLabelConf;
        private XRPanel xrPanelInit;
        private XRLabel xrLabelInit;
        private XRPanel xrPanelEndow;
        private XRLabel xrLabelEndow;
        private XRPanel xrPanelSealP;
        private XRLabel xrLabelSealP;
        private XRPanel xrPanelBirth;
        private XRLabel xrLabelDeath;
        private XRLabel xrLabelPedigree1;
        private XRLabel xrLabelPedigree2;
        private XRLabel xrLabelFSID;

        /// <summary>
        /// When false, SetupReportSpecificSections hides the picture and sets thumbWidth to 0, so
        /// the two columns share its width.
        /// </summary>
        public bool ShowThumbnails { get; set; }
        /// <summary>
        /// Sets the GroupFooterPerson band's height to 1 or 0 and its visibility, which shows or
        /// hides the dotted line between people.
        /// </summary>
        public bool ShowDivider { get; set; }

        public LdsOrdinanceReport()
        {
            // Must come first, because the fields registered below stay null until
            // InitializeComponent creates them.
            InitializeComponent();

            this.reportName = "LdsOrdinanceReport";
            this.Name = PersonReportsResource.PersonReport_D_LDS;
            // Only these three labels are registered, and each binds a person ID to both its Tag
            // and its Bookmark.
            this.RegisterClickableReportItem(xrPersonName);
            this.RegisterClickableReportItem(xrPersonFather);
            this.RegisterClickableReportItem(xrPersonMother);
        }

        protected override void SetupReportSpecificSections()
        {
            // Set fonts
            TextOptions to;
            // The variable to is reused for three text types, so each group of calls below gets
            // the options fetched just above it.
            fontOptions.TextOptionsDictionary.TryGetValue((int)TextType.Report_Headers, out to);
            ReportUtils.SetControlOptions(this.xrPersonName, to, true);
            fontOptions.TextOptionsDictionary.TryGetValue((int)TextType.Report_BodyLabel, out to);
            ReportUtils.SetControlOptions(this.xrLabelFSID, to);
            ReportUtils.SetControlOptions(this.xrLabelBirth, to);
            ReportUtils.SetControlOptions(this.xrLabelDeath, to);
            ReportUtils.SetControlOptions(this.xrLabelMarriage, to);
            ReportUtils.SetControlOptions(this.xrLabelBapt, to, true);
            ReportUtils.SetControlOptions(this.xrLabelConf, to, true);
            ReportUtils.SetControlOptions(this.xrLabelInit, to, true);
            ReportUtils.SetControlOptions(this.xrLabelEndow, to, true);
            ReportUtils.SetControlOptions(this.xrLabelSealP, to, true);
            ReportUtils.SetControlOptions(this.xrLabelSealS, to, true);
            fontOptions.TextOptionsDictionary.TryGetValue((int)TextType.Report_Body, out to);
            ReportUtils.SetControlOptions(this.xrPersonFSID, to);
            ReportUtils.SetControlOptions(this.xrPersonBirth, to);
            ReportUtils.SetControlOptions(this.xrPersonDeath, to);
            ReportUtils.SetControlOptions(this.xrPersonMarriage, to);
            ReportUtils.SetControlOptions(this.xrPersonBapt, to);
            ReportUtils.SetControlOptions(this.xrPersonConf, to);
            ReportUtils.SetControlOptions(this.xrPersonInit, to);
            ReportUtils.SetControlOptions(this.xrPersonEndow, to);
            ReportUtils.SetControlOptions(this.xrPersonSealP, to);
            ReportUtils.SetControlOptions(this.xrPersonSealS, to);
            ReportUtils.SetControlOptions(this.xrPersonFather, to, true);
            ReportUtils.SetControlOptions(this.xrPersonMother, to, true);

            // Stretches the header, group and footer lines to the full report width before the
            // columns are sized.
            this.xrLine1.Width = this.width;
            this.xrLine2.Width = this.width;
            this.xrLineFooter.Width = this.width;
            if (!ShowThumbnails)
            {
                this.xrPictPerson.Visible = false;
            }

            int thumbWidth = ShowThumbnails ? this.xrPictPerson.Width : 0;
            // The gap between the two panels is read from their layout before either panel is
            // moved or resized below; reading it after the Left change at 148 would give a
            // different value.
            int xrPanelBCIEPLeftCorr = this.xrPanelBCIEP.Left - this.xrPanelPerson.Right;
            // For example, width 650, a 60-wide picture and a 20 gap give (650 - 60 - 20) / 2 =
            // 285. Without the picture, the result is (650 - 0 - 20) / 2 = 315.
            int columnWidth = (this.width - thumbWidth - xrPanelBCIEPLeftCorr) / 2;
            // Every caption in both columns shares the width of xrLabelBapt, read before it is
            // reassigned at 151.
            int labelTagColWidth = this.xrLabelBapt.Width;

            // The person panel covers the picture and one column, so the text controls start at
            // Left = thumbWidth.
            this.xrPanelPerson.Width = columnWidth + thumbWidth;
            // The name takes 60% of the column after the two pedigree labels, and the parents take
            // the rest less 10. For example, 315 - 20 - 20 = 275, and 275 * 6 / 10 = 165 for the
            // name. That leaves 275 - 165 - 10 = 100 for each parent.
            int nameWidth = (columnWidth - xrLabelPedigree1.Width - xrLabelPedigree2.Width) * 6 / 10;
            int parentWidth = columnWidth - xrLabelPedigree1.Width - xrLabelPedigree2.Width - nameWidth - 10;
            this.xrPersonName.Left = thumbWidth;
            this.xrPersonName.Width = nameWidth;
            this.xrLabelPedigree1.Left = this.xrPersonName.Right;
            this.xrLabelPedigree2.Left = this.xrLabelPedigree1.Right;
            this.xrPersonFather.Left = this.xrLabelPedigree2.Right;
            this.xrPersonFather.Width = parentWidth;
            this.xrPersonMother.Left = this.xrLabelPedigree2.Right;
            this.xrPersonMother.Width = parentWidth;

            this.xrLabelFSID.Left = this.xrPersonName.Left;
            // The FSID caption is twice the tag width. With a 70 tag and a 315 column, the caption
            // is 140 and the value gets 315 - 140 = 175.
            this.xrLabelFSID.Width = labelTagColWidth * 2;
            this.xrPersonFSID.Left = this.xrLabelFSID.Right;
            this.xrPersonFSID.Width = columnWidth - labelTagColWidth * 2;
            this.xrPanelBirth.Left = this.xrPersonName.Left;
            this.xrPanelBirth.Width = columnWidth;
            this.xrLabelBirth.Width = labelTagColWidth;
            this.xrPersonBirth.Left = this.xrLabelBirth.Right;
            this.xrPersonBirth.Width = columnWidth - labelTagColWidth;
            this.xrPanelDeath.Left = this.xrPersonName.Left;
            this.xrPanelDeath.Width = columnWidth;
            this.xrLabelDeath.Width = labelTagColWidth;
            this.xrPersonDeath.Left = this.xrLabelDeath.Right;
            this.xrPersonDeath.Width = columnWidth - labelTagColWidth;

            // Right-aligns the ordinance panel. With width 650 and column 315, it starts at 335.
            this.xrPanelBCIEP.Left = this.width - columnWidth;
            this.xrPanelBCIEP.Width = columnWidth;
            this.xrPanelBapt.Width = columnWidth;
            this.xrLabelBapt.Width = labelTagColWidth;
            // Ordinance values shift right by the gap and lose the same amount of width. With tag
            // 70, gap 20 and column 315, the value starts 90 past the caption's left and is 225
            // wide.
            this.xrPersonBapt.Left = this.xrLabelBapt.Right + xrPanelBCIEPLeftCorr;
            this.xrPersonBapt.Width = columnWidth - labelTagColWidth - xrPanelBCIEPLeftCorr;
            this.xrPanelConf.Width = columnWidth;
            this.xrLabelConf.Width = labelTagColWidth;
            this.xrPersonConf.Left = this.xrLabelConf.Right + xrPanelBCIEPLeftCorr;
            this.xrPersonConf.Width = columnWidth - labelTagColWidth - xrPanelBCIEPLeftCorr;
            this.xrPanelInit.Width = columnWidth;
            this.xrLabelInit.Width = labelTagColWidth;
            this.xrPersonInit.Left = this.xrLabelInit.Right + xrPanelBCIEPLeftCorr;
            this.xrPersonInit.Width = columnWidth - labelTagColWidth - xrPanelBCIEPLeftCorr;
            this.xrPanelEndow.Width = columnWidth;
            this.xrLabelEndow.Width = labelTagColWidth;
            this.xrPersonEndow.Left = this.xrLabelEndow.Right + xrPanelBCIEPLeftCorr;
            this.xrPersonEndow.Width = columnWidth - labelTagColWidth - xrPanelBCIEPLeftCorr;
            this.xrPanelSealP.Width = columnWidth;
            this.xrLabelSealP.Width = labelTagColWidth;
            this.xrPersonSealP.Left = this.xrLabelSealP.Right + xrPanelBCIEPLeftCorr;
            this.xrPersonSealP.Width = columnWidth - labelTagColWidth - xrPanelBCIEPLeftCorr;
            // Marriage and SealS are in the Detail band, not the header panels, so they copy Left
            // from xrPanelBirth and xrPanelBCIEP to line up with the header columns.
            this.xrLabelMarriage.Left = this.xrPanelBirth.Left;
            this.xrLabelMarriage.Width = labelTagColWidth;
            this.xrPersonMarriage.Left = this.xrLabelMarriage.Right;
            this.xrPersonMarriage.Width = columnWidth - labelTagColWidth;
            this.xrLabelSealS.Left = this.xrPanelBCIEP.Left;
            this.xrLabelSealS.Width = labelTagColWidth;
            this.xrPersonSealS.Left = this.xrLabelSealS.Right + xrPanelBCIEPLeftCorr;
            this.xrPersonSealS.Width = columnWidth - labelTagColWidth - xrPanelBCIEPLeftCorr;

            // This lookup must match the band Name set in InitializeComponent. A zero height with
            // the band hidden keeps it from taking space.
            XRControl divider = this.Bands["GroupFooterPerson"];
            divider.Height = ShowDivider ? 1 : 0;
            divider.Visible = ShowDivider;
        }

        /// <summary>
        /// The base runs first. Both casts need options to be the matching option types, or an
        /// InvalidCastException is thrown.
        /// </summary>
        public override void InitializeFromOptions(BaseReportOptions options, IDataService dataManager)
        {
            base.InitializeFromOptions(options, dataManager);
            ShowThumbnails       = ((LdsReportOptions)        options).ShowThumbnails;
            ShowDivider          = ((DividedSectionsReportOptions) options).ShowDivider;
        }

        /// <summary>
        /// The picture's Tag is bound to colID and looked up as a string. With no Tag or no
        /// matching person, the picture is left unchanged. Otherwise it shows the photo thumbnail,
        /// or a silhouette chosen by Sex, with unknown for any value other than male or female.
        /// </summary>
        private void xrPictPerson_BeforePrint(object sender, PrintEventArgs e)
        {
            if (!(sender is XRPictureBox pictBox))
            {
                return;
            }

            object tag = pictBox.Tag;
            if (tag == null)
            {
                return;
            }

            IPerson pers = dbManager.People.Get(tag as string);
            if (pers == null)
            {
                return;
            }

            if (pers.Photo != null && pers.Photo.Thumbnail != null)
            {
                pictBox.Image = pers.Photo.Thumbnail;
            }
            else
            {
                switch (pers.Sex)
                {
                    case Sex.Male:
                        pictBox.Image = FTM.Shared.GlobalResources.silhouette_male;
                        break;
                    case Sex.Female:
                        pictBox.Image = FTM.Shared.GlobalResources.silhouette_female;
                        break;
                    default:
                        pictBox.Image = FTM.Shared.GlobalResources.silhouette_unknown;
                        break;
                }
            }
        }

        /// <summary>
        /// Shared by the name, father and mother labels, whose Tag holds an ID bound from colID,
        /// colFatherID or colMotherID. This handler parses it as an int, while the picture handler
        /// passes a string. When the Tag is not a string or no person is found, the bound text
        /// stays.
        /// </summary>
        private void xrPersonCompressed_BeforePrint(object sender, PrintEventArgs e)
        {
            if (!(sender is XRLabel label))
            {
                return;
            }

            if (label.Tag is string tagStr)
            {
                int xrefId = int.Parse(tagStr);
                IPerson pers = dbManager.People.Get(xrefId);
                if (pers != null)
                {
                    // The space left for the name is the width minus both paddings minus 4. For
                    // example, 165 - 3 - 3 - 4 = 155. With WordWrap and CanGrow off, the label
                    // stays one line tall.
                    string text = pers.Name.ToString(new CompressedPersonNameFormatInfo(label.Font, label.Width - label.Padding.Left - label.Padding.Right - 4, "LFM"));
                    label.Text = text;
                }
            }
        }

        /// <summary>
        /// Each ordinance caption is reset to the body-label colour on a transparent background
        /// before every print. Without the reset, the colours from the previous person would carry
        /// over.
        /// </summary>
        private void xrLabelOrdinance_BeforePrint(object sender, PrintEventArgs e)
        {
            if (!(sender is XRLabel label))
            {
                return;
            }

            TextOptions figure;
            fontOptions.TextOptionsDictionary.TryGetValue((int)TextType.Report_BodyLabel, out figure);
            label.ForeColor = Color.FromName(figure.TextColor);
            label.BackColor = System.Drawing.Color.Transparent;

            if (label.Tag is string tagStr)
            {
                // The Tag comes from a col…Status column. "Date" gets the darkest background and
                // "PlaceText" a dark one, while any other value keeps the reset colours.
                if (tagStr.Equals("Date"))
                {
                    // Only the exact colour name of Black is switched to white for contrast. Other
                    // dark colours stay as configured.
                    if (figure.TextColor.Equals(Color.Black.Name))
                    {
                        label.ForeColor = Color.White;
                    }
                    label.BackColor = FTM.Shared.Settings.Default.ControlDarkDarkColor;
                }
                else if (tagStr.Equals("PlaceText"))
                {
                    label.BackColor = FTM.Shared.Settings.Default.ControlDarkColor;
                }
            }
        }

        /// <summary>
        /// Disposes components when disposing is true, then hands off to the base report.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer generated code

        /// <summary>
        /// Creates every control and binds Text, Tag and Bookmark to tabIndividual columns.
        /// Grouping by colName and then colID keeps people who share a name apart. The group header
        /// is kept together and repeated on each page. The three BeforePrint handlers are wired to
        /// the picture, name and parent labels, and six ordinance captions.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LdsOrdinanceReport));
            this.xrPersonMarriage = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLine1 = new DevExpress.XtraReports.UI.XRLine();
            this.xrPersonName = new DevExpress.XtraReports.UI.XRLabel();
            this.GroupHeaderPerson = new DevExpress.XtraReports.UI.GroupHeaderBand();
            this.xrPanelPerson = new DevExpress.XtraReports.UI.XRPanel();
            this.xrLabelPedigree1 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrPictPerson = new DevExpress.XtraReports.UI.XRPictureBox();
            this.xrPersonMother = new DevExpress.XtraReports.UI.XRLabel();
            this.xrPersonFather = new DevExpress.XtraReports.UI.XRLabel();
            this.xrPersonFSID = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabelPedigree2 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabelFSID = new DevExpress.XtraReports.UI.XRLabel();
            this.xrPanelBirth = new DevExpress.XtraReports.UI.XRPanel();
            this.xrLabelBirth = new DevExpress.XtraReports.UI.XRLabel();
            this.xrPersonBirth = new DevExpress.XtraReports.UI.XRLabel();
            this.xrPanelDeath = new DevExpress.XtraReports.UI.XRPanel();
            this.xrLabelDeath = new DevExpress.XtraReports.UI.XRLabel();
            this.xrPersonDeath = new DevExpress.XtraReports.UI.XRLabel();
            this.xrPanelBCIEP = new DevExpress.XtraReports.UI.XRPanel();
            this.xrPanelBapt = new DevExpress.XtraReports.UI.XRPanel();
            this.xrPersonBapt = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabelBapt = new DevExpress.XtraReports.UI.XRLabel();
            this.xrPanelConf = new DevExpress.XtraReports.UI.XRPanel();
            this.xrPersonConf = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabelConf = new DevExpress.XtraReports.UI.XRLabel();
            this.xrPanelInit = new DevExpress.XtraReports.UI.XRPanel();
            this.xrPersonInit = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabelInit = new DevExpress.XtraReports.UI.XRLabel();
            this.xrPanelEndow = new DevExpress.XtraReports.UI.XRPanel();
            this.xrPersonEndow = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabelEndow = new DevExpress.XtraReports.UI.XRLabel();
            this.xrPanelSealP = new DevExpress.XtraReports.UI.XRPanel();
            this.xrPersonSealP = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabelSealP = new DevExpress.XtraReports.UI.XRLabel();
            this.GroupFooterPerson = new DevExpress.XtraReports.UI.GroupFooterBand();
            this.xrLine2 = new DevExpress.XtraReports.UI.XRLine();
            this.xrPersonSealS = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabelMarriage = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabelSealS = new DevExpress.XtraReports.UI.XRLabel();
            ((System.ComponentModel.ISupportInitialize)(this.dataSet)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // 
            // PageHeader
            // 
            this.PageHeader.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrLine1});
            this.PageHeader.StylePriority.UseBackColor = false;
            this.PageHeader.Controls.SetChildIndex(this.xrLine1, 0);
            this.PageHeader.Controls.SetChildIndex(this.xrLabelReportTitle, 0);
            this.PageHeader.Controls.SetChildIndex(this.xrLabelBookHeader, 0);
            // 
            // Detail
            // 
            this.Detail.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrPersonMarriage,
            this.xrLabelMarriage,
            this.xrPersonSealS,
            this.xrLabelSealS});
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
            // xrPersonMarriage
            // 
            resources.ApplyResources(this.xrPersonMarriage, "xrPersonMarriage");
            this.xrPersonMarriage.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabIndividual.colMarriage")});
            this.xrPersonMarriage.KeepTogether = true;
            this.xrPersonMarriage.Name = "xrPersonMarriage";
            this.xrPersonMarriage.Padding = new DevExpress.XtraPrinting.PaddingInfo(3, 3, 0, 0, 100F);
            this.xrPersonMarriage.StylePriority.UseBackColor = false;
            this.xrPersonMarriage.StylePriority.UsePadding = false;
            this.xrPersonMarriage.StylePriority.UseTextAlignment = false;
            // 
            // xrLine1
            // 
            this.xrLine1.BorderWidth = 3;
            this.xrLine1.LineWidth = 3;
            resources.ApplyResources(this.xrLine1, "xrLine1");
            this.xrLine1.Name = "xrLine1";
            // 
            // xrPersonName
            // 
            resources.ApplyResources(this.xrPersonName, "xrPersonName");
            this.xrPersonName.Borders = ((DevExpress.XtraPrinting.BorderSide)(((DevExpress.XtraPrinting.BorderSide.Left | DevExpress.XtraPrinting.BorderSide.Top) 
            | DevExpress.XtraPrinting.BorderSide.Bottom)));
            this.xrPersonName.CanGrow = false;
            this.xrPersonName.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabIndividual.colName"),
            new DevExpress.XtraReports.UI.XRBinding("Tag", null, "tabIndividual.colID"),
            new DevExpress.XtraReports.UI.XRBinding("Bookmark", null, "tabIndividual.colID")});
            this.xrPersonName.Multiline = true;
            this.xrPersonName.Name = "xrPersonName";
            this.xrPersonName.Padding = new DevExpress.XtraPrinting.PaddingInfo(3, 3, 0, 0, 100F);
            this.xrPersonName.StylePriority.UseBackColor = false;
            this.xrPersonName.StylePriority.UseBorders = false;
            this.xrPersonName.StylePriority.UseFont = false;
            this.xrPersonName.StylePriority.UsePadding = false;
            this.xrPersonName.StylePriority.UseTextAlignment = false;
            this.xrPersonName.WordWrap = false;
            this.xrPersonName.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrPersonCompressed_BeforePrint);
            // 
            // GroupHeaderPerson
            // 
            this.GroupHeaderPerson.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrPanelPerson,
            this.xrPanelBCIEP});
            this.GroupHeaderPerson.GroupFields.AddRange(new DevExpress.XtraReports.UI.GroupField[] {
            new DevExpress.XtraReports.UI.GroupField("colName", DevExpress.XtraReports.UI.XRColumnSortOrder.Ascending),
            new DevExpress.XtraReports.UI.GroupField("colID", DevExpress.XtraReports.UI.XRColumnSortOrder.Ascending)});
            this.GroupHeaderPerson.GroupUnion = DevExpress.XtraReports.UI.GroupUnion.WholePage;
            resources.ApplyResources(this.GroupHeaderPerson, "GroupHeaderPerson");
            this.GroupHeaderPerson.KeepTogether = true;
            this.GroupHeaderPerson.Name = "GroupHeaderPerson";
            this.GroupHeaderPerson.RepeatEveryPage = true;
            // 
            // xrPanelPerson
            // 
            resources.ApplyResources(this.xrPanelPerson, "xrPanelPerson");
            this.xrPanelPerson.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrLabelPedigree1,
            this.xrPersonName,
            this.xrPictPerson,
            this.xrPersonMother,
            this.xrPersonFather,
            this.xrPersonFSID,
            this.xrLabelPedigree2,
            this.xrLabelFSID,
            this.xrPanelBirth,
            this.xrPanelDeath});
            this.xrPanelPerson.Name = "xrPanelPerson";
            this.xrPanelPerson.StylePriority.UseBackColor = false;
            // 
            // xrLabelPedigree1
            // 
            this.xrLabelPedigree1.Borders = ((DevExpress.XtraPrinting.BorderSide)(((DevExpress.XtraPrinting.BorderSide.Left | DevExpress.XtraPrinting.BorderSide.Right) 
            | DevExpress.XtraPrinting.BorderSide.Top)));
            resources.ApplyResources(this.xrLabelPedigree1, "xrLabelPedigree1");
            this.xrLabelPedigree1.Name = "xrLabelPedigree1";
            this.xrLabelPedigree1.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrLabelPedigree1.StylePriority.UseBorders = false;
            // 
            // xrPictPerson
            // 
            resources.ApplyResources(this.xrPictPerson, "xrPictPerson");
            this.xrPictPerson.Borders = ((DevExpress.XtraPrinting.BorderSide)(((DevExpress.XtraPrinting.BorderSide.Left | DevExpress.XtraPrinting.BorderSide.Bottom) 
            | DevExpress.XtraPrinting.BorderSide.Right)));
            this.xrPictPerson.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Tag", null, "tabIndividual.colID")});
            this.xrPictPerson.Name = "xrPictPerson";
            this.xrPictPerson.Sizing = DevExpress.XtraPrinting.ImageSizeMode.ZoomImage;
            this.xrPictPerson.StylePriority.UseBackColor = false;
            this.xrPictPerson.StylePriority.UseBorders = false;
            this.xrPictPerson.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrPictPerson_BeforePrint);
            // 
            // xrPersonMother
            // 
            resources.ApplyResources(this.xrPersonMother, "xrPersonMother");
            this.xrPersonMother.Borders = ((DevExpress.XtraPrinting.BorderSide)(((DevExpress.XtraPrinting.BorderSide.Left | DevExpress.XtraPrinting.BorderSide.Top) 
            | DevExpress.XtraPrinting.BorderSide.Bottom)));
            this.xrPersonMother.CanGrow = false;
            this.xrPersonMother.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabIndividual.colMother"),
            new DevExpress.XtraReports.UI.XRBinding("Tag", null, "tabIndividual.colMotherID"),
            new DevExpress.XtraReports.UI.XRBinding("Bookmark", null, "tabIndividual.colMotherID")});
            this.xrPersonMother.Multiline = true;
            this.xrPersonMother.Name = "xrPersonMother";
            this.xrPersonMother.Padding = new DevExpress.XtraPrinting.PaddingInfo(3, 3, 0, 0, 100F);
            this.xrPersonMother.StylePriority.UseBackColor = false;
            this.xrPersonMother.StylePriority.UseBorderColor = false;
            this.xrPersonMother.StylePriority.UseBorders = false;
            this.xrPersonMother.StylePriority.UseFont = false;
            this.xrPersonMother.StylePriority.UsePadding = false;
            this.xrPersonMother.StylePriority.UseTextAlignment = false;
            this.xrPersonMother.WordWrap = false;
            this.xrPersonMother.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrPersonCompressed_BeforePrint);
            // 
            // xrPersonFather
            // 
            resources.ApplyResources(this.xrPersonFather, "xrPersonFather");
            this.xrPersonFather.Borders = ((DevExpress.XtraPrinting.BorderSide)(((DevExpress.XtraPrinting.BorderSide.Left | DevExpress.XtraPrinting.BorderSide.Top) 
            | DevExpress.XtraPrinting.BorderSide.Bottom)));
            this.xrPersonFather.CanGrow = false;
            this.xrPersonFather.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabIndividual.colFather"),
            new DevExpress.XtraReports.UI.XRBinding("Tag", null, "tabIndividual.colFatherID"),
            new DevExpress.XtraReports.UI.XRBinding("Bookmark", null, "tabIndividual.colFatherID")});
            this.xrPersonFather.Multiline = true;
            this.xrPersonFather.Name = "xrPersonFather";
            this.xrPersonFather.Padding = new DevExpress.XtraPrinting.PaddingInfo(3, 3, 0, 0, 100F);
            this.xrPersonFather.StylePriority.UseBackColor = false;
            this.xrPersonFather.StylePriority.UseBorders = false;
            this.xrPersonFather.StylePriority.UseFont = false;
            this.xrPersonFather.StylePriority.UsePadding = false;
            this.xrPersonFather.StylePriority.UseTextAlignment = false;
            this.xrPersonFather.WordWrap = false;
            this.xrPersonFather.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrPersonCompressed_BeforePrint);
            // 
            // xrPersonFSID
            // 
            resources.ApplyResources(this.xrPersonFSID, "xrPersonFSID");
            this.xrPersonFSID.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrPersonFSID.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabIndividual.colFSID")});
            this.xrPersonFSID.Multiline = true;
            this.xrPersonFSID.Name = "xrPersonFSID";
            this.xrPersonFSID.Padding = new DevExpress.XtraPrinting.PaddingInfo(3, 3, 0, 0, 100F);
            this.xrPersonFSID.StylePriority.UseBackColor = false;
            this.xrPersonFSID.StylePriority.UseBorderColor = false;
            this.xrPersonFSID.StylePriority.UseBorders = false;
            this.xrPersonFSID.StylePriority.UseFont = false;
            this.xrPersonFSID.StylePriority.UsePadding = false;
            this.xrPersonFSID.StylePriority.UseTextAlignment = false;
            this.xrPersonFSID.WordWrap = false;
            // 
            // xrLabelPedigree2
            // 
            this.xrLabelPedigree2.Borders = ((DevExpress.XtraPrinting.BorderSide)(((DevExpress.XtraPrinting.BorderSide.Right | DevExpress.XtraPrinting.BorderSide.Top) 
            | DevExpress.XtraPrinting.BorderSide.Bottom)));
            resources.ApplyResources(this.xrLabelPedigree2, "xrLabelPedigree2");
            this.xrLabelPedigree2.Name = "xrLabelPedigree2";
            this.xrLabelPedigree2.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrLabelPedigree2.StylePriority.UseBorders = false;
            // 
            // xrLabelFSID
            // 
            resources.ApplyResources(this.xrLabelFSID, "xrLabelFSID");
            this.xrLabelFSID.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrLabelFSID.Name = "xrLabelFSID";
            this.xrLabelFSID.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrLabelFSID.StylePriority.UseBorderColor = false;
            this.xrLabelFSID.StylePriority.UseBorders = false;
            this.xrLabelFSID.StylePriority.UseTextAlignment = false;
            this.xrLabelFSID.WordWrap = false;
            // 
            // xrPanelBirth
            // 
            this.xrPanelBirth.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrLabelBirth,
            this.xrPersonBirth});
            resources.ApplyResources(this.xrPanelBirth, "xrPanelBirth");
            this.xrPanelBirth.Name = "xrPanelBirth";
            // 
            // xrLabelBirth
            // 
            resources.ApplyResources(this.xrLabelBirth, "xrLabelBirth");
            this.xrLabelBirth.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrLabelBirth.Name = "xrLabelBirth";
            this.xrLabelBirth.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrLabelBirth.StylePriority.UseBorderColor = false;
            this.xrLabelBirth.StylePriority.UseBorders = false;
            this.xrLabelBirth.StylePriority.UseTextAlignment = false;
            this.xrLabelBirth.WordWrap = false;
            // 
            // xrPersonBirth
            // 
            resources.ApplyResources(this.xrPersonBirth, "xrPersonBirth");
            this.xrPersonBirth.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrPersonBirth.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabIndividual.colBirth")});
            this.xrPersonBirth.Multiline = true;
            this.xrPersonBirth.Name = "xrPersonBirth";
            this.xrPersonBirth.Padding = new DevExpress.XtraPrinting.PaddingInfo(3, 3, 0, 0, 100F);
            this.xrPersonBirth.StylePriority.UseBackColor = false;
            this.xrPersonBirth.StylePriority.UseBorderColor = false;
            this.xrPersonBirth.StylePriority.UseBorders = false;
            this.xrPersonBirth.StylePriority.UseFont = false;
            this.xrPersonBirth.StylePriority.UsePadding = false;
            this.xrPersonBirth.StylePriority.UseTextAlignment = false;
            // 
            // xrPanelDeath
            // 
            this.xrPanelDeath.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrLabelDeath,
            this.xrPersonDeath});
            resources.ApplyResources(this.xrPanelDeath, "xrPanelDeath");
            this.xrPanelDeath.Name = "xrPanelDeath";
            // 
            // xrLabelDeath
            // 
            resources.ApplyResources(this.xrLabelDeath, "xrLabelDeath");
            this.xrLabelDeath.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrLabelDeath.Name = "xrLabelDeath";
            this.xrLabelDeath.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrLabelDeath.StylePriority.UseBorderColor = false;
            this.xrLabelDeath.StylePriority.UseBorders = false;
            this.xrLabelDeath.StylePriority.UseTextAlignment = false;
            this.xrLabelDeath.WordWrap = false;
            // 
            // xrPersonDeath
            // 
            resources.ApplyResources(this.xrPersonDeath, "xrPersonDeath");
            this.xrPersonDeath.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrPersonDeath.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabIndividual.colDeath")});
            this.xrPersonDeath.Multiline = true;
            this.xrPersonDeath.Name = "xrPersonDeath";
            this.xrPersonDeath.Padding = new DevExpress.XtraPrinting.PaddingInfo(3, 3, 0, 0, 100F);
            this.xrPersonDeath.StylePriority.UseBackColor = false;
            this.xrPersonDeath.StylePriority.UseBorderColor = false;
            this.xrPersonDeath.StylePriority.UseBorders = false;
            this.xrPersonDeath.StylePriority.UseFont = false;
            this.xrPersonDeath.StylePriority.UsePadding = false;
            this.xrPersonDeath.StylePriority.UseTextAlignment = false;
            // 
            // xrPanelBCIEP
            // 
            resources.ApplyResources(this.xrPanelBCIEP, "xrPanelBCIEP");
            this.xrPanelBCIEP.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrPanelBapt,
            this.xrPanelConf,
            this.xrPanelInit,
            this.xrPanelEndow,
            this.xrPanelSealP});
            this.xrPanelBCIEP.Name = "xrPanelBCIEP";
            this.xrPanelBCIEP.StylePriority.UseBackColor = false;
            // 
            // xrPanelBapt
            // 
            this.xrPanelBapt.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrPersonBapt,
            this.xrLabelBapt});
            resources.ApplyResources(this.xrPanelBapt, "xrPanelBapt");
            this.xrPanelBapt.Name = "xrPanelBapt";
            // 
            // xrPersonBapt
            // 
            resources.ApplyResources(this.xrPersonBapt, "xrPersonBapt");
            this.xrPersonBapt.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrPersonBapt.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabIndividual.colBapt")});
            this.xrPersonBapt.Multiline = true;
            this.xrPersonBapt.Name = "xrPersonBapt";
            this.xrPersonBapt.Padding = new DevExpress.XtraPrinting.PaddingInfo(3, 3, 0, 0, 100F);
            this.xrPersonBapt.StylePriority.UseBackColor = false;
            this.xrPersonBapt.StylePriority.UseBorderColor = false;
            this.xrPersonBapt.StylePriority.UseBorders = false;
            this.xrPersonBapt.StylePriority.UseFont = false;
            this.xrPersonBapt.StylePriority.UsePadding = false;
            this.xrPersonBapt.StylePriority.UseTextAlignment = false;
            // 
            // xrLabelBapt
            // 
            resources.ApplyResources(this.xrLabelBapt, "xrLabelBapt");
            this.xrLabelBapt.Borders = ((DevExpress.XtraPrinting.BorderSide)(((DevExpress.XtraPrinting.BorderSide.Left | DevExpress.XtraPrinting.BorderSide.Right) 
            | DevExpress.XtraPrinting.BorderSide.Bottom)));
            this.xrLabelBapt.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Tag", null, "tabIndividual.colBaptStatus")});
            this.xrLabelBapt.Name = "xrLabelBapt";
            this.xrLabelBapt.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrLabelBapt.StylePriority.UseBorderColor = false;
            this.xrLabelBapt.StylePriority.UseBorders = false;
            this.xrLabelBapt.StylePriority.UseTextAlignment = false;
            this.xrLabelBapt.WordWrap = false;
            this.xrLabelBapt.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrLabelOrdinance_BeforePrint);
            // 
            // xrPanelConf
            // 
            this.xrPanelConf.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrPersonConf,
            this.xrLabelConf});
            resources.ApplyResources(this.xrPanelConf, "xrPanelConf");
            this.xrPanelConf.Name = "xrPanelConf";
            // 
            // xrPersonConf
            // 
            resources.ApplyResources(this.xrPersonConf, "xrPersonConf");
            this.xrPersonConf.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrPersonConf.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabIndividual.colConf")});
            this.xrPersonConf.Multiline = true;
            this.xrPersonConf.Name = "xrPersonConf";
            this.xrPersonConf.Padding = new DevExpress.XtraPrinting.PaddingInfo(3, 3, 0, 0, 100F);
            this.xrPersonConf.StylePriority.UseBackColor = false;
            this.xrPersonConf.StylePriority.UseBorderColor = false;
            this.xrPersonConf.StylePriority.UseBorders = false;
            this.xrPersonConf.StylePriority.UseFont = false;
            this.xrPersonConf.StylePriority.UsePadding = false;
            this.xrPersonConf.StylePriority.UseTextAlignment = false;
            // 
            // xrLabelConf
            // 
            resources.ApplyResources(this.xrLabelConf, "xrLabelConf");
            this.xrLabelConf.Borders = ((DevExpress.XtraPrinting.BorderSide)(((DevExpress.XtraPrinting.BorderSide.Left | DevExpress.XtraPrinting.BorderSide.Right) 
            | DevExpress.XtraPrinting.BorderSide.Bottom)));
            this.xrLabelConf.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Tag", null, "tabIndividual.colConfStatus")});
            this.xrLabelConf.Name = "xrLabelConf";
            this.xrLabelConf.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrLabelConf.StylePriority.UseBorderColor = false;
            this.xrLabelConf.StylePriority.UseBorders = false;
            this.xrLabelConf.StylePriority.UseTextAlignment = false;
            this.xrLabelConf.WordWrap = false;
            this.xrLabelConf.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrLabelOrdinance_BeforePrint);
            // 
            // xrPanelInit
            // 
            this.xrPanelInit.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrPersonInit,
            this.xrLabelInit});
            resources.ApplyResources(this.xrPanelInit, "xrPanelInit");
            this.xrPanelInit.Name = "xrPanelInit";
            // 
            // xrPersonInit
            // 
            resources.ApplyResources(this.xrPersonInit, "xrPersonInit");
            this.xrPersonInit.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrPersonInit.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabIndividual.colInit")});
            this.xrPersonInit.Multiline = true;
            this.xrPersonInit.Name = "xrPersonInit";
            this.xrPersonInit.Padding = new DevExpress.XtraPrinting.PaddingInfo(3, 3, 0, 0, 100F);
            this.xrPersonInit.StylePriority.UseBackColor = false;
            this.xrPersonInit.StylePriority.UseBorderColor = false;
            this.xrPersonInit.StylePriority.UseBorders = false;
            this.xrPersonInit.StylePriority.UseFont = false;
            this.xrPersonInit.StylePriority.UsePadding = false;
            this.xrPersonInit.StylePriority.UseTextAlignment = false;
            // 
            // xrLabelInit
            // 
            resources.ApplyResources(this.xrLabelInit, "xrLabelInit");
            this.xrLabelInit.Borders = ((DevExpress.XtraPrinting.BorderSide)(((DevExpress.XtraPrinting.BorderSide.Left | DevExpress.XtraPrinting.BorderSide.Right) 
            | DevExpress.XtraPrinting.BorderSide.Bottom)));
            this.xrLabelInit.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Tag", null, "tabIndividual.colInitStatus")});
            this.xrLabelInit.Name = "xrLabelInit";
            this.xrLabelInit.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrLabelInit.StylePriority.UseBorderColor = false;
            this.xrLabelInit.StylePriority.UseBorders = false;
            this.xrLabelInit.StylePriority.UseTextAlignment = false;
            this.xrLabelInit.WordWrap = false;
            this.xrLabelInit.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrLabelOrdinance_BeforePrint);
            // 
            // xrPanelEndow
            // 
            this.xrPanelEndow.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrPersonEndow,
            this.xrLabelEndow});
            resources.ApplyResources(this.xrPanelEndow, "xrPanelEndow");
            this.xrPanelEndow.Name = "xrPanelEndow";
            // 
            // xrPersonEndow
            // 
            resources.ApplyResources(this.xrPersonEndow, "xrPersonEndow");
            this.xrPersonEndow.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrPersonEndow.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabIndividual.colEndow")});
            this.xrPersonEndow.Multiline = true;
            this.xrPersonEndow.Name = "xrPersonEndow";
            this.xrPersonEndow.Padding = new DevExpress.XtraPrinting.PaddingInfo(3, 3, 0, 0, 100F);
            this.xrPersonEndow.StylePriority.UseBackColor = false;
            this.xrPersonEndow.StylePriority.UseBorderColor = false;
            this.xrPersonEndow.StylePriority.UseBorders = false;
            this.xrPersonEndow.StylePriority.UseFont = false;
            this.xrPersonEndow.StylePriority.UsePadding = false;
            this.xrPersonEndow.StylePriority.UseTextAlignment = false;
            // 
            // xrLabelEndow
            // 
            resources.ApplyResources(this.xrLabelEndow, "xrLabelEndow");
            this.xrLabelEndow.Borders = ((DevExpress.XtraPrinting.BorderSide)(((DevExpress.XtraPrinting.BorderSide.Left | DevExpress.XtraPrinting.BorderSide.Right) 
            | DevExpress.XtraPrinting.BorderSide.Bottom)));
            this.xrLabelEndow.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Tag", null, "tabIndividual.colEndowStatus")});
            this.xrLabelEndow.Name = "xrLabelEndow";
            this.xrLabelEndow.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrLabelEndow.StylePriority.UseBorderColor = false;
            this.xrLabelEndow.StylePriority.UseBorders = false;
            this.xrLabelEndow.StylePriority.UseTextAlignment = false;
            this.xrLabelEndow.WordWrap = false;
            this.xrLabelEndow.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrLabelOrdinance_BeforePrint);
            // 
            // xrPanelSealP
            // 
            this.xrPanelSealP.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrPersonSealP,
            this.xrLabelSealP});
            resources.ApplyResources(this.xrPanelSealP, "xrPanelSealP");
            this.xrPanelSealP.Name = "xrPanelSealP";
            // 
            // xrPersonSealP
            // 
            resources.ApplyResources(this.xrPersonSealP, "xrPersonSealP");
            this.xrPersonSealP.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrPersonSealP.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabIndividual.colSealP")});
            this.xrPersonSealP.Multiline = true;
            this.xrPersonSealP.Name = "xrPersonSealP";
            this.xrPersonSealP.Padding = new DevExpress.XtraPrinting.PaddingInfo(3, 3, 0, 0, 100F);
            this.xrPersonSealP.StylePriority.UseBackColor = false;
            this.xrPersonSealP.StylePriority.UseBorderColor = false;
            this.xrPersonSealP.StylePriority.UseBorders = false;
            this.xrPersonSealP.StylePriority.UseFont = false;
            this.xrPersonSealP.StylePriority.UsePadding = false;
            this.xrPersonSealP.StylePriority.UseTextAlignment = false;
            // 
            // xrLabelSealP
            // 
            resources.ApplyResources(this.xrLabelSealP, "xrLabelSealP");
            this.xrLabelSealP.Borders = ((DevExpress.XtraPrinting.BorderSide)(((DevExpress.XtraPrinting.BorderSide.Left | DevExpress.XtraPrinting.BorderSide.Right) 
            | DevExpress.XtraPrinting.BorderSide.Bottom)));
            this.xrLabelSealP.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Tag", null, "tabIndividual.colSealPStatus")});
            this.xrLabelSealP.Name = "xrLabelSealP";
            this.xrLabelSealP.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrLabelSealP.StylePriority.UseBorderColor = false;
            this.xrLabelSealP.StylePriority.UseBorders = false;
            this.xrLabelSealP.StylePriority.UseTextAlignment = false;
            this.xrLabelSealP.WordWrap = false;
            this.xrLabelSealP.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrLabelOrdinance_BeforePrint);
            // 
            // GroupFooterPerson
            // 
            this.GroupFooterPerson.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrLine2});
            resources.ApplyResources(this.GroupFooterPerson, "GroupFooterPerson");
            this.GroupFooterPerson.KeepTogether = true;
            this.GroupFooterPerson.Name = "GroupFooterPerson";
            // 
            // xrLine2
            // 
            resources.ApplyResources(this.xrLine2, "xrLine2");
            this.xrLine2.BorderWidth = 3;
            this.xrLine2.LineStyle = System.Drawing.Drawing2D.DashStyle.Dot;
            this.xrLine2.Name = "xrLine2";
            this.xrLine2.StylePriority.UseBackColor = false;
            this.xrLine2.StylePriority.UseForeColor = false;
            // 
            // xrPersonSealS
            // 
            resources.ApplyResources(this.xrPersonSealS, "xrPersonSealS");
            this.xrPersonSealS.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabIndividual.colSealS")});
            this.xrPersonSealS.KeepTogether = true;
            this.xrPersonSealS.Name = "xrPersonSealS";
            this.xrPersonSealS.Padding = new DevExpress.XtraPrinting.PaddingInfo(3, 3, 0, 0, 100F);
            this.xrPersonSealS.StylePriority.UseBackColor = false;
            this.xrPersonSealS.StylePriority.UsePadding = false;
            this.xrPersonSealS.StylePriority.UseTextAlignment = false;
            // 
            // xrLabelMarriage
            // 
            resources.ApplyResources(this.xrLabelMarriage, "xrLabelMarriage");
            this.xrLabelMarriage.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrLabelMarriage.Name = "xrLabelMarriage";
            this.xrLabelMarriage.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrLabelMarriage.StylePriority.UseBorderColor = false;
            this.xrLabelMarriage.StylePriority.UseBorders = false;
            this.xrLabelMarriage.StylePriority.UseTextAlignment = false;
            this.xrLabelMarriage.WordWrap = false;
            // 
            // xrLabelSealS
            // 
            resources.ApplyResources(this.xrLabelSealS, "xrLabelSealS");
            this.xrLabelSealS.Borders = ((DevExpress.XtraPrinting.BorderSide)(((DevExpress.XtraPrinting.BorderSide.Left | DevExpress.XtraPrinting.BorderSide.Right) 
            | DevExpress.XtraPrinting.BorderSide.Bottom)));
            this.xrLabelSealS.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Tag", null, "tabIndividual.colSealSStatus")});
            this.xrLabelSealS.Name = "xrLabelSealS";
            this.xrLabelSealS.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrLabelSealS.StylePriority.UseBorderColor = false;
            this.xrLabelSealS.StylePriority.UseBorders = false;
            this.xrLabelSealS.StylePriority.UseTextAlignment = false;
            this.xrLabelSealS.WordWrap = false;
            this.xrLabelSealS.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrLabelOrdinance_BeforePrint);
            // 
            // LdsOrdinanceReport
            // 
            this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.PageHeader,
            this.Detail,
            this.ReportFooter,
            this.PageFooter,
            this.topMarginBand1,
            this.bottomMarginBand1,
            this.GroupHeaderPerson,
            this.GroupFooterPerson});
            this.Version = "12.2";
            this.Controls.SetChildIndex(this.GroupFooterPerson, 0);
            this.Controls.SetChildIndex(this.GroupHeaderPerson, 0);
            this.Controls.SetChildIndex(this.bottomMarginBand1, 0);
            this.Controls.SetChildIndex(this.topMarginBand1, 0);
            this.Controls.SetChildIndex(this.PageFooter, 0);
            this.Controls.SetChildIndex(this.ReportFooter, 0);
            this.Controls.SetChildIndex(this.Detail, 0);
            this.Controls.SetChildIndex(this.PageHeader, 0);
            ((System.ComponentModel.ISupportInitialize)(this.dataSet)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();

        }

        #endregion
    }
}
