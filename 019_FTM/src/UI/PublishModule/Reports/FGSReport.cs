/*
 * Builds a family group sheet from five subreports, one each for the husband, wife, children,
 * notes and sources, which the constructor creates and attaches to the designer's subreport
 * controls. InitializeFromOptions copies the option flags into fields and loads the family picture
 * and spouse records from the data service. The family itself arrives through ReportDataSource or
 * Family. CreateDataSet hands the family's parts and the data service to each subreport.
 * SetupReportSpecificSections passes page width, margins, fonts and flags down, hides excluded
 * sections and loads the family picture; both it and CreateDataSet read _family, so that has to be
 * set first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;

using FTM.UI.Controls;
using FTM.UI.PublishModule.Models;
using FTM.UI.PublishModule.Models.Reports;
using FTM.UI.PublishModule.Models.ReportOptions;

using TaldaTor.Shared.Interfaces;
using FTM.UI.PublishModule.Utilities;

using TaldaTor.Shared;
using FTM.Shared;

namespace FTM.UI.PublishModule.Reports
{
    public class FGSReport : BaseReport
    {
        /// <summary>
        /// Subreport objects built once in the constructor and shared with the matching XRSubreport
        /// controls; Dispose releases them through those controls' ReportSource.
        /// </summary>
        readonly FGSSpouseReport _husband;
        readonly FGSSpouseReport _wife;
        readonly FGSChildrenReport _children;
        readonly FGSNotesSection _notes;
        readonly FGSSourcesSection _sources;

        /// <summary>
        /// Family being printed; InitDataSources and SetupReportSpecificSections dereference it
        /// without a null check.
        /// </summary>
        FGSFamily _family;

        /// <summary>
        /// Layout flags, filled in InitializeFromOptions or through the properties below, and
        /// forwarded to the subreports during setup.
        /// </summary>
        bool _includeThumbnails;
        bool _includeOtherSpouses;
        bool _includeSectionDividers;
        bool _includeBlankFacts;
        bool _useSilhouettes;
        bool _viewBlendedIcon;

        /// <summary>
        /// Assigning each subreport as ReportSource here makes the later data and layout calls on
        /// the fields reach the controls that print them.
        /// </summary>
        public FGSReport()
        {
            InitializeComponent();

            reportName = "FamilyGroupSheet";
            Name = RelationshipReportsResource.RelationshipReport_A_Family_Group_Sheet;

            _husband = new FGSSpouseReport();
            _wife = new FGSSpouseReport();
            _children = new FGSChildrenReport();
            _notes = new FGSNotesSection();
            _sources = new FGSSourcesSection();

            xrSubreportHusband.ReportSource = _husband;
            xrSubreportWife.ReportSource = _wife;
            xrSubreportChildren.ReportSource = _children;
            xrSubreportNotes.ReportSource = _notes;
            xrSubreportSources.ReportSource = _sources;
        }

        public bool IncludeThumbnails
        {
            get { return _includeThumbnails; }
            set { _includeThumbnails = value; }
        }

        public bool IncludeOtherSpouses
        {
            get { return _includeOtherSpouses; }
            set { _includeOtherSpouses = value; }
        }

        public bool IncludeSectionDividers
        {
            get { return _includeSectionDividers; }
            set { _includeSectionDividers = value; }
        }

        public bool IncludeBlankFacts
        {
            get { return _includeBlankFacts; }
            set { _includeBlankFacts = value; }
        }

        public bool UseSilhouettes
        {
            get { return _useSilhouettes; }
            set { _useSilhouettes = value; }
        }

        /// <summary>
        /// Write-only; sets the same field as ReportDataSource.
        /// </summary>
        public FGSFamily Family
        {
            set { _family = value; }
        }

        public bool ViewBlendedIcon
        {
            set {_viewBlendedIcon = value; }
        }

        /// <summary>
        /// Husband, wife and sources each get a one-item list, so each binds to a single record.
        /// Notes and sources receive data only when their sections are included; otherwise
        /// SetupReportSpecificSections hides them.
        /// </summary>
        public void InitDataSources()
        {
            _husband.DataManager = dbManager;
            _husband.WorkItem = WorkItem;

            _wife.DataManager = dbManager;
            _wife.WorkItem = WorkItem;

            _husband.Facts = _family.Husband.FormattedFacts;
            _husband.DataSource = new List<FGSSpouse> { _family.Husband };
            // The other-information subreport is fed the same spouse object as the main record.
            _husband.OtherSpouseInfo = _family.Husband;

            _wife.DataSource = new List<FGSSpouse> { _family.Wife };
            _wife.Facts = _family.Wife.FormattedFacts;
            _wife.OtherSpouseInfo = _family.Wife;

            // The children subreport receives the child list, data service, work item and
            // blended-family icon flag in a single call.
            _children.InitDataSources(_family.Children, this.dbManager, WorkItem, _viewBlendedIcon);

            if (itemsToIncludeOptions.NotesInclude)
            {
                _notes.DataSource = _family.Notes;
            }

            if (itemsToIncludeOptions.CitationsInclude)
            {
                _sources.DataSource = new List<FGSFamily> { _family };
            }
        }

        /// <summary>
        /// Husband and wife get identical layout options; the children subreport takes a similar
        /// set in a different parameter order.
        /// </summary>
        protected override void SetupReportSpecificSections()
        {
            _husband.SetupReportSpecificSections(_includeThumbnails, _includeOtherSpouses, _includeBlankFacts, fontOptions, width, _includeSectionDividers, Margins, _useSilhouettes);
            _wife.SetupReportSpecificSections(_includeThumbnails, _includeOtherSpouses, _includeBlankFacts, fontOptions, width, _includeSectionDividers, Margins, _useSilhouettes);
            _children.SetupReportSpecificSections(_includeThumbnails, fontOptions, width, Margins, _includeOtherSpouses, _includeBlankFacts, _useSilhouettes);
            
            if (itemsToIncludeOptions.NotesInclude)
            {
                _notes.SetupReportSpecificSections(fontOptions, width, Margins);
            }
            else
            {
                xrSubreportNotes.Visible = false;
            }

            if (itemsToIncludeOptions.CitationsInclude)
            {
                _sources.SetupReportSpecificSections(fontOptions, width, Margins);
            }
            else
            {
                xrSubreportSources.Visible = false;
            }

            xrLineFooter.Width = width;

            //family group picture
            if (null != _family.FamilyPicture)
            {
                xrPictureBoxFamily.Width = width;
                // The file's image is copied into a new Bitmap because an Image made by
                // Image.FromStream depends on its stream, which the using block closes. Any
                // exception is swallowed, so an unreadable file goes on to the check below like a
                // missing picture.
                try
                {
                    // dispose stream properly
                    using (FileStream temp_filestrem = new FileStream(_family.FamilyPicture.Filename, FileMode.Open, FileAccess.Read))
                    {
                        Image temp_image = Image.FromStream(temp_filestrem);
                        xrPictureBoxFamily.Image = new Bitmap(temp_image);
                        temp_image.Dispose();
                    }
                }
                catch{}
            }
            // Without a picture the box is removed, every subreport moves up by its height and
            // Detail shrinks by the same amount; e.g. a box 200 high moves a subreport at Y=230 to
            // Y=30.
            if (xrPictureBoxFamily.Image == null)
            {
                Detail.Controls.Remove(xrPictureBoxFamily);

                xrSubreportHusband.Location = new System.Drawing.Point(xrSubreportHusband.Location.X, xrSubreportHusband.Location.Y - xrPictureBoxFamily.Height);
                xrSubreportWife.Location = new System.Drawing.Point(xrSubreportWife.Location.X, xrSubreportWife.Location.Y - xrPictureBoxFamily.Height);
                xrSubreportChildren.Location = new System.Drawing.Point(xrSubreportChildren.Location.X, xrSubreportChildren.Location.Y - xrPictureBoxFamily.Height);
                xrSubreportNotes.Location = new System.Drawing.Point(xrSubreportNotes.Location.X, xrSubreportNotes.Location.Y - xrPictureBoxFamily.Height);
                xrSubreportSources.Location = new System.Drawing.Point(xrSubreportSources.Location.X, xrSubreportSources.Location.Y - xrPictureBoxFamily.Height);
                Detail.Height -= xrPictureBoxFamily.Height;
            }
        }

        /// <summary>
        /// _family and _viewBlendedIcon must already be set when this runs.
        /// </summary>
        protected override void CreateDataSet()
        {
            InitDataSources();
        }

        /// <summary>
        /// options must be a FamilyGroupSheetReportOptions, since the cast result is read below
        /// without a null check.
        /// </summary>
        public override void InitializeFromOptions(BaseReportOptions options, IDataService dataManager)
        {
            base.InitializeFromOptions(options, dataManager);

            FamilyGroupSheetReportOptions fgsOptions = options as FamilyGroupSheetReportOptions;
            _includeThumbnails = fgsOptions.IncludeThumbnails;
            _includeOtherSpouses = fgsOptions.IncludeOtherSpouses;
            _includeSectionDividers = fgsOptions.IncludeSectionDividers;
            _includeBlankFacts = fgsOptions.ItemsToIncludeOptions.FactsIncludeBlankFacts;
            _useSilhouettes = fgsOptions.UseSilhouettes;
            _viewBlendedIcon = fgsOptions.ShowBlendedFamilies;
			// The picture is looked up by media id only when the options don't already hold one,
			// and the result is written back into the options.
			if (null == fgsOptions.FamilyPicture && MediaID.None != fgsOptions.FamilyPictureMediaId)
            {
                fgsOptions.FamilyPicture = ((IMediaContainer)dbManager).Media.Get(fgsOptions.FamilyPictureMediaId);
            }
			// The spouse record is reloaded whenever an id is set, replacing any Spouse already in
			// the options.
			if (PersonID.None != (PersonID)fgsOptions.SpouseId)
            {
                fgsOptions.Spouse = this.dbManager.People.Get(fgsOptions.SpouseId);
            }
        }

        /// <summary>
        /// Write-only; the cast throws InvalidCastException for anything but an FGSFamily.
        /// </summary>
        public override object ReportDataSource
        {
            set
            {
                _family = (FGSFamily)value;
            }
        }

        /// <summary>
        /// Each subreport's report object is disposed before its control and the field is nulled,
        /// so a repeated call skips subreports already released.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            if (disposing)
            {
				xrPictureBoxFamily.Image = null;

				if (null != xrSubreportSources)
				{
					xrSubreportSources.ReportSource.Dispose();
					xrSubreportSources.Dispose();
					xrSubreportSources = null;
				}

				if (null != xrSubreportNotes)
				{
					xrSubreportNotes.ReportSource.Dispose();
					xrSubreportNotes.Dispose();
					xrSubreportNotes = null;
				}

				if (null != xrSubreportChildren)
				{
					xrSubreportChildren.ReportSource.Dispose();
					xrSubreportChildren.Dispose();
					xrSubreportChildren = null;
				}

				if (null != xrSubreportWife)
				{
					xrSubreportWife.ReportSource.Dispose();
					xrSubreportWife.Dispose();
					xrSubreportWife = null;
				}

				if (null != xrSubreportHusband)
				{
					xrSubreportHusband.ReportSource.Dispose();
					xrSubreportHusband.Dispose();
					xrSubreportHusband = null;
				}
			}
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private System.ComponentModel.IContainer components;
        private DevExpress.XtraReports.UI.XRSubreport xrSubreportSources;
        private DevExpress.XtraReports.UI.XRSubreport xrSubreportNotes;
        private DevExpress.XtraReports.UI.XRSubreport xrSubreportChildren;
        private DevExpress.XtraReports.UI.XRSubreport xrSubreportWife;
        private DevExpress.XtraReports.UI.XRSubreport xrSubreportHusband;
        /// <summary>
        /// Removed from Detail during setup when no family picture gets loaded.
        /// </summary>
        private DevExpress.XtraReports.UI.XRPictureBox xrPictureBoxFamily;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FGSReport));
            this.xrSubreportHusband = new DevExpress.XtraReports.UI.XRSubreport();
            this.xrSubreportWife = new DevExpress.XtraReports.UI.XRSubreport();
            this.xrSubreportChildren = new DevExpress.XtraReports.UI.XRSubreport();
            this.xrSubreportNotes = new DevExpress.XtraReports.UI.XRSubreport();
            this.xrSubreportSources = new DevExpress.XtraReports.UI.XRSubreport();
            this.xrPictureBoxFamily = new DevExpress.XtraReports.UI.XRPictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.dataSet)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // 
            // PageHeader
            // 
            this.PageHeader.StylePriority.UseBackColor = false;
            // 
            // Detail
            // 
            this.Detail.Controls.AddRange(new XRControl[] {
            this.xrPictureBoxFamily,
            this.xrSubreportSources,
            this.xrSubreportNotes,
            this.xrSubreportChildren,
            this.xrSubreportWife,
            this.xrSubreportHusband});
            resources.ApplyResources(this.Detail, "Detail");
            this.Detail.StylePriority.UseBackColor = false;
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
            // xrSubreportHusband
            // 
            resources.ApplyResources(this.xrSubreportHusband, "xrSubreportHusband");
            this.xrSubreportHusband.Name = "xrSubreportHusband";
            // 
            // xrSubreportWife
            // 
            resources.ApplyResources(this.xrSubreportWife, "xrSubreportWife");
            this.xrSubreportWife.Name = "xrSubreportWife";
            // 
            // xrSubreportChildren
            // 
            resources.ApplyResources(this.xrSubreportChildren, "xrSubreportChildren");
            this.xrSubreportChildren.Name = "xrSubreportChildren";
            // 
            // xrSubreportNotes
            // 
            resources.ApplyResources(this.xrSubreportNotes, "xrSubreportNotes");
            this.xrSubreportNotes.Name = "xrSubreportNotes";
            // 
            // xrSubreportSources
            // 
            resources.ApplyResources(this.xrSubreportSources, "xrSubreportSources");
            this.xrSubreportSources.Name = "xrSubreportSources";
            // 
            // xrPictureBoxFamily
            // 
            resources.ApplyResources(this.xrPictureBoxFamily, "xrPictureBoxFamily");
            this.xrPictureBoxFamily.Name = "xrPictureBoxFamily";
            this.xrPictureBoxFamily.Sizing = DevExpress.XtraPrinting.ImageSizeMode.ZoomImage;
            this.xrPictureBoxFamily.StylePriority.UseBackColor = false;
            // 
            // FGSReport
            // 
            this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.PageHeader,
            this.Detail,
            this.ReportFooter,
            this.PageFooter,
            this.topMarginBand1,
            this.bottomMarginBand1});
            this.Version = "12.2";
            ((System.ComponentModel.ISupportInitialize)(this.dataSet)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();

        }
        #endregion
    }
}
