/*
 * Builds a kinship table report in which each detail row shows a person's name, birth date and
 * relationship, plus optional civil and canon values, all bound from a kinship table in the
 * report's data set. InitializeFromOptions copies the divider and civil/canon flags from the
 * options. SetupReportSpecificSections reads those flags, applies header and body fonts, hides or
 * removes the divider, and places the columns from the report width. Because the layout step reads
 * the flags, they must be set before it runs. The person cell is registered as clickable and binds
 * a tag and a bookmark besides its text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using FTM.UI.PublishModule.Models.ReportOptions;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule.Reports
{
    public class KinshipReport : BaseReport
    {
        /// <summary>
        /// Defaults to false, so the civil and canon columns stay hidden unless options or the
        /// setter turn them on.
        /// </summary>
        private bool showCivilCanon;

        /// <summary>
        /// Defaults to true, so the divider is drawn unless it is turned off.
        /// </summary>
        bool showDivider = true;

        #region Designer Components

        IContainer components;
        private DevExpress.XtraReports.UI.XRLine xrLineTitle;
        private DevExpress.XtraReports.UI.XRLine xrLineHeader;
        private DevExpress.XtraReports.UI.XRLabel xrLabelName;
        private DevExpress.XtraReports.UI.XRLabel xrLabelRelationship;
        private DevExpress.XtraReports.UI.XRLabel xrLabelBirthDate;
        private DevExpress.XtraReports.UI.XRLabel xrDataRelationship;
        private DevExpress.XtraReports.UI.XRLabel xrDataBirthDate;
        private DevExpress.XtraReports.UI.XRLabel xrDataPerson;
        private DevExpress.XtraReports.UI.XRLine xrLineDivider;
        private DevExpress.XtraReports.UI.XRLabel xrDataCanon;
        private DevExpress.XtraReports.UI.XRLabel xrDataCivil;
        private DevExpress.XtraReports.UI.XRLabel xrLabelCanon;
        private DevExpress.XtraReports.UI.XRLabel xrLabelCivil;

        #endregion

        #region P R O P E R T I E S
        /// <summary>
        /// Sets a flag that determines whether the person's divider line between each
        /// person is shown.
        /// </summary>
        public bool ShowDivider
        {
            set { this.showDivider = value; }
        }

        /// <summary>
        /// Sets a flag that determines whether civil and canon birthdates for each
        /// are shown
        /// </summary>
        public bool ShowCivilCanon
        {
            set { this.showCivilCanon = value; }
        }
        #endregion

        public KinshipReport()
        {
            InitializeComponent();
            this.reportName = "KinshipReport";
            this.Name = RelationshipReportsResource.RelationshipReport_B_Kinship;

            RegisterClickableReportItem(this.xrDataPerson);
        }

        protected override void SetupReportSpecificSections()
        {
            // required here to set font size
            Charting.Shared.Models.TextOptions options;
            // If the key is absent, options becomes null and that null is still passed to each
            // SetControlOptions call.
            this.fontOptions.TextOptionsDictionary.TryGetValue((int)Charting.Shared.Models.TextType.Report_Headers, out options);
            Utilities.ReportUtils.SetControlOptions(this.xrLabelName, options, false);
            Utilities.ReportUtils.SetControlOptions(this.xrLabelBirthDate, options, false);
            Utilities.ReportUtils.SetControlOptions(this.xrLabelRelationship, options, false);
            Utilities.ReportUtils.SetControlOptions(this.xrLabelCivil, options, false);
            Utilities.ReportUtils.SetControlOptions(this.xrLabelCanon, options, false);


            // The same variable is reused, so the body style replaces the header style for the
            // data cells below.
            this.fontOptions.TextOptionsDictionary.TryGetValue((int)Charting.Shared.Models.TextType.Report_Body, out options);

            Utilities.ReportUtils.SetControlOptions(this.xrDataPerson, options, false);
            Utilities.ReportUtils.SetControlOptions(this.xrDataBirthDate, options, false);
            Utilities.ReportUtils.SetControlOptions(this.xrDataRelationship, options, false);
            Utilities.ReportUtils.SetControlOptions(this.xrDataCivil, options, false);
            Utilities.ReportUtils.SetControlOptions(this.xrDataCanon, options, false);

            this.xrLineTitle.Width = this.width;
            this.xrLineHeader.Width = this.width;
            this.xrLineDivider.Width = this.width;
            this.xrLineFooter.Width = this.width;

            // The line is taken out of Detail and the band is shortened by the line's height, so
            // rows do not keep the empty space. Each call with the flag off subtracts the height
            // again.
            if (!this.showDivider)
            {
                this.xrLineDivider.Visible = false;
                this.Detail.Controls.Remove(this.xrLineDivider);
                this.Detail.Height -= this.xrLineDivider.Height;
            }

            this.xrLabelCivil.Visible = this.showCivilCanon;
            this.xrLabelCanon.Visible = this.showCivilCanon;
            this.xrDataCivil.Visible = this.showCivilCanon;
            this.xrDataCanon.Visible = this.showCivilCanon;

            int newWidth;
            // Example: with width 700 and birth date, civil and canon cells each 100 wide, the
            // result is (700 - 300) / 2 = 200. With the flag off it is (700 - 100) / 2 = 300.
            // Integer division drops any odd unit.
            if (this.showCivilCanon)
            {                
                // reduce the width of the first two columns
                newWidth = (this.width - this.xrDataBirthDate.Width - this.xrDataCivil.Width - this.xrDataCanon.Width)/2;
            }
            else
            {
                // reduce the width of the first two columns
                newWidth = (this.width - this.xrDataBirthDate.Width)/2;
            }

            this.xrLabelName.Width = newWidth;

            this.xrDataPerson.Width = newWidth;
            // The birth date column starts where the name column ends. The relationship column
            // starts after the birth date cell, so with newWidth 200 it runs from 300 to 500.
            this.xrLabelBirthDate.Left = newWidth;
            this.xrDataBirthDate.Left = newWidth;

            this.xrLabelRelationship.Left = newWidth + this.xrDataBirthDate.Width;
            this.xrDataRelationship.Left = newWidth + this.xrDataBirthDate.Width;
            
            this.xrDataRelationship.Width = newWidth;

            // Civil and canon are right-aligned from the report width whatever the flag says. With
            // width 700 they sit at 500 and 600, just after the relationship column ends. When
            // hidden, they overlap the relationship column but are not drawn.
            this.xrLabelCivil.Left = this.width - this.xrLabelCivil.Width - this.xrLabelCanon.Width;
            this.xrDataCivil.Left = this.width - this.xrDataCivil.Width - this.xrDataCanon.Width;
            this.xrLabelCanon.Left = this.width - this.xrLabelCanon.Width;
            this.xrDataCanon.Left = this.width - this.xrDataCanon.Width;
        }

        public override void InitializeFromOptions(BaseReportOptions options, IDataService dataManager)
        {
            base.InitializeFromOptions(options, dataManager);
            // Options must be a KinshipReportOptions; any other type makes ro null and the next
            // line throws.
            KinshipReportOptions ro = options as KinshipReportOptions;
            this.showDivider = ro.ShowDivider;
            this.showCivilCanon = ro.ShowCivilCanon;
        }        

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(KinshipReport));
            this.xrDataCanon = new DevExpress.XtraReports.UI.XRLabel();
            this.xrDataCivil = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLineDivider = new DevExpress.XtraReports.UI.XRLine();
            this.xrDataBirthDate = new DevExpress.XtraReports.UI.XRLabel();
            this.xrDataRelationship = new DevExpress.XtraReports.UI.XRLabel();
            this.xrDataPerson = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLineTitle = new DevExpress.XtraReports.UI.XRLine();
            this.xrLabelCanon = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabelCivil = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabelRelationship = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLineHeader = new DevExpress.XtraReports.UI.XRLine();
            this.xrLabelBirthDate = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabelName = new DevExpress.XtraReports.UI.XRLabel();
            ((System.ComponentModel.ISupportInitialize)(this.dataSet)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // 
            // PageHeader
            // 
            this.PageHeader.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrLabelCanon,
            this.xrLabelCivil,
            this.xrLabelRelationship,
            this.xrLineHeader,
            this.xrLabelBirthDate,
            this.xrLabelName,
            this.xrLineTitle});
            resources.ApplyResources(this.PageHeader, "PageHeader");
            this.PageHeader.StylePriority.UseBackColor = false;
            this.PageHeader.Controls.SetChildIndex(this.xrLineTitle, 0);
            this.PageHeader.Controls.SetChildIndex(this.xrLabelName, 0);
            this.PageHeader.Controls.SetChildIndex(this.xrLabelBirthDate, 0);
            this.PageHeader.Controls.SetChildIndex(this.xrLineHeader, 0);
            this.PageHeader.Controls.SetChildIndex(this.xrLabelRelationship, 0);
            this.PageHeader.Controls.SetChildIndex(this.xrLabelCivil, 0);
            this.PageHeader.Controls.SetChildIndex(this.xrLabelCanon, 0);
            this.PageHeader.Controls.SetChildIndex(this.xrLabelReportTitle, 0);
            this.PageHeader.Controls.SetChildIndex(this.xrLabelBookHeader, 0);
            // 
            // Detail
            // 
            this.Detail.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrDataCanon,
            this.xrDataCivil,
            this.xrLineDivider,
            this.xrDataBirthDate,
            this.xrDataRelationship,
            this.xrDataPerson});
            resources.ApplyResources(this.Detail, "Detail");
            this.Detail.KeepTogether = true;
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
            // xrDataCanon
            // 
            resources.ApplyResources(this.xrDataCanon, "xrDataCanon");
            this.xrDataCanon.Borders = DevExpress.XtraPrinting.BorderSide.Bottom;
            this.xrDataCanon.CanShrink = true;
            this.xrDataCanon.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabKinship.colCanon")});
            this.xrDataCanon.KeepTogether = true;
            this.xrDataCanon.Name = "xrDataCanon";
            this.xrDataCanon.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            // 
            // xrDataCivil
            // 
            resources.ApplyResources(this.xrDataCivil, "xrDataCivil");
            this.xrDataCivil.Borders = DevExpress.XtraPrinting.BorderSide.Bottom;
            this.xrDataCivil.CanShrink = true;
            this.xrDataCivil.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabKinship.colCivil")});
            this.xrDataCivil.KeepTogether = true;
            this.xrDataCivil.Name = "xrDataCivil";
            this.xrDataCivil.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            // 
            // xrLineDivider
            // 
            resources.ApplyResources(this.xrLineDivider, "xrLineDivider");
            this.xrLineDivider.LineStyle = System.Drawing.Drawing2D.DashStyle.Dot;
            this.xrLineDivider.Name = "xrLineDivider";
            // 
            // xrDataBirthDate
            // 
            resources.ApplyResources(this.xrDataBirthDate, "xrDataBirthDate");
            this.xrDataBirthDate.Borders = DevExpress.XtraPrinting.BorderSide.Bottom;
            this.xrDataBirthDate.CanShrink = true;
            this.xrDataBirthDate.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabKinship.colBirthDate")});
            this.xrDataBirthDate.KeepTogether = true;
            this.xrDataBirthDate.Name = "xrDataBirthDate";
            this.xrDataBirthDate.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            // 
            // xrDataRelationship
            // 
            resources.ApplyResources(this.xrDataRelationship, "xrDataRelationship");
            this.xrDataRelationship.Borders = DevExpress.XtraPrinting.BorderSide.Bottom;
            this.xrDataRelationship.CanShrink = true;
            this.xrDataRelationship.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabKinship.colRelationship")});
            this.xrDataRelationship.KeepTogether = true;
            this.xrDataRelationship.Name = "xrDataRelationship";
            this.xrDataRelationship.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            // 
            // xrDataPerson
            // 
            resources.ApplyResources(this.xrDataPerson, "xrDataPerson");
            this.xrDataPerson.Borders = DevExpress.XtraPrinting.BorderSide.Bottom;
            this.xrDataPerson.CanShrink = true;
            this.xrDataPerson.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabKinship.colPersonName"),
            new DevExpress.XtraReports.UI.XRBinding("Tag", null, "tabKinship.colID"),
            new DevExpress.XtraReports.UI.XRBinding("Bookmark", null, "tabKinship.colPersonID")});
            this.xrDataPerson.KeepTogether = true;
            this.xrDataPerson.Name = "xrDataPerson";
            this.xrDataPerson.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            // 
            // xrLineTitle
            // 
            this.xrLineTitle.BorderWidth = 3;
            this.xrLineTitle.LineWidth = 3;
            resources.ApplyResources(this.xrLineTitle, "xrLineTitle");
            this.xrLineTitle.Name = "xrLineTitle";
            // 
            // xrLabelCanon
            // 
            this.xrLabelCanon.CanShrink = true;
            resources.ApplyResources(this.xrLabelCanon, "xrLabelCanon");
            this.xrLabelCanon.Name = "xrLabelCanon";
            this.xrLabelCanon.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            // 
            // xrLabelCivil
            // 
            this.xrLabelCivil.CanShrink = true;
            resources.ApplyResources(this.xrLabelCivil, "xrLabelCivil");
            this.xrLabelCivil.Name = "xrLabelCivil";
            this.xrLabelCivil.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            // 
            // xrLabelRelationship
            // 
            this.xrLabelRelationship.CanShrink = true;
            resources.ApplyResources(this.xrLabelRelationship, "xrLabelRelationship");
            this.xrLabelRelationship.Name = "xrLabelRelationship";
            this.xrLabelRelationship.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            // 
            // xrLineHeader
            // 
            resources.ApplyResources(this.xrLineHeader, "xrLineHeader");
            this.xrLineHeader.Name = "xrLineHeader";
            // 
            // xrLabelBirthDate
            // 
            this.xrLabelBirthDate.CanShrink = true;
            resources.ApplyResources(this.xrLabelBirthDate, "xrLabelBirthDate");
            this.xrLabelBirthDate.Name = "xrLabelBirthDate";
            this.xrLabelBirthDate.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            // 
            // xrLabelName
            // 
            this.xrLabelName.CanShrink = true;
            resources.ApplyResources(this.xrLabelName, "xrLabelName");
            this.xrLabelName.Name = "xrLabelName";
            this.xrLabelName.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            // 
            // KinshipReport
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

        /// <summary>
        /// Owned components are released only on an explicit dispose, and the base class is
        /// disposed in every case.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null)) 
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
