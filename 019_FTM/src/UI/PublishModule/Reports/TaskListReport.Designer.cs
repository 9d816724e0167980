namespace FTM.UI.PublishModule.Reports
{
    public partial class TaskListReport
    {
        private System.ComponentModel.IContainer components = null;


        private DevExpress.XtraReports.UI.XRLine xrLineTitle;
        private DevExpress.XtraReports.UI.XRLabel xrDataComplete;
        private DevExpress.XtraReports.UI.XRLabel xrDataTask;
        private DevExpress.XtraReports.UI.XRLabel xrDataDue;
        private DevExpress.XtraReports.UI.XRLabel xrLabelDue;
        private DevExpress.XtraReports.UI.GroupHeaderBand GroupHeader1;
        private DevExpress.XtraReports.UI.XRPictureBox xrDataPriority;
        private DevExpress.XtraReports.UI.XRLabel xrLabelStatus;
        private DevExpress.XtraReports.UI.XRLabel xrLabelTask;
        private DevExpress.XtraReports.UI.XRControlStyle xrControlStyle1;
        private DevExpress.XtraReports.UI.XRLabel xrDataCreated;
        private DevExpress.XtraReports.UI.XRLabel xrDataCategories;
        private DevExpress.XtraReports.UI.XRLabel xrDataOwner;
        private DevExpress.XtraReports.UI.XRLabel xrLabelOwner;
        private DevExpress.XtraReports.UI.XRLabel xrLabelCategories;
        private DevExpress.XtraReports.UI.XRLabel xrLabelCreated;
        private DevExpress.XtraReports.UI.XRLine xrLineGroup;
        private DevExpress.XtraReports.UI.XRLine xrLineTask;


        /// <summary>Clean up any resources being used.</summary>
        /// <param name="disposing">
        ///     <see langword="true" /> if managed resources should be
        ///     disposed; otherwise, <see langword="false" />.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }


        #region Designer generated code

        /// <summary>
        ///     Required method for Designer support - do not modify the
        ///     contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof (TaskListReport));
            xrLabelDue = new DevExpress.XtraReports.UI.XRLabel();
            xrDataTask = new DevExpress.XtraReports.UI.XRLabel();
            xrDataDue = new DevExpress.XtraReports.UI.XRLabel();
            xrDataComplete = new DevExpress.XtraReports.UI.XRLabel();
            xrLineTitle = new DevExpress.XtraReports.UI.XRLine();
            GroupHeader1 = new DevExpress.XtraReports.UI.GroupHeaderBand();
            xrLabelStatus = new DevExpress.XtraReports.UI.XRLabel();
            xrLabelTask = new DevExpress.XtraReports.UI.XRLabel();
            xrLineGroup = new DevExpress.XtraReports.UI.XRLine();
            xrDataPriority = new DevExpress.XtraReports.UI.XRPictureBox();
            xrControlStyle1 = new DevExpress.XtraReports.UI.XRControlStyle();
            xrDataOwner = new DevExpress.XtraReports.UI.XRLabel();
            xrLabelOwner = new DevExpress.XtraReports.UI.XRLabel();
            xrDataCreated = new DevExpress.XtraReports.UI.XRLabel();
            xrDataCategories = new DevExpress.XtraReports.UI.XRLabel();
            xrLabelCategories = new DevExpress.XtraReports.UI.XRLabel();
            xrLabelCreated = new DevExpress.XtraReports.UI.XRLabel();
            xrLineTask = new DevExpress.XtraReports.UI.XRLine();
            ((System.ComponentModel.ISupportInitialize)(dataSet)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // 
            // PageHeader
            // 
            PageHeader.BackColor = System.Drawing.Color.Transparent;
            PageHeader.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            xrLineTitle});
            PageHeader.SizeF = new System.Drawing.SizeF(788F, 60.62499F);
            PageHeader.StylePriority.UseBackColor = false;
            PageHeader.Controls.SetChildIndex(this.xrLineTitle, 0);
            PageHeader.Controls.SetChildIndex(this.xrLabelReportTitle, 0);
            PageHeader.Controls.SetChildIndex(this.xrLabelBookHeader, 0);
            // 
            // Detail
            // 
            Detail.BackColor = System.Drawing.Color.Transparent;
            Detail.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            xrDataPriority,
            xrDataTask,
            xrDataDue,
            xrDataComplete,
            xrDataOwner,
            xrLabelOwner,
            xrDataCategories,
            xrLabelCategories,
            xrDataCreated,
            xrLabelCreated,
            xrLineTask});
            Detail.HeightF = 24.99998F;
            Detail.KeepTogether = true;
            Detail.StylePriority.UseBackColor = false;
            // 
            // PageFooter
            // 
            PageFooter.StylePriority.UseBackColor = false;
            // 
            // xrLabelReportTitle
            // 
            xrLabelReportTitle.StylePriority.UseFont = false;
            // 
            // xrLabelBookFooter
            // 
            xrLabelBookFooter.BackColor = System.Drawing.Color.Transparent;
            xrLabelBookFooter.StylePriority.UseBackColor = false;
            xrLabelBookFooter.StylePriority.UseFont = false;
            xrLabelBookFooter.StylePriority.UseTextAlignment = false;
            // 
            // xrLabelBookHeader
            // 
            xrLabelBookHeader.StylePriority.UseTextAlignment = false;
            // 
            // xrLabelPageNumber
            // 
            xrLabelPageNumber.BackColor = System.Drawing.Color.Transparent;
            xrLabelPageNumber.StylePriority.UseBackColor = false;
            xrLabelPageNumber.StylePriority.UseFont = false;
            xrLabelPageNumber.StylePriority.UseTextAlignment = false;
            // 
            // xrLabelDateTime
            // 
            xrLabelDateTime.StylePriority.UseFont = false;
            xrLabelDateTime.StylePriority.UseTextAlignment = false;
            // 
            // xrLabelDue
            // 
            xrLabelDue.CanShrink = true;
            xrLabelDue.Location = new System.Drawing.Point(666, 0);
            xrLabelDue.Name = "xrLabelDue";
            xrLabelDue.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            xrLabelDue.SizeF = new System.Drawing.SizeF(120F, 23F);
            xrLabelDue.StylePriority.UseTextAlignment = false;
            xrLabelDue.Text = "Due:";
            xrLabelDue.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            // 
            // xrDataTask
            // 
            xrDataTask.CanShrink = true;
            xrDataTask.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabTask.colDescription")});
            xrDataTask.Location = new System.Drawing.Point(126, 0);
            xrDataTask.Multiline = true;
            xrDataTask.Name = "xrDataTask";
            xrDataTask.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            xrDataTask.SizeF = new System.Drawing.SizeF(534F, 22.99998F);
            xrDataTask.Text = "xrDataTask";
            // 
            // xrDataDue
            // 
            xrDataDue.CanShrink = true;
            xrDataDue.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabTask.colDueDate")});
            xrDataDue.Location = new System.Drawing.Point(666, 0);
            xrDataDue.Name = "xrDataDue";
            xrDataDue.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            xrDataDue.SizeF = new System.Drawing.SizeF(120F, 23F);
            xrDataDue.StylePriority.UseTextAlignment = false;
            xrDataDue.Text = "xrDataDue";
            xrDataDue.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            xrDataDue.BeforePrint += xrDataDue_BeforePrint;
            // 
            // xrDataComplete
            // 
            xrDataComplete.Borders = ((DevExpress.XtraPrinting.BorderSide)(DevExpress.XtraPrinting.BorderSide.Left | DevExpress.XtraPrinting.BorderSide.Right));
            xrDataComplete.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabTask.colComplete")});
            xrDataComplete.Location = new System.Drawing.Point(0, 0);
            xrDataComplete.Name = "xrDataComplete";
            xrDataComplete.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            xrDataComplete.SizeF = new System.Drawing.SizeF(30F, 23F);
            xrDataComplete.Text = "xrDataComplete";
            // 
            // xrLineTitle
            // 
            xrLineTitle.BorderWidth = 3;
            xrLineTitle.LineWidth = 3;
            xrLineTitle.Location = new System.Drawing.Point(0, 47);
            xrLineTitle.Name = "xrLineTitle";
            xrLineTitle.SizeF = new System.Drawing.SizeF(786F, 4F);
            // 
            // GroupHeader1
            // 
            GroupHeader1.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            xrLabelStatus,
            xrLabelTask,
            xrLabelDue,
            xrLineGroup});
            GroupHeader1.HeightF = 58.99998F;
            GroupHeader1.Name = "GroupHeader1";
            GroupHeader1.RepeatEveryPage = true;
            // 
            // xrLabelStatus
            // 
            xrLabelStatus.CanShrink = true;
            xrLabelStatus.Location = new System.Drawing.Point(0, 0);
            xrLabelStatus.Name = "xrLabelStatus";
            xrLabelStatus.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            xrLabelStatus.SizeF = new System.Drawing.SizeF(30F, 23F);
            xrLabelStatus.StylePriority.UseTextAlignment = false;
            xrLabelStatus.Text = "Status:";
            xrLabelStatus.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            // 
            // xrLabelTask
            // 
            xrLabelTask.CanShrink = true;
            xrLabelTask.Location = new System.Drawing.Point(126, 0);
            xrLabelTask.Name = "xrLabelTask";
            xrLabelTask.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            xrLabelTask.SizeF = new System.Drawing.SizeF(510F, 23F);
            xrLabelTask.StylePriority.UseTextAlignment = false;
            xrLabelTask.Text = "Task:";
            xrLabelTask.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            // 
            // xrLineGroup
            // 
            xrLineGroup.Location = new System.Drawing.Point(0, 56);
            xrLineGroup.Name = "xrLineGroup";
            xrLineGroup.SizeF = new System.Drawing.SizeF(786F, 4F);
            // 
            // xrDataPriority
            // 
            xrDataPriority.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Tag", null, "tabTask.colPriority")});
            xrDataPriority.Location = new System.Drawing.Point(36, 0);
            xrDataPriority.Name = "xrDataPriority";
            xrDataPriority.SizeF = new System.Drawing.SizeF(84F, 22.99999F);
            xrDataPriority.BeforePrint += xrDataPriority_BeforePrint;
            // 
            // xrControlStyle1
            // 
            xrControlStyle1.Name = "xrControlStyle1";
            xrControlStyle1.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 100F);
            // 
            // xrDataOwner
            // 
            xrDataOwner.CanShrink = true;
            xrDataOwner.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Tag", null, "tabTask.colOwner"),
            new DevExpress.XtraReports.UI.XRBinding("Bookmark", null, "tabTask.colPersonId")});
            xrDataOwner.Location = new System.Drawing.Point(144, 23);
            xrDataOwner.Name = "xrDataOwner";
            xrDataOwner.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            xrDataOwner.SizeF = new System.Drawing.SizeF(174F, 23F);
            xrDataOwner.StylePriority.UseBackColor = false;
            xrDataOwner.Text = "xrDataOwner";
            xrDataOwner.BeforePrint += xrLabelOwner_BeforePrint;
            // 
            // xrLabelOwner
            // 
            xrLabelOwner.CanShrink = true;
            xrLabelOwner.Location = new System.Drawing.Point(126, 23);
            xrLabelOwner.Name = "xrLabelOwner";
            xrLabelOwner.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            xrLabelOwner.SizeF = new System.Drawing.SizeF(18F, 23F);
            xrLabelOwner.StylePriority.UseBackColor = false;
            xrLabelOwner.StylePriority.UseTextAlignment = false;
            xrLabelOwner.Text = "Owner:";
            xrLabelOwner.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            // 
            // xrDataCreated
            // 
            xrDataCreated.CanShrink = true;
            xrDataCreated.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Tag", null, "tabTask.colCreateDate")});
            xrDataCreated.Location = new System.Drawing.Point(582, 24);
            xrDataCreated.Name = "xrDataCreated";
            xrDataCreated.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            xrDataCreated.SizeF = new System.Drawing.SizeF(204F, 22.99999F);
            xrDataCreated.StylePriority.UseBackColor = false;
            xrDataCreated.Text = "xrDataCreated";
            xrDataCreated.BeforePrint += xrDataCreated_BeforePrint;
            // 
            // xrDataCategories
            // 
            xrDataCategories.CanShrink = true;
            xrDataCategories.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Tag", null, "tabTask.colCategories")});
            xrDataCategories.Location = new System.Drawing.Point(144, 46);
            xrDataCategories.Name = "xrDataCategories";
            xrDataCategories.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            xrDataCategories.SizeF = new System.Drawing.SizeF(174F, 22.99999F);
            xrDataCategories.StylePriority.UseBackColor = false;
            xrDataCategories.Text = "xrDataCategories";
            xrDataCategories.BeforePrint += xrDataCategories_BeforePrint;
            // 
            // xrLabelCategories
            // 
            xrLabelCategories.CanShrink = true;
            xrLabelCategories.Location = new System.Drawing.Point(126, 46);
            xrLabelCategories.Name = "xrLabelCategories";
            xrLabelCategories.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            xrLabelCategories.SizeF = new System.Drawing.SizeF(18F, 23F);
            xrLabelCategories.StylePriority.UseBackColor = false;
            xrLabelCategories.StylePriority.UseTextAlignment = false;
            xrLabelCategories.Text = "Cat:";
            xrLabelCategories.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            // 
            // xrLabelCreated
            // 
            xrLabelCreated.CanShrink = true;
            xrLabelCreated.Location = new System.Drawing.Point(540, 24);
            xrLabelCreated.Name = "xrLabelCreated";
            xrLabelCreated.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            xrLabelCreated.SizeF = new System.Drawing.SizeF(42F, 22.99999F);
            xrLabelCreated.StylePriority.UseBackColor = false;
            xrLabelCreated.StylePriority.UseTextAlignment = false;
            xrLabelCreated.Text = "Entered:";
            xrLabelCreated.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            // 
            // xrLineTask
            // 
            xrLineTask.Location = new System.Drawing.Point(36, 23);
            xrLineTask.Name = "xrLineTask";
            xrLineTask.SizeF = new System.Drawing.SizeF(750F, 2F);
            // 
            // TaskListReport
            // 
            Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            PageHeader,
            Detail,
            ReportFooter,
            PageFooter,
            topMarginBand1,
            bottomMarginBand1,
            GroupHeader1});
            StyleSheet.AddRange(new DevExpress.XtraReports.UI.XRControlStyle[] {
            xrControlStyle1});
            Version = "12.2";
            Controls.SetChildIndex(GroupHeader1, 0);
            Controls.SetChildIndex(bottomMarginBand1, 0);
            Controls.SetChildIndex(topMarginBand1, 0);
            Controls.SetChildIndex(PageFooter, 0);
            Controls.SetChildIndex(ReportFooter, 0);
            Controls.SetChildIndex(Detail, 0);
            Controls.SetChildIndex(PageHeader, 0);
            ((System.ComponentModel.ISupportInitialize)(dataSet)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
        }


        #endregion
    }
}
