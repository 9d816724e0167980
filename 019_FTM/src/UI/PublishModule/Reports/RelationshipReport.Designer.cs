namespace FTM.UI.PublishModule.Reports
{
    public partial class RelationshipReport
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private DevExpress.XtraReports.UI.XRPanel xrPanelTop;
        private DevExpress.XtraReports.UI.XRLabel xrLabelTopLeftDeath;
        private DevExpress.XtraReports.UI.XRLabel xrLabelTopLeftBirth;
        private DevExpress.XtraReports.UI.XRLabel xrDataTopLeftDeathDate;
        private DevExpress.XtraReports.UI.XRLabel xrDataTopLeftBirthPlace;
        private DevExpress.XtraReports.UI.XRLabel xrDataTopLeftBirthDate;
        private DevExpress.XtraReports.UI.XRLabel xrDataTopLeftName;
        private DevExpress.XtraReports.UI.XRPictureBox xrPictTopLeft;
        private DevExpress.XtraReports.UI.DetailReportBand DetailReport;
        private DevExpress.XtraReports.UI.DetailBand Detail1;
        private DevExpress.XtraReports.UI.XRPanel xrPanelLeft;
        private DevExpress.XtraReports.UI.XRLabel xrLabelLeftDeath;
        private DevExpress.XtraReports.UI.XRLabel xrLabelLeftBirth;
        private DevExpress.XtraReports.UI.XRLabel xrDataLeftDeathDate;
        private DevExpress.XtraReports.UI.XRLabel xrDataLeftBirthDate;
        private DevExpress.XtraReports.UI.XRLabel xrDataLeftName;
        private DevExpress.XtraReports.UI.XRPictureBox xrPictLeft;
        private DevExpress.XtraReports.UI.XRPanel xrPanelRight;
        private DevExpress.XtraReports.UI.XRLabel xrLabelRightDeath;
        private DevExpress.XtraReports.UI.XRLabel xrLabelRightBirth;
        private DevExpress.XtraReports.UI.XRLabel xrDataRightDeathDate;
        private DevExpress.XtraReports.UI.XRLabel xrDataRightBirthDate;
        private DevExpress.XtraReports.UI.XRLabel xrDataRightName;
        private DevExpress.XtraReports.UI.XRPictureBox xrPictRight;
        private DevExpress.XtraReports.UI.XRLabel xrDataRightRelationship;
        private DevExpress.XtraReports.UI.XRLabel xrDataLeftRelationship;
        private DevExpress.XtraReports.UI.XRLabel xrDataTopRelationship;
        private DevExpress.XtraReports.UI.XRLine xrLine1;
        private DevExpress.XtraReports.UI.XRLabel xrLabelRelationship;
        private DevExpress.XtraReports.UI.ReportFooterBand ReportFooterCC;
        private DevExpress.XtraReports.UI.XRLabel xrDataCanon;
        private DevExpress.XtraReports.UI.XRLabel xrDataCivil;
        private DevExpress.XtraReports.UI.XRLabel xrLabelCanon;
        private DevExpress.XtraReports.UI.XRLabel xrLabelCivil;
        private DevExpress.XtraReports.UI.XRLine xrLine3;
        private DevExpress.XtraReports.UI.XRLine xrLine4;
        private DevExpress.XtraReports.UI.XRPanel xrPanelCivilCanon;
        private DevExpress.XtraReports.UI.XRPanel xrPanelLeftInner;
        private DevExpress.XtraReports.UI.XRPanel xrPanelRightInner;
        private DevExpress.XtraReports.UI.XRPanel xrPanelTopInner;
        private DevExpress.XtraReports.UI.XRLabel xrDataTopLeftDeathPlace;
        private DevExpress.XtraReports.UI.XRLabel xrDataLeftDeathPlace;
        private DevExpress.XtraReports.UI.XRLabel xrDataLeftBirthPlace;
        private DevExpress.XtraReports.UI.XRLabel xrDataRightDeathPlace;
        private DevExpress.XtraReports.UI.XRLabel xrDataRightBirthPlace;
        private DevExpress.XtraReports.UI.XRLine xrLineLeft;
        private DevExpress.XtraReports.UI.XRLine xrLineRight;
        private DevExpress.XtraReports.UI.XRLabel xrLabelTopRightDeath;
        private DevExpress.XtraReports.UI.XRLabel xrLabelTopRightBirth;
        private DevExpress.XtraReports.UI.XRLabel xrDataTopRightDeathPlace;
        private DevExpress.XtraReports.UI.XRLabel xrDataTopRightDeathDate;
        private DevExpress.XtraReports.UI.XRLabel xrDataTopRightBirthPlace;
        private DevExpress.XtraReports.UI.XRLabel xrDataTopRightBirthDate;
        private DevExpress.XtraReports.UI.XRLabel xrDataTopRightName;
        private DevExpress.XtraReports.UI.XRPictureBox xrPictTopRight;
        private DevExpress.XtraReports.UI.XRLine xrLineTopDivider;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RelationshipReport));
            this.xrPanelTop = new DevExpress.XtraReports.UI.XRPanel();
            this.xrDataTopRelationship = new DevExpress.XtraReports.UI.XRLabel();
            this.xrPanelTopInner = new DevExpress.XtraReports.UI.XRPanel();
            this.xrLabelTopRightDeath = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabelTopRightBirth = new DevExpress.XtraReports.UI.XRLabel();
            this.xrDataTopRightDeathPlace = new DevExpress.XtraReports.UI.XRLabel();
            this.xrDataTopRightDeathDate = new DevExpress.XtraReports.UI.XRLabel();
            this.xrDataTopRightBirthPlace = new DevExpress.XtraReports.UI.XRLabel();
            this.xrDataTopRightBirthDate = new DevExpress.XtraReports.UI.XRLabel();
            this.xrDataTopRightName = new DevExpress.XtraReports.UI.XRLabel();
            this.xrPictTopRight = new DevExpress.XtraReports.UI.XRPictureBox();
            this.xrDataTopLeftDeathPlace = new DevExpress.XtraReports.UI.XRLabel();
            this.xrPictTopLeft = new DevExpress.XtraReports.UI.XRPictureBox();
            this.xrDataTopLeftBirthPlace = new DevExpress.XtraReports.UI.XRLabel();
            this.xrDataTopLeftDeathDate = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabelTopLeftDeath = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabelTopLeftBirth = new DevExpress.XtraReports.UI.XRLabel();
            this.xrDataTopLeftName = new DevExpress.XtraReports.UI.XRLabel();
            this.xrDataTopLeftBirthDate = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLineTopDivider = new DevExpress.XtraReports.UI.XRLine();
            this.xrLabelRelationship = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLine1 = new DevExpress.XtraReports.UI.XRLine();
            this.DetailReport = new DevExpress.XtraReports.UI.DetailReportBand();
            this.Detail1 = new DevExpress.XtraReports.UI.DetailBand();
            this.xrPanelRight = new DevExpress.XtraReports.UI.XRPanel();
            this.xrPanelRightInner = new DevExpress.XtraReports.UI.XRPanel();
            this.xrDataRightDeathPlace = new DevExpress.XtraReports.UI.XRLabel();
            this.xrDataRightBirthPlace = new DevExpress.XtraReports.UI.XRLabel();
            this.xrDataRightName = new DevExpress.XtraReports.UI.XRLabel();
            this.xrDataRightBirthDate = new DevExpress.XtraReports.UI.XRLabel();
            this.xrDataRightDeathDate = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabelRightDeath = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabelRightBirth = new DevExpress.XtraReports.UI.XRLabel();
            this.xrPictRight = new DevExpress.XtraReports.UI.XRPictureBox();
            this.xrDataRightRelationship = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLineRight = new DevExpress.XtraReports.UI.XRLine();
            this.xrPanelLeft = new DevExpress.XtraReports.UI.XRPanel();
            this.xrPanelLeftInner = new DevExpress.XtraReports.UI.XRPanel();
            this.xrDataLeftDeathPlace = new DevExpress.XtraReports.UI.XRLabel();
            this.xrDataLeftBirthPlace = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabelLeftDeath = new DevExpress.XtraReports.UI.XRLabel();
            this.xrPictLeft = new DevExpress.XtraReports.UI.XRPictureBox();
            this.xrDataLeftBirthDate = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabelLeftBirth = new DevExpress.XtraReports.UI.XRLabel();
            this.xrDataLeftDeathDate = new DevExpress.XtraReports.UI.XRLabel();
            this.xrDataLeftName = new DevExpress.XtraReports.UI.XRLabel();
            this.xrDataLeftRelationship = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLineLeft = new DevExpress.XtraReports.UI.XRLine();
            this.ReportFooterCC = new DevExpress.XtraReports.UI.ReportFooterBand();
            this.xrPanelCivilCanon = new DevExpress.XtraReports.UI.XRPanel();
            this.xrLine4 = new DevExpress.XtraReports.UI.XRLine();
            this.xrLabelCivil = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLine3 = new DevExpress.XtraReports.UI.XRLine();
            this.xrDataCanon = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabelCanon = new DevExpress.XtraReports.UI.XRLabel();
            this.xrDataCivil = new DevExpress.XtraReports.UI.XRLabel();
            ((System.ComponentModel.ISupportInitialize)(this.dataSet)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // 
            // PageHeader
            // 
            this.PageHeader.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrLabelRelationship,
            this.xrLine1});
            resources.ApplyResources(this.PageHeader, "PageHeader");
            this.PageHeader.StylePriority.UseBackColor = false;
            this.PageHeader.Controls.SetChildIndex(this.xrLine1, 0);
            this.PageHeader.Controls.SetChildIndex(this.xrLabelRelationship, 0);
            this.PageHeader.Controls.SetChildIndex(this.xrLabelReportTitle, 0);
            this.PageHeader.Controls.SetChildIndex(this.xrLabelBookHeader, 0);
            // 
            // Detail
            // 
            resources.ApplyResources(this.Detail, "Detail");
            this.Detail.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrPanelTop});
            this.Detail.KeepTogether = true;
            this.Detail.StylePriority.UseBackColor = false;
            // 
            // ReportFooter
            // 
            resources.ApplyResources(this.ReportFooter, "ReportFooter");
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
            // xrPanelTop
            // 
            resources.ApplyResources(this.xrPanelTop, "xrPanelTop");
            this.xrPanelTop.BorderWidth = 3;
            this.xrPanelTop.CanGrow = false;
            this.xrPanelTop.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrDataTopRelationship,
            this.xrPanelTopInner});
            this.xrPanelTop.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Tag", null, "tagAncestor.colID")});
            this.xrPanelTop.Name = "xrPanelTop";
            this.xrPanelTop.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrPanelMiddle_BeforePrint);
            // 
            // xrDataTopRelationship
            // 
            resources.ApplyResources(this.xrDataTopRelationship, "xrDataTopRelationship");
            this.xrDataTopRelationship.CanGrow = false;
            this.xrDataTopRelationship.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabPerson.colGeneral")});
            this.xrDataTopRelationship.KeepTogether = true;
            this.xrDataTopRelationship.Name = "xrDataTopRelationship";
            this.xrDataTopRelationship.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrDataTopRelationship.StylePriority.UseBackColor = false;
            this.xrDataTopRelationship.WordWrap = false;
            this.xrDataTopRelationship.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrData_BeforePrint);
            // 
            // xrPanelTopInner
            // 
            resources.ApplyResources(this.xrPanelTopInner, "xrPanelTopInner");
            this.xrPanelTopInner.Borders = DevExpress.XtraPrinting.BorderSide.All;
            this.xrPanelTopInner.CanGrow = false;
            this.xrPanelTopInner.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrLabelTopRightDeath,
            this.xrLabelTopRightBirth,
            this.xrDataTopRightDeathPlace,
            this.xrDataTopRightDeathDate,
            this.xrDataTopRightBirthPlace,
            this.xrDataTopRightBirthDate,
            this.xrDataTopRightName,
            this.xrPictTopRight,
            this.xrDataTopLeftDeathPlace,
            this.xrPictTopLeft,
            this.xrDataTopLeftBirthPlace,
            this.xrDataTopLeftDeathDate,
            this.xrLabelTopLeftDeath,
            this.xrLabelTopLeftBirth,
            this.xrDataTopLeftName,
            this.xrDataTopLeftBirthDate,
            this.xrLineTopDivider});
            this.xrPanelTopInner.Name = "xrPanelTopInner";
            this.xrPanelTopInner.StylePriority.UseBackColor = false;
            // 
            // xrLabelTopRightDeath
            // 
            this.xrLabelTopRightDeath.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrLabelTopRightDeath.CanGrow = false;
            resources.ApplyResources(this.xrLabelTopRightDeath, "xrLabelTopRightDeath");
            this.xrLabelTopRightDeath.KeepTogether = true;
            this.xrLabelTopRightDeath.Name = "xrLabelTopRightDeath";
            this.xrLabelTopRightDeath.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 0, 0, 0, 100F);
            this.xrLabelTopRightDeath.StylePriority.UseBorders = false;
            this.xrLabelTopRightDeath.StylePriority.UsePadding = false;
            this.xrLabelTopRightDeath.StylePriority.UseTextAlignment = false;
            this.xrLabelTopRightDeath.WordWrap = false;
            this.xrLabelTopRightDeath.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrData_BeforePrint);
            // 
            // xrLabelTopRightBirth
            // 
            this.xrLabelTopRightBirth.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrLabelTopRightBirth.CanGrow = false;
            resources.ApplyResources(this.xrLabelTopRightBirth, "xrLabelTopRightBirth");
            this.xrLabelTopRightBirth.KeepTogether = true;
            this.xrLabelTopRightBirth.Name = "xrLabelTopRightBirth";
            this.xrLabelTopRightBirth.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 0, 0, 0, 100F);
            this.xrLabelTopRightBirth.StylePriority.UseBorders = false;
            this.xrLabelTopRightBirth.StylePriority.UsePadding = false;
            this.xrLabelTopRightBirth.StylePriority.UseTextAlignment = false;
            this.xrLabelTopRightBirth.WordWrap = false;
            this.xrLabelTopRightBirth.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrData_BeforePrint);
            // 
            // xrDataTopRightDeathPlace
            // 
            this.xrDataTopRightDeathPlace.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrDataTopRightDeathPlace.CanGrow = false;
            this.xrDataTopRightDeathPlace.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabSpouse.colDeathPlace")});
            resources.ApplyResources(this.xrDataTopRightDeathPlace, "xrDataTopRightDeathPlace");
            this.xrDataTopRightDeathPlace.KeepTogether = true;
            this.xrDataTopRightDeathPlace.Name = "xrDataTopRightDeathPlace";
            this.xrDataTopRightDeathPlace.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 0, 0, 0, 100F);
            this.xrDataTopRightDeathPlace.StylePriority.UseBorders = false;
            this.xrDataTopRightDeathPlace.StylePriority.UsePadding = false;
            this.xrDataTopRightDeathPlace.StylePriority.UseTextAlignment = false;
            this.xrDataTopRightDeathPlace.WordWrap = false;
            this.xrDataTopRightDeathPlace.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrData_BeforePrint);
            // 
            // xrDataTopRightDeathDate
            // 
            this.xrDataTopRightDeathDate.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrDataTopRightDeathDate.CanGrow = false;
            this.xrDataTopRightDeathDate.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabSpouse.colDeathDate")});
            resources.ApplyResources(this.xrDataTopRightDeathDate, "xrDataTopRightDeathDate");
            this.xrDataTopRightDeathDate.KeepTogether = true;
            this.xrDataTopRightDeathDate.Name = "xrDataTopRightDeathDate";
            this.xrDataTopRightDeathDate.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 0, 0, 0, 100F);
            this.xrDataTopRightDeathDate.StylePriority.UseBorders = false;
            this.xrDataTopRightDeathDate.StylePriority.UsePadding = false;
            this.xrDataTopRightDeathDate.StylePriority.UseTextAlignment = false;
            this.xrDataTopRightDeathDate.WordWrap = false;
            this.xrDataTopRightDeathDate.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrData_BeforePrint);
            // 
            // xrDataTopRightBirthPlace
            // 
            this.xrDataTopRightBirthPlace.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrDataTopRightBirthPlace.CanGrow = false;
            this.xrDataTopRightBirthPlace.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabSpouse.colBirthPlace")});
            resources.ApplyResources(this.xrDataTopRightBirthPlace, "xrDataTopRightBirthPlace");
            this.xrDataTopRightBirthPlace.KeepTogether = true;
            this.xrDataTopRightBirthPlace.Name = "xrDataTopRightBirthPlace";
            this.xrDataTopRightBirthPlace.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 0, 0, 0, 100F);
            this.xrDataTopRightBirthPlace.StylePriority.UseBorders = false;
            this.xrDataTopRightBirthPlace.StylePriority.UsePadding = false;
            this.xrDataTopRightBirthPlace.StylePriority.UseTextAlignment = false;
            this.xrDataTopRightBirthPlace.WordWrap = false;
            this.xrDataTopRightBirthPlace.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrData_BeforePrint);
            // 
            // xrDataTopRightBirthDate
            // 
            this.xrDataTopRightBirthDate.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrDataTopRightBirthDate.CanGrow = false;
            this.xrDataTopRightBirthDate.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabSpouse.colBirthDate")});
            resources.ApplyResources(this.xrDataTopRightBirthDate, "xrDataTopRightBirthDate");
            this.xrDataTopRightBirthDate.KeepTogether = true;
            this.xrDataTopRightBirthDate.Name = "xrDataTopRightBirthDate";
            this.xrDataTopRightBirthDate.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 0, 0, 0, 100F);
            this.xrDataTopRightBirthDate.StylePriority.UseBorders = false;
            this.xrDataTopRightBirthDate.StylePriority.UsePadding = false;
            this.xrDataTopRightBirthDate.StylePriority.UseTextAlignment = false;
            this.xrDataTopRightBirthDate.WordWrap = false;
            this.xrDataTopRightBirthDate.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrData_BeforePrint);
            // 
            // xrDataTopRightName
            // 
            this.xrDataTopRightName.Borders = DevExpress.XtraPrinting.BorderSide.Bottom;
            this.xrDataTopRightName.BorderWidth = 1;
            this.xrDataTopRightName.CanGrow = false;
            this.xrDataTopRightName.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabSpouse.colName"),
            new DevExpress.XtraReports.UI.XRBinding("Tag", null, "tabSpouse.colPersonID"),
            new DevExpress.XtraReports.UI.XRBinding("Bookmark", null, "tabSpouse.colPersonID")});
            resources.ApplyResources(this.xrDataTopRightName, "xrDataTopRightName");
            this.xrDataTopRightName.KeepTogether = true;
            this.xrDataTopRightName.Name = "xrDataTopRightName";
            this.xrDataTopRightName.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 0, 0, 0, 100F);
            this.xrDataTopRightName.StylePriority.UseBorderWidth = false;
            this.xrDataTopRightName.StylePriority.UsePadding = false;
            this.xrDataTopRightName.StylePriority.UseTextAlignment = false;
            this.xrDataTopRightName.WordWrap = false;
            this.xrDataTopRightName.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrName_BeforePrint);
            // 
            // xrPictTopRight
            // 
            resources.ApplyResources(this.xrPictTopRight, "xrPictTopRight");
            this.xrPictTopRight.BorderWidth = 0;
            this.xrPictTopRight.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Tag", null, "tabSpouse.colID")});
            this.xrPictTopRight.Name = "xrPictTopRight";
            this.xrPictTopRight.Sizing = DevExpress.XtraPrinting.ImageSizeMode.ZoomImage;
            this.xrPictTopRight.StylePriority.UseBorderColor = false;
            this.xrPictTopRight.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrPicture_BeforePrint);
            // 
            // xrDataTopLeftDeathPlace
            // 
            this.xrDataTopLeftDeathPlace.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrDataTopLeftDeathPlace.CanGrow = false;
            this.xrDataTopLeftDeathPlace.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabPerson.colDeathPlace")});
            resources.ApplyResources(this.xrDataTopLeftDeathPlace, "xrDataTopLeftDeathPlace");
            this.xrDataTopLeftDeathPlace.KeepTogether = true;
            this.xrDataTopLeftDeathPlace.Name = "xrDataTopLeftDeathPlace";
            this.xrDataTopLeftDeathPlace.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 0, 0, 0, 100F);
            this.xrDataTopLeftDeathPlace.StylePriority.UseBorders = false;
            this.xrDataTopLeftDeathPlace.StylePriority.UsePadding = false;
            this.xrDataTopLeftDeathPlace.StylePriority.UseTextAlignment = false;
            this.xrDataTopLeftDeathPlace.WordWrap = false;
            this.xrDataTopLeftDeathPlace.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrData_BeforePrint);
            // 
            // xrPictTopLeft
            // 
            resources.ApplyResources(this.xrPictTopLeft, "xrPictTopLeft");
            this.xrPictTopLeft.BorderWidth = 0;
            this.xrPictTopLeft.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Tag", null, "tabPerson.colID")});
            this.xrPictTopLeft.Name = "xrPictTopLeft";
            this.xrPictTopLeft.Sizing = DevExpress.XtraPrinting.ImageSizeMode.ZoomImage;
            this.xrPictTopLeft.StylePriority.UseBorderColor = false;
            this.xrPictTopLeft.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrPicture_BeforePrint);
            // 
            // xrDataTopLeftBirthPlace
            // 
            this.xrDataTopLeftBirthPlace.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrDataTopLeftBirthPlace.CanGrow = false;
            this.xrDataTopLeftBirthPlace.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabPerson.colBirthPlace")});
            resources.ApplyResources(this.xrDataTopLeftBirthPlace, "xrDataTopLeftBirthPlace");
            this.xrDataTopLeftBirthPlace.KeepTogether = true;
            this.xrDataTopLeftBirthPlace.Name = "xrDataTopLeftBirthPlace";
            this.xrDataTopLeftBirthPlace.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 0, 0, 0, 100F);
            this.xrDataTopLeftBirthPlace.StylePriority.UseBorders = false;
            this.xrDataTopLeftBirthPlace.StylePriority.UsePadding = false;
            this.xrDataTopLeftBirthPlace.StylePriority.UseTextAlignment = false;
            this.xrDataTopLeftBirthPlace.WordWrap = false;
            this.xrDataTopLeftBirthPlace.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrData_BeforePrint);
            // 
            // xrDataTopLeftDeathDate
            // 
            this.xrDataTopLeftDeathDate.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrDataTopLeftDeathDate.CanGrow = false;
            this.xrDataTopLeftDeathDate.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabPerson.colDeathDate")});
            resources.ApplyResources(this.xrDataTopLeftDeathDate, "xrDataTopLeftDeathDate");
            this.xrDataTopLeftDeathDate.KeepTogether = true;
            this.xrDataTopLeftDeathDate.Name = "xrDataTopLeftDeathDate";
            this.xrDataTopLeftDeathDate.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 0, 0, 0, 100F);
            this.xrDataTopLeftDeathDate.StylePriority.UseBorders = false;
            this.xrDataTopLeftDeathDate.StylePriority.UsePadding = false;
            this.xrDataTopLeftDeathDate.StylePriority.UseTextAlignment = false;
            this.xrDataTopLeftDeathDate.WordWrap = false;
            this.xrDataTopLeftDeathDate.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrData_BeforePrint);
            // 
            // xrLabelTopLeftDeath
            // 
            this.xrLabelTopLeftDeath.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrLabelTopLeftDeath.CanGrow = false;
            resources.ApplyResources(this.xrLabelTopLeftDeath, "xrLabelTopLeftDeath");
            this.xrLabelTopLeftDeath.KeepTogether = true;
            this.xrLabelTopLeftDeath.Name = "xrLabelTopLeftDeath";
            this.xrLabelTopLeftDeath.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 0, 0, 0, 100F);
            this.xrLabelTopLeftDeath.StylePriority.UseBorders = false;
            this.xrLabelTopLeftDeath.StylePriority.UsePadding = false;
            this.xrLabelTopLeftDeath.StylePriority.UseTextAlignment = false;
            this.xrLabelTopLeftDeath.WordWrap = false;
            this.xrLabelTopLeftDeath.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrData_BeforePrint);
            // 
            // xrLabelTopLeftBirth
            // 
            this.xrLabelTopLeftBirth.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrLabelTopLeftBirth.CanGrow = false;
            resources.ApplyResources(this.xrLabelTopLeftBirth, "xrLabelTopLeftBirth");
            this.xrLabelTopLeftBirth.KeepTogether = true;
            this.xrLabelTopLeftBirth.Name = "xrLabelTopLeftBirth";
            this.xrLabelTopLeftBirth.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 0, 0, 0, 100F);
            this.xrLabelTopLeftBirth.StylePriority.UseBorders = false;
            this.xrLabelTopLeftBirth.StylePriority.UsePadding = false;
            this.xrLabelTopLeftBirth.StylePriority.UseTextAlignment = false;
            this.xrLabelTopLeftBirth.WordWrap = false;
            this.xrLabelTopLeftBirth.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrData_BeforePrint);
            // 
            // xrDataTopLeftName
            // 
            this.xrDataTopLeftName.Borders = DevExpress.XtraPrinting.BorderSide.Bottom;
            this.xrDataTopLeftName.BorderWidth = 1;
            this.xrDataTopLeftName.CanGrow = false;
            this.xrDataTopLeftName.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabPerson.colName"),
            new DevExpress.XtraReports.UI.XRBinding("Tag", null, "tabPerson.colPersonID"),
            new DevExpress.XtraReports.UI.XRBinding("Bookmark", null, "tabPerson.colPersonID")});
            resources.ApplyResources(this.xrDataTopLeftName, "xrDataTopLeftName");
            this.xrDataTopLeftName.KeepTogether = true;
            this.xrDataTopLeftName.Name = "xrDataTopLeftName";
            this.xrDataTopLeftName.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 0, 0, 0, 100F);
            this.xrDataTopLeftName.StylePriority.UseBorderWidth = false;
            this.xrDataTopLeftName.StylePriority.UsePadding = false;
            this.xrDataTopLeftName.StylePriority.UseTextAlignment = false;
            this.xrDataTopLeftName.WordWrap = false;
            this.xrDataTopLeftName.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrName_BeforePrint);
            // 
            // xrDataTopLeftBirthDate
            // 
            this.xrDataTopLeftBirthDate.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrDataTopLeftBirthDate.CanGrow = false;
            this.xrDataTopLeftBirthDate.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabPerson.colBirthDate")});
            resources.ApplyResources(this.xrDataTopLeftBirthDate, "xrDataTopLeftBirthDate");
            this.xrDataTopLeftBirthDate.KeepTogether = true;
            this.xrDataTopLeftBirthDate.Name = "xrDataTopLeftBirthDate";
            this.xrDataTopLeftBirthDate.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 0, 0, 0, 100F);
            this.xrDataTopLeftBirthDate.StylePriority.UseBorders = false;
            this.xrDataTopLeftBirthDate.StylePriority.UsePadding = false;
            this.xrDataTopLeftBirthDate.StylePriority.UseTextAlignment = false;
            this.xrDataTopLeftBirthDate.WordWrap = false;
            this.xrDataTopLeftBirthDate.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrData_BeforePrint);
            // 
            // xrLineTopDivider
            // 
            this.xrLineTopDivider.BorderWidth = 0;
            resources.ApplyResources(this.xrLineTopDivider, "xrLineTopDivider");
            this.xrLineTopDivider.LineDirection = DevExpress.XtraReports.UI.LineDirection.Vertical;
            this.xrLineTopDivider.LineStyle = System.Drawing.Drawing2D.DashStyle.Dot;
            this.xrLineTopDivider.LineWidth = 2;
            this.xrLineTopDivider.Name = "xrLineTopDivider";
            this.xrLineTopDivider.StylePriority.UseBorderWidth = false;
            this.xrLineTopDivider.StylePriority.UseForeColor = false;
            // 
            // xrLabelRelationship
            // 
            this.xrLabelRelationship.CanShrink = true;
            this.xrLabelRelationship.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "RelationshipType")});
            resources.ApplyResources(this.xrLabelRelationship, "xrLabelRelationship");
            this.xrLabelRelationship.Name = "xrLabelRelationship";
            this.xrLabelRelationship.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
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
            this.Detail1,
            this.ReportFooterCC});
            this.DetailReport.DataMember = "tabPersonPair";
            this.DetailReport.DataSource = this.dataSet;
            this.DetailReport.Level = 0;
            this.DetailReport.Name = "DetailReport";
            // 
            // Detail1
            // 
            resources.ApplyResources(this.Detail1, "Detail1");
            this.Detail1.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrPanelRight,
            this.xrPanelLeft});
            this.Detail1.KeepTogether = true;
            this.Detail1.Name = "Detail1";
            // 
            // xrPanelRight
            // 
            this.xrPanelRight.CanGrow = false;
            this.xrPanelRight.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrPanelRightInner,
            this.xrDataRightRelationship,
            this.xrLineRight});
            this.xrPanelRight.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Tag", null, "tabPersonPair.colID2")});
            resources.ApplyResources(this.xrPanelRight, "xrPanelRight");
            this.xrPanelRight.Name = "xrPanelRight";
            this.xrPanelRight.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrPanelRight_BeforePrint);
            // 
            // xrPanelRightInner
            // 
            this.xrPanelRightInner.Borders = DevExpress.XtraPrinting.BorderSide.All;
            this.xrPanelRightInner.CanGrow = false;
            this.xrPanelRightInner.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrDataRightDeathPlace,
            this.xrDataRightBirthPlace,
            this.xrDataRightName,
            this.xrDataRightBirthDate,
            this.xrDataRightDeathDate,
            this.xrLabelRightDeath,
            this.xrLabelRightBirth,
            this.xrPictRight});
            resources.ApplyResources(this.xrPanelRightInner, "xrPanelRightInner");
            this.xrPanelRightInner.Name = "xrPanelRightInner";
            // 
            // xrDataRightDeathPlace
            // 
            this.xrDataRightDeathPlace.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrDataRightDeathPlace.CanGrow = false;
            this.xrDataRightDeathPlace.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabPersonPair.colDeathPlace2")});
            resources.ApplyResources(this.xrDataRightDeathPlace, "xrDataRightDeathPlace");
            this.xrDataRightDeathPlace.KeepTogether = true;
            this.xrDataRightDeathPlace.Name = "xrDataRightDeathPlace";
            this.xrDataRightDeathPlace.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 0, 0, 0, 100F);
            this.xrDataRightDeathPlace.StylePriority.UseBorders = false;
            this.xrDataRightDeathPlace.StylePriority.UsePadding = false;
            this.xrDataRightDeathPlace.StylePriority.UseTextAlignment = false;
            this.xrDataRightDeathPlace.WordWrap = false;
            this.xrDataRightDeathPlace.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrData_BeforePrint);
            // 
            // xrDataRightBirthPlace
            // 
            this.xrDataRightBirthPlace.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrDataRightBirthPlace.CanGrow = false;
            this.xrDataRightBirthPlace.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabPersonPair.colBirthPlace2")});
            resources.ApplyResources(this.xrDataRightBirthPlace, "xrDataRightBirthPlace");
            this.xrDataRightBirthPlace.KeepTogether = true;
            this.xrDataRightBirthPlace.Name = "xrDataRightBirthPlace";
            this.xrDataRightBirthPlace.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 0, 0, 0, 100F);
            this.xrDataRightBirthPlace.StylePriority.UseBorders = false;
            this.xrDataRightBirthPlace.StylePriority.UsePadding = false;
            this.xrDataRightBirthPlace.StylePriority.UseTextAlignment = false;
            this.xrDataRightBirthPlace.WordWrap = false;
            this.xrDataRightBirthPlace.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrData_BeforePrint);
            // 
            // xrDataRightName
            // 
            this.xrDataRightName.Borders = DevExpress.XtraPrinting.BorderSide.Bottom;
            this.xrDataRightName.CanGrow = false;
            this.xrDataRightName.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabPersonPair.colName2"),
            new DevExpress.XtraReports.UI.XRBinding("Tag", null, "tabPersonPair.colPersonID2"),
            new DevExpress.XtraReports.UI.XRBinding("Bookmark", null, "tabPersonPair.colPersonID2")});
            resources.ApplyResources(this.xrDataRightName, "xrDataRightName");
            this.xrDataRightName.KeepTogether = true;
            this.xrDataRightName.Name = "xrDataRightName";
            this.xrDataRightName.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 0, 0, 0, 100F);
            this.xrDataRightName.StylePriority.UsePadding = false;
            this.xrDataRightName.StylePriority.UseTextAlignment = false;
            this.xrDataRightName.WordWrap = false;
            this.xrDataRightName.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrName_BeforePrint);
            // 
            // xrDataRightBirthDate
            // 
            this.xrDataRightBirthDate.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrDataRightBirthDate.CanGrow = false;
            this.xrDataRightBirthDate.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabPersonPair.colBirthDate2")});
            resources.ApplyResources(this.xrDataRightBirthDate, "xrDataRightBirthDate");
            this.xrDataRightBirthDate.KeepTogether = true;
            this.xrDataRightBirthDate.Name = "xrDataRightBirthDate";
            this.xrDataRightBirthDate.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 0, 0, 0, 100F);
            this.xrDataRightBirthDate.StylePriority.UseBorders = false;
            this.xrDataRightBirthDate.StylePriority.UsePadding = false;
            this.xrDataRightBirthDate.StylePriority.UseTextAlignment = false;
            this.xrDataRightBirthDate.WordWrap = false;
            this.xrDataRightBirthDate.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrData_BeforePrint);
            // 
            // xrDataRightDeathDate
            // 
            this.xrDataRightDeathDate.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrDataRightDeathDate.CanGrow = false;
            this.xrDataRightDeathDate.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabPersonPair.colDeathDate2")});
            resources.ApplyResources(this.xrDataRightDeathDate, "xrDataRightDeathDate");
            this.xrDataRightDeathDate.KeepTogether = true;
            this.xrDataRightDeathDate.Name = "xrDataRightDeathDate";
            this.xrDataRightDeathDate.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 0, 0, 0, 100F);
            this.xrDataRightDeathDate.StylePriority.UseBorders = false;
            this.xrDataRightDeathDate.StylePriority.UsePadding = false;
            this.xrDataRightDeathDate.StylePriority.UseTextAlignment = false;
            this.xrDataRightDeathDate.WordWrap = false;
            this.xrDataRightDeathDate.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrData_BeforePrint);
            // 
            // xrLabelRightDeath
            // 
            this.xrLabelRightDeath.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrLabelRightDeath.CanGrow = false;
            resources.ApplyResources(this.xrLabelRightDeath, "xrLabelRightDeath");
            this.xrLabelRightDeath.KeepTogether = true;
            this.xrLabelRightDeath.Name = "xrLabelRightDeath";
            this.xrLabelRightDeath.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 0, 0, 0, 100F);
            this.xrLabelRightDeath.StylePriority.UseBorders = false;
            this.xrLabelRightDeath.StylePriority.UsePadding = false;
            this.xrLabelRightDeath.StylePriority.UseTextAlignment = false;
            this.xrLabelRightDeath.WordWrap = false;
            this.xrLabelRightDeath.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrData_BeforePrint);
            // 
            // xrLabelRightBirth
            // 
            this.xrLabelRightBirth.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrLabelRightBirth.CanGrow = false;
            resources.ApplyResources(this.xrLabelRightBirth, "xrLabelRightBirth");
            this.xrLabelRightBirth.KeepTogether = true;
            this.xrLabelRightBirth.Name = "xrLabelRightBirth";
            this.xrLabelRightBirth.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 0, 0, 0, 100F);
            this.xrLabelRightBirth.StylePriority.UseBorders = false;
            this.xrLabelRightBirth.StylePriority.UsePadding = false;
            this.xrLabelRightBirth.StylePriority.UseTextAlignment = false;
            this.xrLabelRightBirth.WordWrap = false;
            this.xrLabelRightBirth.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrData_BeforePrint);
            // 
            // xrPictRight
            // 
            resources.ApplyResources(this.xrPictRight, "xrPictRight");
            this.xrPictRight.BorderWidth = 0;
            this.xrPictRight.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Tag", null, "tabPersonPair.colID2")});
            this.xrPictRight.Name = "xrPictRight";
            this.xrPictRight.Sizing = DevExpress.XtraPrinting.ImageSizeMode.ZoomImage;
            this.xrPictRight.StylePriority.UseBorderColor = false;
            this.xrPictRight.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrPicture_BeforePrint);
            // 
            // xrDataRightRelationship
            // 
            resources.ApplyResources(this.xrDataRightRelationship, "xrDataRightRelationship");
            this.xrDataRightRelationship.CanGrow = false;
            this.xrDataRightRelationship.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabPersonPair.colGeneral2")});
            this.xrDataRightRelationship.KeepTogether = true;
            this.xrDataRightRelationship.Name = "xrDataRightRelationship";
            this.xrDataRightRelationship.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrDataRightRelationship.WordWrap = false;
            this.xrDataRightRelationship.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrData_BeforePrint);
            // 
            // xrLineRight
            // 
            resources.ApplyResources(this.xrLineRight, "xrLineRight");
            this.xrLineRight.LineDirection = DevExpress.XtraReports.UI.LineDirection.Vertical;
            this.xrLineRight.Name = "xrLineRight";
            // 
            // xrPanelLeft
            // 
            resources.ApplyResources(this.xrPanelLeft, "xrPanelLeft");
            this.xrPanelLeft.CanGrow = false;
            this.xrPanelLeft.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrPanelLeftInner,
            this.xrDataLeftRelationship,
            this.xrLineLeft});
            this.xrPanelLeft.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Tag", null, "tabPersonPair.colID1")});
            this.xrPanelLeft.Name = "xrPanelLeft";
            this.xrPanelLeft.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrPanelLeft_BeforePrint);
            // 
            // xrPanelLeftInner
            // 
            this.xrPanelLeftInner.Borders = DevExpress.XtraPrinting.BorderSide.All;
            this.xrPanelLeftInner.CanGrow = false;
            this.xrPanelLeftInner.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrDataLeftDeathPlace,
            this.xrDataLeftBirthPlace,
            this.xrLabelLeftDeath,
            this.xrPictLeft,
            this.xrDataLeftBirthDate,
            this.xrLabelLeftBirth,
            this.xrDataLeftDeathDate,
            this.xrDataLeftName});
            resources.ApplyResources(this.xrPanelLeftInner, "xrPanelLeftInner");
            this.xrPanelLeftInner.Name = "xrPanelLeftInner";
            // 
            // xrDataLeftDeathPlace
            // 
            this.xrDataLeftDeathPlace.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrDataLeftDeathPlace.CanGrow = false;
            this.xrDataLeftDeathPlace.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabPersonPair.colDeathPlace1")});
            resources.ApplyResources(this.xrDataLeftDeathPlace, "xrDataLeftDeathPlace");
            this.xrDataLeftDeathPlace.KeepTogether = true;
            this.xrDataLeftDeathPlace.Name = "xrDataLeftDeathPlace";
            this.xrDataLeftDeathPlace.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 0, 0, 0, 100F);
            this.xrDataLeftDeathPlace.StylePriority.UseBorders = false;
            this.xrDataLeftDeathPlace.StylePriority.UsePadding = false;
            this.xrDataLeftDeathPlace.StylePriority.UseTextAlignment = false;
            this.xrDataLeftDeathPlace.WordWrap = false;
            this.xrDataLeftDeathPlace.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrData_BeforePrint);
            // 
            // xrDataLeftBirthPlace
            // 
            this.xrDataLeftBirthPlace.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrDataLeftBirthPlace.CanGrow = false;
            this.xrDataLeftBirthPlace.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabPersonPair.colBirthPlace1")});
            resources.ApplyResources(this.xrDataLeftBirthPlace, "xrDataLeftBirthPlace");
            this.xrDataLeftBirthPlace.KeepTogether = true;
            this.xrDataLeftBirthPlace.Name = "xrDataLeftBirthPlace";
            this.xrDataLeftBirthPlace.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 0, 0, 0, 100F);
            this.xrDataLeftBirthPlace.StylePriority.UseBorders = false;
            this.xrDataLeftBirthPlace.StylePriority.UsePadding = false;
            this.xrDataLeftBirthPlace.StylePriority.UseTextAlignment = false;
            this.xrDataLeftBirthPlace.WordWrap = false;
            this.xrDataLeftBirthPlace.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrData_BeforePrint);
            // 
            // xrLabelLeftDeath
            // 
            this.xrLabelLeftDeath.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrLabelLeftDeath.CanGrow = false;
            resources.ApplyResources(this.xrLabelLeftDeath, "xrLabelLeftDeath");
            this.xrLabelLeftDeath.KeepTogether = true;
            this.xrLabelLeftDeath.Name = "xrLabelLeftDeath";
            this.xrLabelLeftDeath.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 0, 0, 0, 100F);
            this.xrLabelLeftDeath.StylePriority.UseBorders = false;
            this.xrLabelLeftDeath.StylePriority.UsePadding = false;
            this.xrLabelLeftDeath.StylePriority.UseTextAlignment = false;
            this.xrLabelLeftDeath.WordWrap = false;
            this.xrLabelLeftDeath.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrData_BeforePrint);
            // 
            // xrPictLeft
            // 
            resources.ApplyResources(this.xrPictLeft, "xrPictLeft");
            this.xrPictLeft.BorderWidth = 0;
            this.xrPictLeft.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Tag", null, "tabPersonPair.colID1")});
            this.xrPictLeft.Name = "xrPictLeft";
            this.xrPictLeft.Sizing = DevExpress.XtraPrinting.ImageSizeMode.ZoomImage;
            this.xrPictLeft.StylePriority.UseBorderColor = false;
            this.xrPictLeft.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrPicture_BeforePrint);
            // 
            // xrDataLeftBirthDate
            // 
            this.xrDataLeftBirthDate.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrDataLeftBirthDate.CanGrow = false;
            this.xrDataLeftBirthDate.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabPersonPair.colBirthDate1")});
            resources.ApplyResources(this.xrDataLeftBirthDate, "xrDataLeftBirthDate");
            this.xrDataLeftBirthDate.KeepTogether = true;
            this.xrDataLeftBirthDate.Name = "xrDataLeftBirthDate";
            this.xrDataLeftBirthDate.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 0, 0, 0, 100F);
            this.xrDataLeftBirthDate.StylePriority.UseBorders = false;
            this.xrDataLeftBirthDate.StylePriority.UsePadding = false;
            this.xrDataLeftBirthDate.StylePriority.UseTextAlignment = false;
            this.xrDataLeftBirthDate.WordWrap = false;
            this.xrDataLeftBirthDate.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrData_BeforePrint);
            // 
            // xrLabelLeftBirth
            // 
            this.xrLabelLeftBirth.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrLabelLeftBirth.CanGrow = false;
            resources.ApplyResources(this.xrLabelLeftBirth, "xrLabelLeftBirth");
            this.xrLabelLeftBirth.KeepTogether = true;
            this.xrLabelLeftBirth.Name = "xrLabelLeftBirth";
            this.xrLabelLeftBirth.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 0, 0, 0, 100F);
            this.xrLabelLeftBirth.StylePriority.UseBorders = false;
            this.xrLabelLeftBirth.StylePriority.UsePadding = false;
            this.xrLabelLeftBirth.StylePriority.UseTextAlignment = false;
            this.xrLabelLeftBirth.WordWrap = false;
            this.xrLabelLeftBirth.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrData_BeforePrint);
            // 
            // xrDataLeftDeathDate
            // 
            this.xrDataLeftDeathDate.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrDataLeftDeathDate.CanGrow = false;
            this.xrDataLeftDeathDate.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabPersonPair.colDeathDate1")});
            resources.ApplyResources(this.xrDataLeftDeathDate, "xrDataLeftDeathDate");
            this.xrDataLeftDeathDate.KeepTogether = true;
            this.xrDataLeftDeathDate.Name = "xrDataLeftDeathDate";
            this.xrDataLeftDeathDate.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 0, 0, 0, 100F);
            this.xrDataLeftDeathDate.StylePriority.UseBorders = false;
            this.xrDataLeftDeathDate.StylePriority.UsePadding = false;
            this.xrDataLeftDeathDate.StylePriority.UseTextAlignment = false;
            this.xrDataLeftDeathDate.WordWrap = false;
            this.xrDataLeftDeathDate.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrData_BeforePrint);
            // 
            // xrDataLeftName
            // 
            this.xrDataLeftName.Borders = DevExpress.XtraPrinting.BorderSide.Bottom;
            this.xrDataLeftName.CanGrow = false;
            this.xrDataLeftName.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabPersonPair.colName1"),
            new DevExpress.XtraReports.UI.XRBinding("Tag", null, "tabPersonPair.colPersonID1"),
            new DevExpress.XtraReports.UI.XRBinding("Bookmark", null, "tabPersonPair.colPersonID1")});
            resources.ApplyResources(this.xrDataLeftName, "xrDataLeftName");
            this.xrDataLeftName.KeepTogether = true;
            this.xrDataLeftName.Name = "xrDataLeftName";
            this.xrDataLeftName.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 0, 0, 0, 100F);
            this.xrDataLeftName.StylePriority.UsePadding = false;
            this.xrDataLeftName.StylePriority.UseTextAlignment = false;
            this.xrDataLeftName.WordWrap = false;
            this.xrDataLeftName.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrName_BeforePrint);
            // 
            // xrDataLeftRelationship
            // 
            resources.ApplyResources(this.xrDataLeftRelationship, "xrDataLeftRelationship");
            this.xrDataLeftRelationship.CanGrow = false;
            this.xrDataLeftRelationship.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabPersonPair.colGeneral1")});
            this.xrDataLeftRelationship.KeepTogether = true;
            this.xrDataLeftRelationship.Name = "xrDataLeftRelationship";
            this.xrDataLeftRelationship.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrDataLeftRelationship.WordWrap = false;
            this.xrDataLeftRelationship.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrData_BeforePrint);
            // 
            // xrLineLeft
            // 
            resources.ApplyResources(this.xrLineLeft, "xrLineLeft");
            this.xrLineLeft.LineDirection = DevExpress.XtraReports.UI.LineDirection.Vertical;
            this.xrLineLeft.Name = "xrLineLeft";
            // 
            // ReportFooterCC
            // 
            this.ReportFooterCC.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrPanelCivilCanon});
            resources.ApplyResources(this.ReportFooterCC, "ReportFooterCC");
            this.ReportFooterCC.KeepTogether = true;
            this.ReportFooterCC.Name = "ReportFooterCC";
            this.ReportFooterCC.PrintAtBottom = true;
            // 
            // xrPanelCivilCanon
            // 
            this.xrPanelCivilCanon.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrLine4,
            this.xrLabelCivil,
            this.xrLine3,
            this.xrDataCanon,
            this.xrLabelCanon,
            this.xrDataCivil});
            resources.ApplyResources(this.xrPanelCivilCanon, "xrPanelCivilCanon");
            this.xrPanelCivilCanon.Name = "xrPanelCivilCanon";
            // 
            // xrLine4
            // 
            this.xrLine4.BorderWidth = 3;
            resources.ApplyResources(this.xrLine4, "xrLine4");
            this.xrLine4.Name = "xrLine4";
            // 
            // xrLabelCivil
            // 
            this.xrLabelCivil.CanGrow = false;
            this.xrLabelCivil.CanShrink = true;
            resources.ApplyResources(this.xrLabelCivil, "xrLabelCivil");
            this.xrLabelCivil.Name = "xrLabelCivil";
            this.xrLabelCivil.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrLabelCivil.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrData_BeforePrint);
            // 
            // xrLine3
            // 
            this.xrLine3.BorderWidth = 3;
            resources.ApplyResources(this.xrLine3, "xrLine3");
            this.xrLine3.Name = "xrLine3";
            // 
            // xrDataCanon
            // 
            this.xrDataCanon.CanGrow = false;
            this.xrDataCanon.CanShrink = true;
            this.xrDataCanon.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "Canon")});
            resources.ApplyResources(this.xrDataCanon, "xrDataCanon");
            this.xrDataCanon.Name = "xrDataCanon";
            this.xrDataCanon.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrDataCanon.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrData_BeforePrint);
            // 
            // xrLabelCanon
            // 
            this.xrLabelCanon.CanGrow = false;
            this.xrLabelCanon.CanShrink = true;
            resources.ApplyResources(this.xrLabelCanon, "xrLabelCanon");
            this.xrLabelCanon.Name = "xrLabelCanon";
            this.xrLabelCanon.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrLabelCanon.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrData_BeforePrint);
            // 
            // xrDataCivil
            // 
            this.xrDataCivil.CanGrow = false;
            this.xrDataCivil.CanShrink = true;
            this.xrDataCivil.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "Civil")});
            resources.ApplyResources(this.xrDataCivil, "xrDataCivil");
            this.xrDataCivil.Name = "xrDataCivil";
            this.xrDataCivil.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrDataCivil.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrData_BeforePrint);
            // 
            // RelationshipReport
            // 
            this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.PageHeader,
            this.Detail,
            this.ReportFooter,
            this.PageFooter,
            this.DetailReport,
            this.topMarginBand1,
            this.bottomMarginBand1});
            this.Version = "10.1";
            this.Controls.SetChildIndex(this.bottomMarginBand1, 0);
            this.Controls.SetChildIndex(this.topMarginBand1, 0);
            this.Controls.SetChildIndex(this.DetailReport, 0);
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
