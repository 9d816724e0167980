/*
 * Builds a paged table of per-person data errors, with one detail row per record (name, birth date
 * and error text) under a header row whose columns match. InitializeFromOptions copies the divider
 * flag and the error selection from the options. SetupReportSpecificSections then applies fonts,
 * stretches the lines and tables to the report width and picks the row divider. The name cell is
 * registered as clickable, and its Tag and Bookmark are bound to the person ID.
 */
using System.ComponentModel;
using DevExpress.XtraReports.UI;
using FTM.Charting.Shared.Models;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Utilities;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule.Reports
{
    public class DataErrorsReport : BaseReport
    {
        #region fields
        /// <summary>
        /// When true, SetupReportSpecificSections gives the detail table a bottom border to
        /// separate entries; when false, the table gets no border.
        /// </summary>
        private bool showDivider;

        /// <summary>
        /// Error selection copied from the options object; it is held here and exposed through
        /// ErrorsToInclude.
        /// </summary>
        private ErrorsToIncludeContainer errorsToInclude;

        private System.ComponentModel.IContainer components;
        private DevExpress.XtraReports.UI.XRLine xrLineTitle;
        private DevExpress.XtraReports.UI.XRLine xrLineHeader;
        /// <summary>
        /// The detail and header tables use the same three column weights (about 0.332, 0.232 and
        /// 0.435, summing to 1). Once both tables get the same width, the body columns line up
        /// under the header cells.
        /// </summary>
        private DevExpress.XtraReports.UI.XRTable xrTable;
        private DevExpress.XtraReports.UI.XRTableRow xrTableRowReportContents;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCellName;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCellError;
        private DevExpress.XtraReports.UI.XRTable xrTableHeader;
        private DevExpress.XtraReports.UI.XRTableRow xrTableRowHeaderContents;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCellHeaderName;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCellHeaderError;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCellHeaderBirth;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCellBirthDate;

        #endregion fields

        #region constructors
        public DataErrorsReport()
        {
            InitializeComponent();
            Name = PersonReportsResource.PersonReport_F_DataErrors;
            RegisterClickableReportItem(xrTableCellName);
        }
        #endregion constructors

        #region properties
        public bool ShowDivider
        {
            get { return showDivider; }
            set { showDivider = value; }
        }

        public ErrorsToIncludeContainer ErrorsToInclude
        {
            get { return errorsToInclude; }
            set { errorsToInclude = value; }
        }
        #endregion properties

        #region non-public methods
        #region initialization
        protected override void SetupReportSpecificSections()
        {
            TextOptions textOptions;

            // Header cells use the text options stored under key 10 and body cells those under
            // Report_Body. If a key is absent, TryGetValue leaves textOptions null and that null
            // is passed on to SetControlOptions.
            fontOptions.TextOptionsDictionary.TryGetValue(10, out textOptions);
            ReportUtils.SetControlOptions(xrTableCellHeaderName, textOptions, false);
            ReportUtils.SetControlOptions(xrTableCellHeaderError, textOptions, false);
            ReportUtils.SetControlOptions(xrTableCellHeaderBirth, textOptions, false);

            fontOptions.TextOptionsDictionary.TryGetValue((int)TextType.Report_Body, out textOptions);
            ReportUtils.SetControlOptions(xrTableCellName, textOptions, false);
            ReportUtils.SetControlOptions(xrTableCellError, textOptions, false);
            ReportUtils.SetControlOptions(xrTableCellBirthDate, textOptions, false);

            // All three lines and both tables get the same width, so the rules and the table
            // columns end at the same right edge.
            xrLineTitle.Width = width;
            xrLineHeader.Width = width;
            
            xrLineFooter.Width = width;
            xrTable.Width = width;
            xrTableHeader.Width = width;
            xrTable.Borders = showDivider ? DevExpress.XtraPrinting.BorderSide.Bottom : DevExpress.XtraPrinting.BorderSide.None;
        }

        #endregion initialization

        public override void InitializeFromOptions(BaseReportOptions options, IDataService dataManager)
        {
            // The options are read before the base call, so showDivider and errorsToInclude
            // already hold the new values when the base initialization proceeds.
            var dataErrors = options as DataErrorsReportOptions;
            showDivider = dataErrors.ShowDivider;
            errorsToInclude = dataErrors.ErrorsToInclude;
            base.InitializeFromOptions(options, dataManager);
        }

        /// <summary>
        /// The designer components container is disposed only during explicit disposal; the base
        /// report then releases its own resources.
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
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DataErrorsReport));
            this.xrLineTitle = new DevExpress.XtraReports.UI.XRLine();
            this.xrLineHeader = new DevExpress.XtraReports.UI.XRLine();
            this.xrTable = new DevExpress.XtraReports.UI.XRTable();
            this.xrTableRowReportContents = new DevExpress.XtraReports.UI.XRTableRow();
            this.xrTableCellName = new DevExpress.XtraReports.UI.XRTableCell();
            this.xrTableCellBirthDate = new DevExpress.XtraReports.UI.XRTableCell();
            this.xrTableCellError = new DevExpress.XtraReports.UI.XRTableCell();
            this.xrTableHeader = new DevExpress.XtraReports.UI.XRTable();
            this.xrTableRowHeaderContents = new DevExpress.XtraReports.UI.XRTableRow();
            this.xrTableCellHeaderName = new DevExpress.XtraReports.UI.XRTableCell();
            this.xrTableCellHeaderBirth = new DevExpress.XtraReports.UI.XRTableCell();
            this.xrTableCellHeaderError = new DevExpress.XtraReports.UI.XRTableCell();
            ((System.ComponentModel.ISupportInitialize)(this.dataSet)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.xrTable)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.xrTableHeader)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // 
            // PageHeader
            // 
            this.PageHeader.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrTableHeader,
            this.xrLineHeader,
            this.xrLineTitle});
            resources.ApplyResources(this.PageHeader, "PageHeader");
            this.PageHeader.StylePriority.UseBackColor = false;
            this.PageHeader.Controls.SetChildIndex(this.xrLineTitle, 0);
            this.PageHeader.Controls.SetChildIndex(this.xrLineHeader, 0);
            this.PageHeader.Controls.SetChildIndex(this.xrTableHeader, 0);
            this.PageHeader.Controls.SetChildIndex(this.xrLabelReportTitle, 0);
            this.PageHeader.Controls.SetChildIndex(this.xrLabelBookHeader, 0);
            // 
            // Detail
            // 
            this.Detail.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrTable});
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
            // xrLineTitle
            // 
            this.xrLineTitle.BorderWidth = 3;
            this.xrLineTitle.LineWidth = 3;
            resources.ApplyResources(this.xrLineTitle, "xrLineTitle");
            this.xrLineTitle.Name = "xrLineTitle";
            // 
            // xrLineHeader
            // 
            resources.ApplyResources(this.xrLineHeader, "xrLineHeader");
            this.xrLineHeader.Name = "xrLineHeader";
            // 
            // xrTable
            // 
            this.xrTable.BorderDashStyle = DevExpress.XtraPrinting.BorderDashStyle.Dot;
            resources.ApplyResources(this.xrTable, "xrTable");
            this.xrTable.Name = "xrTable";
            this.xrTable.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] {
            this.xrTableRowReportContents});
            this.xrTable.StylePriority.UseBorderDashStyle = false;
            // 
            // xrTableRowReportContents
            // 
            this.xrTableRowReportContents.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.xrTableCellName,
            this.xrTableCellBirthDate,
            this.xrTableCellError});
            this.xrTableRowReportContents.Name = "xrTableRowReportContents";
            this.xrTableRowReportContents.Weight = 1D;
            // 
            // xrTableCellName
            // 
            resources.ApplyResources(this.xrTableCellName, "xrTableCellName");
            this.xrTableCellName.BorderDashStyle = DevExpress.XtraPrinting.BorderDashStyle.Solid;
            this.xrTableCellName.CanShrink = true;
            this.xrTableCellName.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "DataError.Name"),
            new DevExpress.XtraReports.UI.XRBinding("Tag", null, "DataError.PersonID"),
            new DevExpress.XtraReports.UI.XRBinding("Bookmark", null, "DataError.PersonID")});
            this.xrTableCellName.Multiline = true;
            this.xrTableCellName.Name = "xrTableCellName";
            this.xrTableCellName.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrTableCellName.StylePriority.UseBorderColor = false;
            this.xrTableCellName.StylePriority.UseBorderDashStyle = false;
            this.xrTableCellName.Weight = 0.3323076923076923D;
            // 
            // xrTableCellBirthDate
            // 
            resources.ApplyResources(this.xrTableCellBirthDate, "xrTableCellBirthDate");
            this.xrTableCellBirthDate.BorderDashStyle = DevExpress.XtraPrinting.BorderDashStyle.Solid;
            this.xrTableCellBirthDate.CanShrink = true;
            this.xrTableCellBirthDate.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "DataError.BirthDate")});
            this.xrTableCellBirthDate.Multiline = true;
            this.xrTableCellBirthDate.Name = "xrTableCellBirthDate";
            this.xrTableCellBirthDate.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrTableCellBirthDate.StylePriority.UseBorderColor = false;
            this.xrTableCellBirthDate.StylePriority.UseBorderDashStyle = false;
            this.xrTableCellBirthDate.Weight = 0.2323076923076923D;
            // 
            // xrTableCellError
            // 
            resources.ApplyResources(this.xrTableCellError, "xrTableCellError");
            this.xrTableCellError.BorderDashStyle = DevExpress.XtraPrinting.BorderDashStyle.Solid;
            this.xrTableCellError.CanShrink = true;
            this.xrTableCellError.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "DataError.Error")});
            this.xrTableCellError.Multiline = true;
            this.xrTableCellError.Name = "xrTableCellError";
            this.xrTableCellError.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrTableCellError.StylePriority.UseBorderColor = false;
            this.xrTableCellError.StylePriority.UseBorderDashStyle = false;
            this.xrTableCellError.Weight = 0.43538461538461537D;
            // 
            // xrTableHeader
            // 
            resources.ApplyResources(this.xrTableHeader, "xrTableHeader");
            this.xrTableHeader.Name = "xrTableHeader";
            this.xrTableHeader.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] {
            this.xrTableRowHeaderContents});
            // 
            // xrTableRowHeaderContents
            // 
            this.xrTableRowHeaderContents.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.xrTableCellHeaderName,
            this.xrTableCellHeaderBirth,
            this.xrTableCellHeaderError});
            this.xrTableRowHeaderContents.Name = "xrTableRowHeaderContents";
            this.xrTableRowHeaderContents.Weight = 1D;
            // 
            // xrTableCellHeaderName
            // 
            this.xrTableCellHeaderName.Name = "xrTableCellHeaderName";
            this.xrTableCellHeaderName.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            resources.ApplyResources(this.xrTableCellHeaderName, "xrTableCellHeaderName");
            this.xrTableCellHeaderName.Weight = 0.3323076923076923D;
            // 
            // xrTableCellHeaderBirth
            // 
            this.xrTableCellHeaderBirth.Name = "xrTableCellHeaderBirth";
            this.xrTableCellHeaderBirth.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            resources.ApplyResources(this.xrTableCellHeaderBirth, "xrTableCellHeaderBirth");
            this.xrTableCellHeaderBirth.Weight = 0.2323076923076923D;
            // 
            // xrTableCellHeaderError
            // 
            this.xrTableCellHeaderError.Name = "xrTableCellHeaderError";
            this.xrTableCellHeaderError.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            resources.ApplyResources(this.xrTableCellHeaderError, "xrTableCellHeaderError");
            this.xrTableCellHeaderError.Weight = 0.43538461538461537D;
            // 
            // DataErrorsReport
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
            ((System.ComponentModel.ISupportInitialize)(this.xrTable)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.xrTableHeader)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();

        }
        #endregion Designer generated code
        #endregion non-public methods
    }
}
