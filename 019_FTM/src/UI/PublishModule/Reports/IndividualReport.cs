/*
 * Builds a DevExpress print report for one person from an XML string. The report has a person
 * header with name, gender, parents, lifespan and picture, followed by detail bands for individual
 * facts, shared facts, notes and sources. InitializeFromOptions copies the report-specific flags
 * into private fields before handing the options to BaseReport. SetupReportSpecificSections then
 * reads those flags, together with the base report's fonts and page width, to style, size, hide
 * and sort the bands. CreateDataSet fills the DataSet that every detail band binds to. BeforePrint
 * handlers then adjust each printed row: picture, icon, superscripts and empty labels.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;
using System.Collections.Generic;

using DevExpress.XtraReports.UI;
using TaldaTor.Shared.Interfaces;
using FTM.Shared;
using FTM.Charting.Shared.Models;
using FTM.UI.PublishModule.Utilities;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Models.Reports;
using FTM.UI.PublishModule;

namespace FTM.UI.PublishModule.Reports
{
    /// <summary>
    /// Summary description for IndividualReport.
    /// </summary>
    public class IndividualReport : BaseReport
    {
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraReports.UI.XRLabel xrLabelPersonMother;
        private DevExpress.XtraReports.UI.XRPictureBox xrPictPerson;
        private DevExpress.XtraReports.UI.XRLabel xrDataPersonMother;
        private DevExpress.XtraReports.UI.XRLine xrLine2;
        private DevExpress.XtraReports.UI.XRLabel xrLabelSummary;
        private DevExpress.XtraReports.UI.XRLine xrLine1;
        private DevExpress.XtraReports.UI.XRLabel xrLabelPersonGender;
        private DevExpress.XtraReports.UI.XRLabel xrLabelPersonFather;
        private DevExpress.XtraReports.UI.XRLabel xrDataPersonFather;
        private DevExpress.XtraReports.UI.XRLabel xrLabelIndividualFactType;
        private DevExpress.XtraReports.UI.XRLine xrLine4;
        private DevExpress.XtraReports.UI.XRLabel xrLabelIndividualFacts;
        private DevExpress.XtraReports.UI.XRLine xrLine3;
        private DevExpress.XtraReports.UI.DetailReportBand DetailReportIndividual;
        private DevExpress.XtraReports.UI.DetailBand DetailIndividual;
        private DevExpress.XtraReports.UI.DetailReportBand DetailReportShared;
        private DevExpress.XtraReports.UI.DetailBand DetailShared;
        private DevExpress.XtraReports.UI.XRLabel xrLabelSharedFactType;
        private DevExpress.XtraReports.UI.GroupHeaderBand GroupHeaderIndividual;
        private DevExpress.XtraReports.UI.GroupHeaderBand GroupHeaderShared;
        private DevExpress.XtraReports.UI.XRLabel xrDataSpouseName;
        private DevExpress.XtraReports.UI.XRLine xrLine6;
        private DevExpress.XtraReports.UI.XRLabel xrLabelSharedFacts;
        private DevExpress.XtraReports.UI.XRLine xrLine5;
        private DevExpress.XtraReports.UI.DetailReportBand DetailReportSources;
        private DevExpress.XtraReports.UI.DetailBand DetailSources;
        private DevExpress.XtraReports.UI.GroupHeaderBand GroupHeaderSources;
        private DevExpress.XtraReports.UI.XRLine xrLine8;
        private DevExpress.XtraReports.UI.XRLabel xrLabelSources;
        private DevExpress.XtraReports.UI.XRLine xrLine7;
        private DevExpress.XtraReports.UI.XRLabel xrXRefSource;
        private DevExpress.XtraReports.UI.XRRichText xrDataSource;
        private DevExpress.XtraReports.UI.XRRichText xrDataIndividualFact;
        private DevExpress.XtraReports.UI.XRRichText xrDataSharedFact;
        private DevExpress.XtraReports.UI.DetailReportBand DetailReportNotes;
        private DevExpress.XtraReports.UI.DetailBand DetailNotes;
        private DevExpress.XtraReports.UI.XRRichText xrDataNote;
        private DevExpress.XtraReports.UI.XRLabel xrDataNoteLabel;
        private DevExpress.XtraReports.UI.GroupHeaderBand GroupHeaderNotes;
        private DevExpress.XtraReports.UI.XRLine xrLine11;
        private DevExpress.XtraReports.UI.XRLine xrLine10;
        private DevExpress.XtraReports.UI.XRLabel xrLabelNotes;
        private XRRichText xrRichTextPersonName;
        private XRRichText xrRichTextPersonGender;
        private XRPictureBox xrPictureBoxBlendedIcon;
        private XRLabel xrPersonLifespan;
        private GroupHeaderBand GroupHeader;
        /// <summary>
        /// Only the thumbnail defaults to shown; the other layout flags start false until
        /// InitializeFromOptions sets them.
        /// </summary>
        private bool _showThumbnail = true;
        private bool _useChronologicalSort;

        /// <summary>
        /// Write-only property; the value is read back only in SetupReportSpecificSections.
        /// </summary>
        public bool ShowThumbnail
        {
            set { _showThumbnail = value; }
        }

        /// <summary>
        /// When true, SetupReportSpecificSections adds an ascending colSortIndex sort to both the
        /// individual and shared fact detail bands.
        /// </summary>
        public Boolean UseChronologicalSort
        {
            get { return _useChronologicalSort; }
            set { _useChronologicalSort = value; }
        }

        /// <summary>
        /// When false, the blended-family icon is removed from shared fact rows and the fact text
        /// moves left into its place.
        /// </summary>
        private bool _showBlendedIcon;
        public bool ShowBlendedIcon
        {
            set { _showBlendedIcon = value; }
        }

        /// <summary>
        /// When false, the lifespan line is collapsed and everything below it in the person header
        /// moves up.
        /// </summary>
        private bool _showLifespan;
        public bool ShowLifespan
        {
            set { _showLifespan = value; }
        }

        /// <summary>
        /// Controls whether the person header band repeats on every page.
        /// </summary>
        private bool _showSummary;
        public bool ShowSummary
        {
            set { _showSummary = value; }
        }

        /// <summary>
        /// True until the first BeforePrint of the person name; that first print keeps its
        /// superscripts and later prints have them stripped.
        /// </summary>
        private bool isFirstName;
        /// <summary>
        /// Same first-print flag as isFirstName, used for the gender rich text.
        /// </summary>
        private bool isFirstGender;

        /// <summary>
        /// Constructor
        /// </summary>
        public IndividualReport()
        {

            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // Initialize member variables
            isFirstName = true;
            isFirstGender = true;
            // Report identifier passed to BaseReport; base.Name gets the localized display name
            // instead.
            reportName = "IndividualReport";
            base.Name = PersonReportsResource.PersonReport_A_Individual;

        }

        /// <summary>
        /// Applies fonts, widths and visibility before printing. It relies on fontOptions, width
        /// and itemsToIncludeOptions from BaseReport, plus the flags set by InitializeFromOptions.
        /// </summary>
        protected override void SetupReportSpecificSections()
        {
            // if selected option object is null - create a default to use to limit any null errors
            if (itemsToIncludeOptions == null)
            {
                // A default options object lets the NotesInclude and CitationsInclude checks below
                // run without null tests.
                itemsToIncludeOptions = new ItemsToIncludeOptions();
            }

            // Shared report field font formats
            TextOptions sharedFactFontOptions;
            // One local variable is reused for four text types in turn: headers, body labels, body
            // values and sources. Each group of SetControlOptions calls uses whichever options
            // were fetched just before it.
            fontOptions.TextOptionsDictionary.TryGetValue(
                (int)TextType.Report_Headers, out sharedFactFontOptions);
            ReportUtils.SetControlOptions(xrLabelSummary,
                sharedFactFontOptions, false);
            ReportUtils.SetControlOptions(xrRichTextPersonName,
                sharedFactFontOptions, false);
            ReportUtils.SetControlOptions(xrLabelIndividualFacts,
                sharedFactFontOptions, false);
            ReportUtils.SetControlOptions(xrLabelSharedFacts,
                sharedFactFontOptions, false);
            ReportUtils.SetControlOptions(xrDataSpouseName,
                sharedFactFontOptions, false);
            ReportUtils.SetControlOptions(xrLabelSources,
                sharedFactFontOptions, false);
            ReportUtils.SetControlOptions(xrLabelNotes,
                sharedFactFontOptions, false);

            // Label row
            fontOptions.TextOptionsDictionary.TryGetValue(
                (int)TextType.Report_BodyLabel, out sharedFactFontOptions);
            ReportUtils.SetControlOptions(xrLabelPersonGender,
                sharedFactFontOptions, false);
            ReportUtils.SetControlOptions(xrLabelPersonFather,
                sharedFactFontOptions, false);
            ReportUtils.SetControlOptions(xrLabelPersonMother,
                sharedFactFontOptions, false);
            ReportUtils.SetControlOptions(xrLabelIndividualFactType,
                sharedFactFontOptions, false);
            ReportUtils.SetControlOptions(xrLabelSharedFactType,
                sharedFactFontOptions, false);
            ReportUtils.SetControlOptions(xrDataNoteLabel,
                sharedFactFontOptions, false);

            fontOptions.TextOptionsDictionary.TryGetValue(
               (int)TextType.Report_Body, out sharedFactFontOptions);
            ReportUtils.SetControlOptions(xrPersonLifespan,
                sharedFactFontOptions, false);
            ReportUtils.SetControlOptions(xrRichTextPersonGender,
                sharedFactFontOptions, false);
            ReportUtils.SetControlOptions(xrDataPersonFather,
                sharedFactFontOptions, false);
            ReportUtils.SetControlOptions(xrDataPersonMother,
                sharedFactFontOptions, false);
            ReportUtils.SetControlOptions(xrDataIndividualFact,
                sharedFactFontOptions, false);
            ReportUtils.SetControlOptions(xrDataSharedFact,
                sharedFactFontOptions, false);
            ReportUtils.SetControlOptions(xrDataNote,
               sharedFactFontOptions, false);

            fontOptions.TextOptionsDictionary.TryGetValue(
               (int)TextType.Report_Sources, out sharedFactFontOptions);
            ReportUtils.SetControlOptions(xrDataSource,
                sharedFactFontOptions, false);
            // Only the cross-reference number passes true as the last argument; every other
            // control here passes false.
            ReportUtils.SetControlOptions(xrXRefSource,
                sharedFactFontOptions, true);
            // Sets the cross-reference label's height to the rendered height of a single digit in
            // the sources font.
            xrXRefSource.Height = System.Windows.Forms.TextRenderer.MeasureText("9", sharedFactFontOptions.TextFont).Height;
            // If citations are shown we need to override Citation superscript
            // font size if set too big to fit on a page
            if (itemsToIncludeOptions.CitationsInclude && sharedFactFontOptions.TextFont.Size > 18)
            {
                // Caps the citation number font at 18 points so it still fits on the page. For
                // example, a 24-point sources font becomes 18 points, keeping the same family and
                // style.
                Font font18 = new Font(sharedFactFontOptions.TextFont.FontFamily,
                    18, sharedFactFontOptions.TextFont.Style);
                xrXRefSource.Font = font18;
            }

            // Size all lines and places where multiple labels
            // have to be centered in the column
            xrLine1.Width = width;
            xrLine3.Width = width;
            xrLine4.Width = width;
            xrLine5.Width = width;
            xrLine6.Width = width;
            xrLine7.Width = width;
            xrLine8.Width = width;
            xrLineFooter.Width = width;
            xrLine10.Width = width;
            xrLine11.Width = width;

            // A hidden thumbnail gets width 0, so the width arithmetic below gives the space back
            // to the text controls.
            xrPictPerson.Visible = _showThumbnail;
            // When shown, the picture is made square by setting its width to its own height.
            xrPictPerson.Width = (_showThumbnail) ? xrPictPerson.Height : 0;
            // Right-aligns the picture. For example, with width 600 and a picture height of 80,
            // the picture sits at Left 520.
            xrPictPerson.Left = (width - xrPictPerson.Width);

            // Text fills the space from its own left edge to the picture, with an 8-unit gap.
            // Continuing the example, a Left of 10 gives 600 − 10 − 80 − 8 = 502.
            xrRichTextPersonName.Width = width - xrRichTextPersonName.Left - xrPictPerson.Width - 8;
            xrPersonLifespan.Width = width - xrPersonLifespan.Left - xrPictPerson.Width - 8;
            // The separator under the name stops where the picture begins.
            xrLine2.Width = width - xrPictPerson.Width;

            xrRichTextPersonGender.Width = width - xrRichTextPersonGender.Left - xrPictPerson.Width - 8;
            // Father and mother widths use the gender control's Left, so they assume the same left
            // edge as the gender value.
            xrDataPersonFather.Width = width - xrRichTextPersonGender.Left - xrPictPerson.Width - 8;
            xrDataPersonMother.Width = width - xrRichTextPersonGender.Left - xrPictPerson.Width - 8;
            
            // Looks up the designer band named "GroupHeader", which holds the person summary
            // controls.
            GroupHeaderBand groupHeader = (GroupHeaderBand)this.Bands["GroupHeader"];
            // Replaces the designer's RepeatEveryPage = true with the ShowSummary option.
            groupHeader.RepeatEveryPage = _showSummary;

            if (!_showLifespan)
            {
                // The height is saved before it is zeroed so the controls below can be moved up by
                // exactly that amount.
                int heightPersonLifespan = xrPersonLifespan.Height;
                xrPersonLifespan.Visible = false;
                xrPersonLifespan.Height = 0;
                // Each control under the lifespan moves up by the saved height, and the header
                // band shrinks by the same amount. For example, a lifespan height of 20 raises the
                // controls by 20 and makes the band 20 shorter.
                xrLine2.Top -= heightPersonLifespan;
                xrLabelPersonGender.Top -= heightPersonLifespan;
                xrRichTextPersonGender.Top -= heightPersonLifespan;
                xrLabelPersonFather.Top -= heightPersonLifespan;
                xrDataPersonFather.Top -= heightPersonLifespan;
                xrLabelPersonMother.Top -= heightPersonLifespan;
                xrDataPersonMother.Top -= heightPersonLifespan;
                groupHeader.Height -= heightPersonLifespan;
            }



            // The individual fact text starts at the gender value's left edge and runs to the
            // right margin.
            xrDataIndividualFact.Width = width - xrRichTextPersonGender.Left;
            if (!_showBlendedIcon)
            {
                xrPictureBoxBlendedIcon.Visible = false;
                // Removes the icon from the shared detail band as well as hiding it, then aligns
                // the shared fact text with the individual fact column.
                DetailShared.Controls.Remove(xrPictureBoxBlendedIcon);
                xrDataSharedFact.Location = new Point(xrDataIndividualFact.Left, xrDataSharedFact.Location.Y);
            }
            // These widths are computed after the possible move above, so the shared fact width
            // reflects its final Left.
            xrDataSpouseName.Width = width - xrDataSpouseName.Left;
            xrDataSharedFact.Width = width - xrDataSharedFact.Left;
            xrDataNote.Width = width - xrDataNote.Left;
            xrDataSource.Width = width - xrDataSource.Left;

            // print notes if true
            if (!itemsToIncludeOptions.NotesInclude)
            {
                // Hiding the band and setting its height to 0 leaves no empty gap where the notes
                // section would have printed.
                var detailReportBand = (Band)this.Bands["DetailReportNotes"];
                detailReportBand.Visible = false;
                detailReportBand.Height = 0;
            }

            // print citations if true
            if (!itemsToIncludeOptions.CitationsInclude)
            {
                // The citations option hides the sources band the same way as notes. The
                // superscript font cap above also depends on this option.
                var detailReportBand = (Band)this.Bands["DetailReportSources"];
                detailReportBand.Visible = false;
                detailReportBand.Height = 0;
            }

            if (_useChronologicalSort == true)
            {
                // A single GroupField instance is added to both detail bands, sorting their rows
                // by colSortIndex ascending. This applies within the colPerson and relationshipId
                // groups set in the designer.
                GroupField colSortIndexField = new GroupField("colSortIndex", DevExpress.XtraReports.UI.XRColumnSortOrder.Ascending);
                DetailIndividual.SortFields.Add(colSortIndexField);
                DetailShared.SortFields.Add(colSortIndexField);
            }
        }

        /// <summary>
        /// Loads reportXml into the shared dataSet that all four detail report bands use as their
        /// DataSource.
        /// </summary>
        protected override void CreateDataSet()
        {
            // Clearing first keeps rows from an earlier load from piling up when this runs again.
            dataSet.Clear();
            using (StringReader sr = new StringReader(reportXml))
            {
                // InferTypedSchema infers typed columns from the XML itself, since no schema is
                // loaded here.
                dataSet.ReadXml(sr, XmlReadMode.InferTypedSchema);
            }
        }

        /// <summary>
        /// Replaces the picture for each person row. The Tag is bound to tabPerson.colID and used
        /// to fetch the person through dbManager.
        /// </summary>
        private void xrPictPerson_BeforePrint(object sender, PrintEventArgs e)
        {
            try
            {
                // make sure the data is set for this picture
                PersonID personID = (PersonID)Convert.ToInt32(xrPictPerson.Tag);
                // do we have a thumbnail?
                IPerson person = dbManager.People.Get(personID);
                if (person != null)
                {
                    // A stored thumbnail is used first. Without one, a silhouette is picked by
                    // sex: male, female, or the unknown image for any other value.
                    if ((person.Photo != null) && (person.Photo.Thumbnail != null))
                        xrPictPerson.Image = person.Photo.Thumbnail;
                    else
                    {
                        if (person.Sex == Sex.Male)
                            xrPictPerson.Image = GlobalResources.silhouette_male;
                        else
                            if (person.Sex == Sex.Female)
                                xrPictPerson.Image = GlobalResources.silhouette_female;
                            else
                                xrPictPerson.Image = GlobalResources.silhouette_unknown;
                    }
                }
                else
                {
                    // Leave space in label 
                    xrPictPerson.Image = GlobalResources.transparent;
                }
            }
            catch (System.InvalidCastException)
            {
                // xrPictPerson.Tag came back a invalid PersonID
                // fail silently
            }
            catch (Exception)
            {
                // ignore if throws an unexpected exception - 
                // thumbnail just wont get shown
            }
        }

        // If the field has no content we need to cancel rendering of the
        // fact type label
        private void xrLabelFactType_BeforePrint(object sender, PrintEventArgs e)
        {
            // The sender is cast with 'as', so a sender that is not an XRLabel leaves printing
            // unchanged.
            XRLabel xrLabelFactType = sender as XRLabel;
            if (xrLabelFactType != null)
            {
                // Cancels when the text is empty, or equals the label format applied to an empty
                // string, meaning the bound fact type was blank.
                if (string.IsNullOrEmpty(xrLabelFactType.Text) || xrLabelFactType.Text.Equals(string.Format(GlobalStrings.LabelFormat, String.Empty)))
                {
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// The options must be IndividualReportOptions. Report flags are set before
        /// base.InitializeFromOptions so they are already in place when the base continues.
        /// </summary>
        public override void InitializeFromOptions(BaseReportOptions options, IDataService dataManager)
        {

            IndividualReportOptions individualReportOptions = options as IndividualReportOptions;

            // Set custom report specific variables
            ShowThumbnail = individualReportOptions.ShowIndThumbnail;
            UseChronologicalSort = individualReportOptions.UseChronologicalOrder;
            ShowBlendedIcon = individualReportOptions.ShowBlendedFamilies;
            ShowLifespan = individualReportOptions.ShowLifespan;
            ShowSummary = individualReportOptions.ShowSummary;

            // Initialize base report variables
            base.InitializeFromOptions(options, dataManager);
        }

        // Convert text to blended Family Icons
        private void xrPictureBoxBlendedIcon_BeforePrint(object sender, System.Drawing.Printing.PrintEventArgs e)
        {
            // The Tag is bound to tabSharedFact.blendedChildType and holds the name of a
            // BlendedFamilyChildOwner value as a string.
            XRPictureBox xrPictureBoxIcon = (XRPictureBox)sender;
            if (xrPictureBoxIcon.Tag != null)
            {
                // Hers, His and Ours each map to their own icon; any other parsed value clears the
                // image.
                switch ((BlendedFamilyChildOwner)Enum.Parse(typeof(BlendedFamilyChildOwner), (string)xrPictureBoxIcon.Tag))
                {
                    case BlendedFamilyChildOwner.Hers:
                        xrPictureBoxIcon.Image = GlobalResources.blendedFamily_mother;
                        break;
                    case BlendedFamilyChildOwner.His:
                        xrPictureBoxIcon.Image = GlobalResources.blendedFamily_father;
                        break;
                    case BlendedFamilyChildOwner.Ours:
                        xrPictureBoxIcon.Image = GlobalResources.blendedFamily_couple;
                        break;
                    default:
                        xrPictureBoxIcon.Image = null;
                        break;
                }
            }
            else
            {
                // With no Tag, the icon is not printed for this row.
                e.Cancel = true;
            }
        }

        private void xrDataIndividualFact_BeforePrint(object sender, PrintEventArgs e)
        {
            XRRichText rtb = (XRRichText)sender;
        }

        /// <summary>
        /// Every print after the first removes the superscript run from the name. The comment below
        /// ties the skipped first print to a data-member binding issue.
        /// </summary>
        private void xrRichTextPersonName_BeforePrint(object sender, PrintEventArgs e)
        {
            if (!isFirstName)
                StripSuperscriptsFromRichText(sender);
            // Compensate for Datamember binding issue
            isFirstName = false;
        }

        /// <summary>
        /// Gender follows the same pattern as the name, using its own first-print flag.
        /// </summary>
        private void xrRichTextPersonGender_BeforePrint(object sender, PrintEventArgs e)
        {
            if (!isFirstGender)
                StripSuperscriptsFromRichText(sender);
            // Compensate for Datamember binding issue
            isFirstGender = false;
        }

        private void StripSuperscriptsFromRichText(object sender)
        {
            XRRichText rtb = sender as XRRichText;
            if (rtb != null && rtb.Rtf.Contains(@"\super\up"))
            {
                string rtf = rtb.Rtf;
                int replaceStart = rtf.IndexOf(@"\super\up");
                if (replaceStart != -1)
                {
                    // The search for "\par" starts at the superscript position, so an earlier
                    // paragraph mark cannot end the cut.
                    int replaceEnd = rtf.IndexOf(@"\par", replaceStart);
                    rtf = rtf.Remove(replaceStart, replaceEnd - replaceStart);
                    rtb.Rtf = rtf;
                }
            }

        }

        /// <summary>
        /// Disposes the designer component container when disposing, then lets BaseReport release
        /// its own resources.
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
        /// Designer setup. It binds controls to the tables tabPerson, tabIndividualFact,
        /// tabSharedFact, tabNote and tabSource. The detail reports print at levels 0 to 3:
        /// individual facts, shared facts, notes, then sources. xrXRefSource shows a RecordNumber
        /// summary that runs per group, numbering each source row 1, 2, 3 and so on.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IndividualReport));
            DevExpress.XtraReports.UI.XRSummary xrSummary1 = new DevExpress.XtraReports.UI.XRSummary();
            this.xrLabelPersonGender = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabelPersonFather = new DevExpress.XtraReports.UI.XRLabel();
            this.xrDataPersonFather = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabelPersonMother = new DevExpress.XtraReports.UI.XRLabel();
            this.xrPictPerson = new DevExpress.XtraReports.UI.XRPictureBox();
            this.xrDataPersonMother = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLine2 = new DevExpress.XtraReports.UI.XRLine();
            this.xrLabelSummary = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLine1 = new DevExpress.XtraReports.UI.XRLine();
            this.xrLine3 = new DevExpress.XtraReports.UI.XRLine();
            this.xrLabelIndividualFacts = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLine4 = new DevExpress.XtraReports.UI.XRLine();
            this.xrLabelIndividualFactType = new DevExpress.XtraReports.UI.XRLabel();
            this.DetailReportIndividual = new DevExpress.XtraReports.UI.DetailReportBand();
            this.DetailIndividual = new DevExpress.XtraReports.UI.DetailBand();
            this.xrDataIndividualFact = new DevExpress.XtraReports.UI.XRRichText();
            this.GroupHeaderIndividual = new DevExpress.XtraReports.UI.GroupHeaderBand();
            this.DetailReportShared = new DevExpress.XtraReports.UI.DetailReportBand();
            this.DetailShared = new DevExpress.XtraReports.UI.DetailBand();
            this.xrPictureBoxBlendedIcon = new DevExpress.XtraReports.UI.XRPictureBox();
            this.xrDataSharedFact = new DevExpress.XtraReports.UI.XRRichText();
            this.xrLabelSharedFactType = new DevExpress.XtraReports.UI.XRLabel();
            this.GroupHeaderShared = new DevExpress.XtraReports.UI.GroupHeaderBand();
            this.xrDataSpouseName = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLine6 = new DevExpress.XtraReports.UI.XRLine();
            this.xrLabelSharedFacts = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLine5 = new DevExpress.XtraReports.UI.XRLine();
            this.DetailReportSources = new DevExpress.XtraReports.UI.DetailReportBand();
            this.DetailSources = new DevExpress.XtraReports.UI.DetailBand();
            this.xrDataSource = new DevExpress.XtraReports.UI.XRRichText();
            this.xrXRefSource = new DevExpress.XtraReports.UI.XRLabel();
            this.GroupHeaderSources = new DevExpress.XtraReports.UI.GroupHeaderBand();
            this.xrLine8 = new DevExpress.XtraReports.UI.XRLine();
            this.xrLabelSources = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLine7 = new DevExpress.XtraReports.UI.XRLine();
            this.DetailReportNotes = new DevExpress.XtraReports.UI.DetailReportBand();
            this.DetailNotes = new DevExpress.XtraReports.UI.DetailBand();
            this.xrDataNote = new DevExpress.XtraReports.UI.XRRichText();
            this.xrDataNoteLabel = new DevExpress.XtraReports.UI.XRLabel();
            this.GroupHeaderNotes = new DevExpress.XtraReports.UI.GroupHeaderBand();
            this.xrLine11 = new DevExpress.XtraReports.UI.XRLine();
            this.xrLine10 = new DevExpress.XtraReports.UI.XRLine();
            this.xrLabelNotes = new DevExpress.XtraReports.UI.XRLabel();
            this.xrRichTextPersonName = new DevExpress.XtraReports.UI.XRRichText();
            this.xrRichTextPersonGender = new DevExpress.XtraReports.UI.XRRichText();
            this.xrPersonLifespan = new DevExpress.XtraReports.UI.XRLabel();
            this.GroupHeader = new DevExpress.XtraReports.UI.GroupHeaderBand();
            ((System.ComponentModel.ISupportInitialize)(this.dataSet)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.xrDataIndividualFact)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.xrDataSharedFact)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.xrDataSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.xrDataNote)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.xrRichTextPersonName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.xrRichTextPersonGender)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // 
            // PageHeader
            // 
            resources.ApplyResources(this.PageHeader, "PageHeader");
            this.PageHeader.StylePriority.UseBackColor = false;
            // 
            // Detail
            // 
            resources.ApplyResources(this.Detail, "Detail");
            this.Detail.KeepTogether = true;
            this.Detail.StylePriority.UseBackColor = false;
            // 
            // xrLabelBookFooter
            // 
            this.xrLabelBookFooter.StylePriority.UseBackColor = false;
            // 
            // xrLabelReportTitle
            // 
            resources.ApplyResources(this.xrLabelReportTitle, "xrLabelReportTitle");
            // 
            // PageFooter
            // 
            this.PageFooter.StylePriority.UseBackColor = false;
            // 
            // xrLabelBookFooter
            // 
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
            // xrLabelPersonGender
            // 
            this.xrLabelPersonGender.CanShrink = true;
            this.xrLabelPersonGender.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabPerson.colGenderType")});
            resources.ApplyResources(this.xrLabelPersonGender, "xrLabelPersonGender");
            this.xrLabelPersonGender.KeepTogether = true;
            this.xrLabelPersonGender.Name = "xrLabelPersonGender";
            this.xrLabelPersonGender.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            // 
            // xrLabelPersonFather
            // 
            this.xrLabelPersonFather.CanShrink = true;
            resources.ApplyResources(this.xrLabelPersonFather, "xrLabelPersonFather");
            this.xrLabelPersonFather.KeepTogether = true;
            this.xrLabelPersonFather.Name = "xrLabelPersonFather";
            this.xrLabelPersonFather.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            // 
            // xrDataPersonFather
            // 
            this.xrDataPersonFather.CanShrink = true;
            this.xrDataPersonFather.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabPerson.colFather"),
            new DevExpress.XtraReports.UI.XRBinding("Bookmark", null, "tabPerson.colFatherID")});
            resources.ApplyResources(this.xrDataPersonFather, "xrDataPersonFather");
            this.xrDataPersonFather.KeepTogether = true;
            this.xrDataPersonFather.Multiline = true;
            this.xrDataPersonFather.Name = "xrDataPersonFather";
            this.xrDataPersonFather.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            // 
            // xrLabelPersonMother
            // 
            this.xrLabelPersonMother.CanShrink = true;
            resources.ApplyResources(this.xrLabelPersonMother, "xrLabelPersonMother");
            this.xrLabelPersonMother.KeepTogether = true;
            this.xrLabelPersonMother.Name = "xrLabelPersonMother";
            this.xrLabelPersonMother.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            // 
            // xrPictPerson
            // 
            resources.ApplyResources(this.xrPictPerson, "xrPictPerson");
            this.xrPictPerson.BorderWidth = 0;
            this.xrPictPerson.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Tag", null, "tabPerson.colID")});
            this.xrPictPerson.Name = "xrPictPerson";
            this.xrPictPerson.Sizing = DevExpress.XtraPrinting.ImageSizeMode.ZoomImage;
            this.xrPictPerson.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrPictPerson_BeforePrint);
            // 
            // xrDataPersonMother
            // 
            this.xrDataPersonMother.CanShrink = true;
            this.xrDataPersonMother.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabPerson.colMother"),
            new DevExpress.XtraReports.UI.XRBinding("Bookmark", null, "tabPerson.colMotherID")});
            resources.ApplyResources(this.xrDataPersonMother, "xrDataPersonMother");
            this.xrDataPersonMother.KeepTogether = true;
            this.xrDataPersonMother.Multiline = true;
            this.xrDataPersonMother.Name = "xrDataPersonMother";
            this.xrDataPersonMother.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            // 
            // xrLine2
            // 
            resources.ApplyResources(this.xrLine2, "xrLine2");
            this.xrLine2.Name = "xrLine2";
            // 
            // xrLabelSummary
            // 
            this.xrLabelSummary.CanShrink = true;
            resources.ApplyResources(this.xrLabelSummary, "xrLabelSummary");
            this.xrLabelSummary.Name = "xrLabelSummary";
            this.xrLabelSummary.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            // 
            // xrLine1
            // 
            this.xrLine1.BorderWidth = 3;
            this.xrLine1.LineWidth = 3;
            resources.ApplyResources(this.xrLine1, "xrLine1");
            this.xrLine1.Name = "xrLine1";
            // 
            // xrLine3
            // 
            this.xrLine3.BorderWidth = 3;
            this.xrLine3.LineWidth = 3;
            resources.ApplyResources(this.xrLine3, "xrLine3");
            this.xrLine3.Name = "xrLine3";
            // 
            // xrLabelIndividualFacts
            // 
            this.xrLabelIndividualFacts.CanShrink = true;
            resources.ApplyResources(this.xrLabelIndividualFacts, "xrLabelIndividualFacts");
            this.xrLabelIndividualFacts.Name = "xrLabelIndividualFacts";
            this.xrLabelIndividualFacts.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            // 
            // xrLine4
            // 
            resources.ApplyResources(this.xrLine4, "xrLine4");
            this.xrLine4.Name = "xrLine4";
            // 
            // xrLabelIndividualFactType
            // 
            this.xrLabelIndividualFactType.CanShrink = true;
            this.xrLabelIndividualFactType.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabIndividualFact.colType", "{0}")});
            resources.ApplyResources(this.xrLabelIndividualFactType, "xrLabelIndividualFactType");
            this.xrLabelIndividualFactType.Name = "xrLabelIndividualFactType";
            this.xrLabelIndividualFactType.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrLabelIndividualFactType.WordWrap = false;
            // 
            // DetailReportIndividual
            // 
            this.DetailReportIndividual.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.DetailIndividual,
            this.GroupHeaderIndividual});
            this.DetailReportIndividual.DataMember = "tabIndividualFact";
            this.DetailReportIndividual.DataSource = this.dataSet;
            this.DetailReportIndividual.Level = 0;
            this.DetailReportIndividual.Name = "DetailReportIndividual";
            // 
            // DetailIndividual
            // 
            this.DetailIndividual.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrDataIndividualFact,
            this.xrLabelIndividualFactType});
            resources.ApplyResources(this.DetailIndividual, "DetailIndividual");
            this.DetailIndividual.KeepTogether = true;
            this.DetailIndividual.Name = "DetailIndividual";
            // 
            // xrDataIndividualFact
            // 
            this.xrDataIndividualFact.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Rtf", null, "tabIndividualFact.colData")});
            resources.ApplyResources(this.xrDataIndividualFact, "xrDataIndividualFact");
            this.xrDataIndividualFact.Name = "xrDataIndividualFact";
            this.xrDataIndividualFact.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrDataIndividualFact.SerializableRtfString = resources.GetString("xrDataIndividualFact.SerializableRtfString");
            this.xrDataIndividualFact.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrDataIndividualFact_BeforePrint);
            // 
            // GroupHeaderIndividual
            // 
            this.GroupHeaderIndividual.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrLine4,
            this.xrLabelIndividualFacts,
            this.xrLine3});
            this.GroupHeaderIndividual.GroupFields.AddRange(new DevExpress.XtraReports.UI.GroupField[] {
            new DevExpress.XtraReports.UI.GroupField("colPerson", DevExpress.XtraReports.UI.XRColumnSortOrder.Ascending)});
            resources.ApplyResources(this.GroupHeaderIndividual, "GroupHeaderIndividual");
            this.GroupHeaderIndividual.KeepTogether = true;
            this.GroupHeaderIndividual.Name = "GroupHeaderIndividual";
            this.GroupHeaderIndividual.RepeatEveryPage = true;
            // 
            // DetailReportShared
            // 
            this.DetailReportShared.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.DetailShared,
            this.GroupHeaderShared});
            this.DetailReportShared.DataMember = "tabSharedFact";
            this.DetailReportShared.DataSource = this.dataSet;
            this.DetailReportShared.Level = 1;
            this.DetailReportShared.Name = "DetailReportShared";
            // 
            // DetailShared
            // 
            this.DetailShared.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrPictureBoxBlendedIcon,
            this.xrDataSharedFact,
            this.xrLabelSharedFactType});
            resources.ApplyResources(this.DetailShared, "DetailShared");
            this.DetailShared.KeepTogether = true;
            this.DetailShared.Name = "DetailShared";
            // 
            // xrPictureBoxBlendedIcon
            // 
            this.xrPictureBoxBlendedIcon.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Tag", null, "tabSharedFact.blendedChildType")});
            resources.ApplyResources(this.xrPictureBoxBlendedIcon, "xrPictureBoxBlendedIcon");
            this.xrPictureBoxBlendedIcon.Name = "xrPictureBoxBlendedIcon";
            this.xrPictureBoxBlendedIcon.Sizing = DevExpress.XtraPrinting.ImageSizeMode.ZoomImage;
            this.xrPictureBoxBlendedIcon.StylePriority.UseBackColor = false;
            this.xrPictureBoxBlendedIcon.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrPictureBoxBlendedIcon_BeforePrint);
            // 
            // xrDataSharedFact
            // 
            this.xrDataSharedFact.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Rtf", null, "tabSharedFact.colData"),
            new DevExpress.XtraReports.UI.XRBinding("Bookmark", null, "tabSharedFact.colChildID")});
            resources.ApplyResources(this.xrDataSharedFact, "xrDataSharedFact");
            this.xrDataSharedFact.Name = "xrDataSharedFact";
            this.xrDataSharedFact.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrDataSharedFact.SerializableRtfString = resources.GetString("xrDataSharedFact.SerializableRtfString");
            this.xrDataSharedFact.StylePriority.UseBackColor = false;
            // 
            // xrLabelSharedFactType
            // 
            this.xrLabelSharedFactType.CanShrink = true;
            this.xrLabelSharedFactType.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabSharedFact.colType", "{0}")});
            resources.ApplyResources(this.xrLabelSharedFactType, "xrLabelSharedFactType");
            this.xrLabelSharedFactType.Name = "xrLabelSharedFactType";
            this.xrLabelSharedFactType.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrLabelSharedFactType.WordWrap = false;
            this.xrLabelSharedFactType.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrLabelFactType_BeforePrint);
            // 
            // GroupHeaderShared
            // 
            this.GroupHeaderShared.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrDataSpouseName,
            this.xrLine6,
            this.xrLabelSharedFacts,
            this.xrLine5});
            this.GroupHeaderShared.GroupFields.AddRange(new DevExpress.XtraReports.UI.GroupField[] {
            new DevExpress.XtraReports.UI.GroupField("relationshipId", DevExpress.XtraReports.UI.XRColumnSortOrder.Ascending)});
            resources.ApplyResources(this.GroupHeaderShared, "GroupHeaderShared");
            this.GroupHeaderShared.KeepTogether = true;
            this.GroupHeaderShared.Name = "GroupHeaderShared";
            this.GroupHeaderShared.RepeatEveryPage = true;
            // 
            // xrDataSpouseName
            // 
            this.xrDataSpouseName.CanShrink = true;
            this.xrDataSpouseName.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabSharedFact.colSpouse"),
            new DevExpress.XtraReports.UI.XRBinding("Bookmark", null, "tabSharedFact.colSpouseID")});
            resources.ApplyResources(this.xrDataSpouseName, "xrDataSpouseName");
            this.xrDataSpouseName.Multiline = true;
            this.xrDataSpouseName.Name = "xrDataSpouseName";
            this.xrDataSpouseName.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            // 
            // xrLine6
            // 
            this.xrLine6.BorderWidth = 3;
            this.xrLine6.LineWidth = 3;
            resources.ApplyResources(this.xrLine6, "xrLine6");
            this.xrLine6.Name = "xrLine6";
            // 
            // xrLabelSharedFacts
            // 
            this.xrLabelSharedFacts.CanShrink = true;
            resources.ApplyResources(this.xrLabelSharedFacts, "xrLabelSharedFacts");
            this.xrLabelSharedFacts.Name = "xrLabelSharedFacts";
            this.xrLabelSharedFacts.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            // 
            // xrLine5
            // 
            resources.ApplyResources(this.xrLine5, "xrLine5");
            this.xrLine5.Name = "xrLine5";
            // 
            // DetailReportSources
            // 
            this.DetailReportSources.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.DetailSources,
            this.GroupHeaderSources});
            this.DetailReportSources.DataMember = "tabSource";
            this.DetailReportSources.DataSource = this.dataSet;
            this.DetailReportSources.Level = 3;
            this.DetailReportSources.Name = "DetailReportSources";
            // 
            // DetailSources
            // 
            this.DetailSources.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrDataSource,
            this.xrXRefSource});
            resources.ApplyResources(this.DetailSources, "DetailSources");
            this.DetailSources.KeepTogether = true;
            this.DetailSources.Name = "DetailSources";
            // 
            // xrDataSource
            // 
            this.xrDataSource.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Rtf", null, "tabSource.colSource")});
            resources.ApplyResources(this.xrDataSource, "xrDataSource");
            this.xrDataSource.Name = "xrDataSource";
            this.xrDataSource.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrDataSource.SerializableRtfString = resources.GetString("xrDataSource.SerializableRtfString");
            // 
            // xrXRefSource
            // 
            this.xrXRefSource.CanShrink = true;
            resources.ApplyResources(this.xrXRefSource, "xrXRefSource");
            this.xrXRefSource.Name = "xrXRefSource";
            this.xrXRefSource.StylePriority.UsePadding = false;
            this.xrXRefSource.StylePriority.UseTextAlignment = false;
            resources.ApplyResources(xrSummary1, "xrSummary1");
            xrSummary1.Func = DevExpress.XtraReports.UI.SummaryFunc.RecordNumber;
            xrSummary1.Running = DevExpress.XtraReports.UI.SummaryRunning.Group;
            this.xrXRefSource.Summary = xrSummary1;
            // 
            // GroupHeaderSources
            // 
            this.GroupHeaderSources.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrLine8,
            this.xrLabelSources,
            this.xrLine7});
            resources.ApplyResources(this.GroupHeaderSources, "GroupHeaderSources");
            this.GroupHeaderSources.KeepTogether = true;
            this.GroupHeaderSources.Name = "GroupHeaderSources";
            this.GroupHeaderSources.RepeatEveryPage = true;
            // 
            // xrLine8
            // 
            resources.ApplyResources(this.xrLine8, "xrLine8");
            this.xrLine8.Name = "xrLine8";
            // 
            // xrLabelSources
            // 
            this.xrLabelSources.CanShrink = true;
            resources.ApplyResources(this.xrLabelSources, "xrLabelSources");
            this.xrLabelSources.Name = "xrLabelSources";
            this.xrLabelSources.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            // 
            // xrLine7
            // 
            this.xrLine7.BorderWidth = 3;
            this.xrLine7.LineWidth = 3;
            resources.ApplyResources(this.xrLine7, "xrLine7");
            this.xrLine7.Name = "xrLine7";
            // 
            // DetailReportNotes
            // 
            this.DetailReportNotes.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.DetailNotes,
            this.GroupHeaderNotes});
            this.DetailReportNotes.DataMember = "tabNote";
            this.DetailReportNotes.DataSource = this.dataSet;
            this.DetailReportNotes.Level = 2;
            this.DetailReportNotes.Name = "DetailReportNotes";
            // 
            // DetailNotes
            // 
            this.DetailNotes.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrDataNote,
            this.xrDataNoteLabel});
            resources.ApplyResources(this.DetailNotes, "DetailNotes");
            this.DetailNotes.Name = "DetailNotes";
            // 
            // xrDataNote
            // 
            this.xrDataNote.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Rtf", null, "tabNote.colNote")});
            resources.ApplyResources(this.xrDataNote, "xrDataNote");
            this.xrDataNote.Name = "xrDataNote";
            this.xrDataNote.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrDataNote.SerializableRtfString = resources.GetString("xrDataNote.SerializableRtfString");
            // 
            // xrDataNoteLabel
            // 
            this.xrDataNoteLabel.CanShrink = true;
            this.xrDataNoteLabel.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabNote.colNoteLabel", "{0}:")});
            resources.ApplyResources(this.xrDataNoteLabel, "xrDataNoteLabel");
            this.xrDataNoteLabel.Name = "xrDataNoteLabel";
            this.xrDataNoteLabel.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrDataNoteLabel.WordWrap = false;
            // 
            // GroupHeaderNotes
            // 
            this.GroupHeaderNotes.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrLine11,
            this.xrLine10,
            this.xrLabelNotes});
            resources.ApplyResources(this.GroupHeaderNotes, "GroupHeaderNotes");
            this.GroupHeaderNotes.KeepTogether = true;
            this.GroupHeaderNotes.Name = "GroupHeaderNotes";
            this.GroupHeaderNotes.RepeatEveryPage = true;
            // 
            // xrLine11
            // 
            resources.ApplyResources(this.xrLine11, "xrLine11");
            this.xrLine11.Name = "xrLine11";
            // 
            // xrLine10
            // 
            this.xrLine10.BorderWidth = 3;
            this.xrLine10.LineWidth = 3;
            resources.ApplyResources(this.xrLine10, "xrLine10");
            this.xrLine10.Name = "xrLine10";
            // 
            // xrLabelNotes
            // 
            this.xrLabelNotes.CanShrink = true;
            resources.ApplyResources(this.xrLabelNotes, "xrLabelNotes");
            this.xrLabelNotes.Name = "xrLabelNotes";
            this.xrLabelNotes.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            // 
            // xrRichTextPersonName
            // 
            this.xrRichTextPersonName.CanShrink = true;
            this.xrRichTextPersonName.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Rtf", null, "tabPerson.colName"),
            new DevExpress.XtraReports.UI.XRBinding("Bookmark", null, "tabPerson.colID")});
            resources.ApplyResources(this.xrRichTextPersonName, "xrRichTextPersonName");
            this.xrRichTextPersonName.KeepTogether = true;
            this.xrRichTextPersonName.Name = "xrRichTextPersonName";
            this.xrRichTextPersonName.SerializableRtfString = resources.GetString("xrRichTextPersonName.SerializableRtfString");
            this.xrRichTextPersonName.StylePriority.UseFont = false;
            this.xrRichTextPersonName.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrRichTextPersonName_BeforePrint);
            // 
            // xrRichTextPersonGender
            // 
            this.xrRichTextPersonGender.CanShrink = true;
            this.xrRichTextPersonGender.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Rtf", null, "tabPerson.colGender")});
            this.xrRichTextPersonGender.KeepTogether = true;
            resources.ApplyResources(this.xrRichTextPersonGender, "xrRichTextPersonGender");
            this.xrRichTextPersonGender.Name = "xrRichTextPersonGender";
            this.xrRichTextPersonGender.SerializableRtfString = resources.GetString("xrRichTextPersonGender.SerializableRtfString");
            this.xrRichTextPersonGender.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrRichTextPersonGender_BeforePrint);
            // 
            // xrPersonLifespan
            // 
            this.xrPersonLifespan.CanShrink = true;
            this.xrPersonLifespan.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabPerson.colLifespan")});
            resources.ApplyResources(this.xrPersonLifespan, "xrPersonLifespan");
            this.xrPersonLifespan.KeepTogether = true;
            this.xrPersonLifespan.Multiline = true;
            this.xrPersonLifespan.Name = "xrPersonLifespan";
            this.xrPersonLifespan.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            // 
            // GroupHeader
            // 
            this.GroupHeader.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrLabelSummary,
            this.xrRichTextPersonName,
            this.xrRichTextPersonGender,
            this.xrLabelPersonFather,
            this.xrDataPersonFather,
            this.xrLabelPersonMother,
            this.xrPictPerson,
            this.xrDataPersonMother,
            this.xrLine2,
            this.xrLabelPersonGender,
            this.xrPersonLifespan,
            this.xrLine1});
            resources.ApplyResources(this.GroupHeader, "GroupHeader");
            this.GroupHeader.Name = "GroupHeader";
            this.GroupHeader.RepeatEveryPage = true;
            // 
            // IndividualReport
            // 
            this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.PageHeader,
            this.Detail,
            this.ReportFooter,
            this.PageFooter,
            this.DetailReportIndividual,
            this.DetailReportShared,
            this.DetailReportNotes,
            this.DetailReportSources,
            this.topMarginBand1,
            this.bottomMarginBand1,
            this.GroupHeader});
            this.Version = "12.2";
            this.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrLabelFactType_BeforePrint);
            this.Controls.SetChildIndex(this.GroupHeader, 0);
            this.Controls.SetChildIndex(this.bottomMarginBand1, 0);
            this.Controls.SetChildIndex(this.topMarginBand1, 0);
            this.Controls.SetChildIndex(this.DetailReportSources, 0);
            this.Controls.SetChildIndex(this.DetailReportNotes, 0);
            this.Controls.SetChildIndex(this.DetailReportShared, 0);
            this.Controls.SetChildIndex(this.DetailReportIndividual, 0);
            this.Controls.SetChildIndex(this.PageFooter, 0);
            this.Controls.SetChildIndex(this.ReportFooter, 0);
            this.Controls.SetChildIndex(this.Detail, 0);
            this.Controls.SetChildIndex(this.PageHeader, 0);
            ((System.ComponentModel.ISupportInitialize)(this.dataSet)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.xrDataIndividualFact)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.xrDataSharedFact)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.xrDataSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.xrDataNote)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.xrRichTextPersonName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.xrRichTextPersonGender)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();

        }

        #endregion
    }
}
