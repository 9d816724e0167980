/*
 * A Windows Forms publish toolbar that turns button clicks and share-menu choices into calls on
 * its presenter. The presenter is injected through a property setter, which links the view back to
 * it and sets the print and share state. The share button opens a context menu whose items are
 * shown or hidden each time it opens. That choice depends on the presenter's book mode, report
 * type and chart checks, and on the details flag. Category loads, settings changes and disposal
 * also go through here; the click handlers assume the presenter has already been injected.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.ObjectBuilder;
using FTM.Shared.Services;

namespace FTM.UI.PublishModule
{
    [ToolboxItem(false)]
    [SmartPart()]
    public class PublishButtonPanel : UserControl, IPublishButtonPanel
    {
        /// <summary>
        /// Set by the container through the WorkItem property; the menu logic reaches the sync
        /// service through the presenter's WorkItem instead.
        /// </summary>
        private WorkItem _workItem;

        /// <summary>
        /// Gates the share menu: when false, every send, export and order item is hidden on the
        /// next opening.
        /// </summary>
        private bool _detailsActive = false;

        public bool DetailsActive
        {
            get { return _detailsActive; }
            set { _detailsActive = value; }
        }

        private ToolTip toolTip;


        private PublishButtonPanelPresenter _presenter;

        private IContainer components;


        public FTM.UI.Common.ButtonPanel _PublishButtonPanel;
        private ContextMenuStrip shareContextMenuStrip;
        private ToolStripMenuItem exportToPDFToolStripMenuItem;
        private ToolStripMenuItem exportToCSVToolStripMenuItem;
        private ToolStripMenuItem exportToRTFToolStripMenuItem;
        private ToolStripMenuItem exportToJPGToolStripMenuItem;
        private ToolStripMenuItem exportToHTMLToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem sendAsPDFToolStripMenuItem;
        private ToolStripMenuItem sendAsCSVToolStripMenuItem;
        private ToolStripMenuItem sendAsRTFToolStripMenuItem;
        private ToolStripMenuItem sendAsImageToolStripMenuItem;
        private ToolStripMenuItem uploadToFenberaToolStripMenuItem;
        private ToolStripMenuItem uploadToFenberaPressToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem exportToOnePagePDFToolStripMenuItem;
        private ToolStripMenuItem orderLargePrintAtFamilyChartMastersToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator3;



        /// <summary>
        /// Theme colours, tooltips, images and click handlers are applied after
        /// InitializeComponent, because the designer code creates the inner panel these lines use.
        /// </summary>
        public PublishButtonPanel()
        {
            InitializeComponent();
            // Replaces the fixed colour the designer assigns, so the panel follows the user's
            // background setting.
            this.BackColor = FTM.Shared.Settings.Default.BackgroundPanel;
            // Setting the share menu as the button's ContextMenuStrip means right-clicking the
            // button opens the same menu as the click handler.
            _PublishButtonPanel.buttonShare.ContextMenuStrip = this.shareContextMenuStrip;
            _PublishButtonPanel.BackColor = FTM.Shared.Settings.Default.BackgroundPanel;
            _PublishButtonPanel.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
            _PublishButtonPanel.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
            _PublishButtonPanel.buttonPrint.Click += new System.EventHandler(this.buttonPrint_Click);
            _PublishButtonPanel.buttonShare.Click += new System.EventHandler(this.buttonShare_Click);

            // Creating the tooltip in the components container lets Dispose release it along with
            // the menu.
            toolTip = new System.Windows.Forms.ToolTip(this.components);

            toolTip.Active = true;
            toolTip.AutoPopDelay = 5000;
            toolTip.AutomaticDelay = 1000;
            toolTip.ReshowDelay = 500;
            toolTip.ShowAlways = true;

            toolTip.SetToolTip(_PublishButtonPanel.buttonAdd, FTM.Shared.GlobalStrings.AddReport);
            toolTip.SetToolTip(_PublishButtonPanel.buttonDelete, FTM.Shared.GlobalStrings.DeleteReport);
            toolTip.SetToolTip(_PublishButtonPanel.buttonPrint, FTM.Shared.GlobalStrings.PrintTooltip);
            toolTip.SetToolTip(_PublishButtonPanel.buttonShare, FTM.Shared.GlobalStrings.ShareTooltip);

            _PublishButtonPanel.buttonPrint.Visible = false;
            _PublishButtonPanel.buttonShare.Visible = true;
            _PublishButtonPanel.buttonPrint.Visible = true;

            // Images get indices in the order they are added, so add, delete, print and share
            // become 0 to 3, matching the ImageIndex values below; no button here uses the images
            // at 4 to 6.
            _PublishButtonPanel.imageListButtonPanel.Images.Add(FTM.Shared.GlobalResources.chartReport_add);
            _PublishButtonPanel.imageListButtonPanel.Images.Add(FTM.Shared.GlobalResources.chartReport_delete);
            _PublishButtonPanel.imageListButtonPanel.Images.Add(FTM.Shared.GlobalResources.tb_print);
            _PublishButtonPanel.imageListButtonPanel.Images.Add(FTM.Shared.GlobalResources.tb_share);
            _PublishButtonPanel.imageListButtonPanel.Images.Add(FTM.Shared.GlobalResources.lpane_index);
            _PublishButtonPanel.imageListButtonPanel.Images.Add(FTM.Shared.GlobalResources.tb_print_disabled);
            _PublishButtonPanel.imageListButtonPanel.Images.Add(FTM.Shared.GlobalResources.tb_share_disabled);

            _PublishButtonPanel.buttonAdd.ImageIndex = 0;
            _PublishButtonPanel.buttonDelete.ImageIndex = 1;
            _PublishButtonPanel.buttonPrint.ImageIndex = 2;
            _PublishButtonPanel.buttonShare.ImageIndex = 3;

            // The Opening handler hides this item again each time the menu opens, so it stays
            // hidden while the menu is shown.
            uploadToFenberaToolStripMenuItem.Visible = false;

        }
      
        /// <summary>
        /// The container creates a new presenter and assigns it here. The setter points the
        /// presenter's View at this panel and applies its initial print/share state. Every click
        /// handler needs _presenter, so it would fail if this setter had not run.
        /// </summary>
        [CreateNew()]
        public PublishButtonPanelPresenter Presenter
        {
            set
            {
                _presenter = value;
                _presenter.View = this;
                SetButtonState(_presenter.CheckButtonState());
            }
        }

        [ServiceDependency()]
        public WorkItem WorkItem
        {
            get { return _workItem; }
            set { _workItem = value; }
        }
        #region IPublishButtonPanel Members

        /// <summary>
        /// For saved charts, reports or books, Delete takes the print button's position and becomes
        /// visible; any other category hides it. Either way, its enabled state is then worked out
        /// again from read-only and saved-publication status.
        /// </summary>
        void IPublishButtonPanel.LoadButtons(string category)
        {
            //Sets up visibility of buttons based on module, etc; 
            if (category.Equals(SavedPublicationsResources.I_SavedCharts)
                || category.Equals(SavedPublicationsResources.J_SavedReports)
                || category.Equals(SavedPublicationsResources.K_SavedBooks))
            {
                _PublishButtonPanel.buttonDelete.Location = _PublishButtonPanel.buttonPrint.Location;
                _PublishButtonPanel.buttonDelete.Visible = true;
            }
            else
            {
                _PublishButtonPanel.buttonDelete.Visible = false;
            }

            UpdateUIComponentsState();
        }

        /// <summary>
        /// Only Delete is reset, since it is the one button LoadButtons shows or hides.
        /// </summary>
        void IPublishButtonPanel.ResetButtons()
        {
            //resets the visibility of all the buttons as false.. to prepare for new setting
            _PublishButtonPanel.buttonDelete.Visible = false;
        }

        void IPublishButtonPanel.EnablePrintShare(bool enable)
        {
            SetButtonState(enable);
        }

        /// <summary>
        /// Print and share are always enabled or disabled together; Refresh repaints the panel at
        /// once so the change shows.
        /// </summary>
        private void SetButtonState(bool enable)
        {
            if (enable)
            {
                _PublishButtonPanel.buttonShare.Enabled = true;
                _PublishButtonPanel.buttonPrint.Enabled = true;
            }
            else
            {
                _PublishButtonPanel.buttonShare.Enabled = false;
                _PublishButtonPanel.buttonPrint.Enabled = false;
            }

            Refresh();
        }

        private void buttonAdd_Click(object sender, EventArgs e)
        {
        }

        private void buttonDelete_Click(object sender, EventArgs e)
        {
            _presenter.DeletedSavedPublication();
        }

        private void buttonPrint_Click(object sender, EventArgs e)
        {
            _presenter.OnPublish_PrintChart(null);
        }

        /// <summary>
        /// Pops the menu at the share button's bottom-left corner in the inner panel's coordinates,
        /// opening down and right; showing it raises Opening, which sets item visibility first.
        /// </summary>
        private void buttonShare_Click(object sender, EventArgs e)
        {
            this.shareContextMenuStrip.Show(this._PublishButtonPanel, new Point(_PublishButtonPanel.buttonShare.Left, _PublishButtonPanel.buttonShare.Bottom), ToolStripDropDownDirection.BelowRight);
        }

        /// <summary>
        /// Each menu handler passes null as the argument to its presenter action.
        /// </summary>
        private void exportToPDFToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _presenter.OnPublish_ExportChartPDF(null);
        }

        private void exportToOnePagePDFToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _presenter.OnPublish_ExportChartToOnePagePDF(null);
        }

        private void exportToCSVToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _presenter.OnPublish_ExportChartCSV(null);
        }

        private void exportToRTFToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _presenter.OnPublish_ExportChartRTF(null);
        }
        private void exportToHTMLToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _presenter.OnPublish_ExportChartHTML(null);
        }

        private void exportToJPGToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _presenter.OnPublish_ExportChartImage(null);
        }

        private void sendAsPDFToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _presenter.OnPublish_ShareChartPDF(null);
        }

        private void sendAsCSVToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _presenter.OnPublish_ShareChartCSV(null);
        }

        private void sendAsRTFToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _presenter.OnPublish_ShareChartRTF(null);
        }

        private void sendAsImageToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _presenter.OnPublish_ShareChartImage(null);
        }

        private void uploadToFenberaToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _presenter.UploadToFenbera();
        }

        private void uploadToFenberaPressToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _presenter.UploadToFenberaPress();
        }

        private void orderLargePrintAtFamilyChartMastersToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _presenter.OnPublish_PrintAtFamilyChartMasters(null);
        }

        /// <summary>
        /// Runs before the menu is displayed, so visibility reflects the presenter's current state
        /// every time it opens.
        /// </summary>
        private void shareContextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            // In book mode with details active, a fixed set is used: send and export as PDF and
            // RTF only.
            if (_presenter.BookMode && _detailsActive)  // use only regular menu
            {
                toolStripSeparator1.Visible = false;
                uploadToFenberaToolStripMenuItem.Visible = false;
                sendAsPDFToolStripMenuItem.Visible = true;
                sendAsCSVToolStripMenuItem.Visible = false;
                sendAsRTFToolStripMenuItem.Visible = true;
                sendAsImageToolStripMenuItem.Visible = false;

                toolStripSeparator2.Visible = true;

                exportToPDFToolStripMenuItem.Visible = true;
                exportToOnePagePDFToolStripMenuItem.Visible = false;
                exportToCSVToolStripMenuItem.Visible = false;
                exportToRTFToolStripMenuItem.Visible = true;
                exportToHTMLToolStripMenuItem.Visible = false;
                exportToJPGToolStripMenuItem.Visible = false;

                orderLargePrintAtFamilyChartMastersToolStripMenuItem.Visible = false;
                toolStripSeparator3.Visible = false;
            }
            else
            {
                // Example with details active: if ReportTypeActive is false, sending offers PDF
                // only and export offers PDF, one-page PDF and JPG. If it is true, all four send
                // items show, plus export to PDF, CSV and RTF. With details inactive, every item
                // below is hidden.
                var publishingReportModelReportType = _presenter.ReportTypeActive();
                var isChartReport = _presenter.IsChartReport();

                uploadToFenberaToolStripMenuItem.Visible = false;
                toolStripSeparator1.Visible = false;

                // The large-print order item and its separator appear only for chart reports with
                // details active.
                orderLargePrintAtFamilyChartMastersToolStripMenuItem.Visible = isChartReport && _detailsActive;
                toolStripSeparator3.Visible = isChartReport && _detailsActive;

                sendAsPDFToolStripMenuItem.Visible = _detailsActive;
                sendAsCSVToolStripMenuItem.Visible = publishingReportModelReportType && _detailsActive;
                sendAsRTFToolStripMenuItem.Visible = publishingReportModelReportType && _detailsActive;
                sendAsImageToolStripMenuItem.Visible = publishingReportModelReportType && _detailsActive;

                toolStripSeparator2.Visible = _detailsActive;

                //Update Export menu item visibility based on whether it is list view tables or charts.
                exportToPDFToolStripMenuItem.Visible = _detailsActive;
                exportToOnePagePDFToolStripMenuItem.Visible = !publishingReportModelReportType && _detailsActive;
                exportToCSVToolStripMenuItem.Visible = publishingReportModelReportType && _detailsActive;
                exportToRTFToolStripMenuItem.Visible = publishingReportModelReportType && _detailsActive;
                exportToHTMLToolStripMenuItem.Visible = publishingReportModelReportType && _detailsActive;
                exportToJPGToolStripMenuItem.Visible = !publishingReportModelReportType && _detailsActive;
                // This line sets HTML's final visibility from CanExportToHtml, replacing the
                // report-type value assigned just above.
                exportToHTMLToolStripMenuItem.Visible = _presenter.CanExportToHtml() && _detailsActive;
            }

            // Runs in both branches. The upload item is enabled only when the sync service reports
            // no current state, that is, GetCurrentState returns null.
            var syncState = _presenter.WorkItem.RootWorkItem.Services.Get<ISyncService>(true).GetCurrentState();
            uploadToFenberaToolStripMenuItem.Enabled = syncState == null;
        }

        #endregion

        #region IProgramSettingsChange Members

        /// <summary>
        /// Colours are reapplied only when the DisplayChanged flag is among the changed settings,
        /// tested with a bitwise AND. Button enabled state is recalculated for every change.
        /// </summary>
        public void PreferencesChanged(FTM.UI.Common.ProgramSettingsInfoChanged.SettingsChanged settingsChanged)
        {
            if ((settingsChanged & FTM.UI.Common.ProgramSettingsInfoChanged.SettingsChanged.DisplayChanged) != 0x0)
            {
                SetDisplayColors();
            }
            UpdateUIComponentsState();
        }

        /// <summary>
        /// Sets display color
        /// </summary>
        private void SetDisplayColors()
        {
            //Set global color
            this.BackColor = FTM.Shared.Settings.Default.BackgroundPanel;
            // The inner panel and each button are set separately, because changing only this
            // control's colour does not update them.
            this._PublishButtonPanel.BackColor = FTM.Shared.Settings.Default.BackgroundPanel;
            this._PublishButtonPanel.buttonAdd.BackColor = FTM.Shared.Settings.Default.BackgroundPanel;
            this._PublishButtonPanel.buttonDelete.BackColor = FTM.Shared.Settings.Default.BackgroundPanel;
            this._PublishButtonPanel.buttonPrint.BackColor = FTM.Shared.Settings.Default.BackgroundPanel;
            this._PublishButtonPanel.buttonShare.BackColor = FTM.Shared.Settings.Default.BackgroundPanel;
        }

        public void RemoveShareButton(bool remove)
        {
            // Uses the null-conditional operator, so nothing happens if the inner panel has not
            // been created.
            this._PublishButtonPanel?.RemoveShareButton(remove);
        }

        #endregion

        #region Update UI Components States
        public void UpdateUIComponentsState()
        {
            // A missing presenter counts as read-only, so Delete stays disabled until a presenter
            // is injected.
            var isReadOnly = (this._presenter == null || (this._presenter != null && this._presenter.IsReadOnly()));

            var isPublicationSavedAndReady = (this._presenter != null && this._presenter.SavedPublication != null);

            // Delete is enabled only when editing is allowed and a saved publication is selected.
            this._PublishButtonPanel.buttonDelete.Enabled = (!isReadOnly && isPublicationSavedAndReady);
        }
        #endregion

        /// <summary>
        /// Close all open presenters
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // The presenter is disposed together with this control, so it should not be used after
            // the panel closes.
            if (disposing)
            {
                if (this._presenter != null)
                    this._presenter.Dispose();

                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PublishButtonPanel));
            this._PublishButtonPanel = new FTM.UI.Common.ButtonPanel();
            this.shareContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.uploadToFenberaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.uploadToFenberaPressToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.orderLargePrintAtFamilyChartMastersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.sendAsPDFToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sendAsCSVToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sendAsRTFToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sendAsImageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.exportToPDFToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportToOnePagePDFToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportToCSVToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportToRTFToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportToHTMLToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportToJPGToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.shareContextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // _PublishButtonPanel
            // 
            this._PublishButtonPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(228)))), ((int)(((byte)(208)))));
            resources.ApplyResources(this._PublishButtonPanel, "_PublishButtonPanel");
            this._PublishButtonPanel.Name = "_PublishButtonPanel";
            // 
            // shareContextMenuStrip
            // 
            this.shareContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.uploadToFenberaToolStripMenuItem,
            this.uploadToFenberaPressToolStripMenuItem,
            this.toolStripSeparator1,
            this.orderLargePrintAtFamilyChartMastersToolStripMenuItem,
            this.toolStripSeparator3,
            this.sendAsPDFToolStripMenuItem,
            this.sendAsCSVToolStripMenuItem,
            this.sendAsRTFToolStripMenuItem,
            this.sendAsImageToolStripMenuItem,
            this.toolStripSeparator2,
            this.exportToPDFToolStripMenuItem,
            this.exportToOnePagePDFToolStripMenuItem,
            this.exportToCSVToolStripMenuItem,
            this.exportToRTFToolStripMenuItem,
            this.exportToHTMLToolStripMenuItem,
            this.exportToJPGToolStripMenuItem});
            this.shareContextMenuStrip.Name = "contextMenuStrip";
            resources.ApplyResources(this.shareContextMenuStrip, "shareContextMenuStrip");
            this.shareContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.shareContextMenuStrip_Opening);
            // 
            // uploadToFenberaToolStripMenuItem
            // 
            this.uploadToFenberaToolStripMenuItem.Name = "uploadToFenberaToolStripMenuItem";
            resources.ApplyResources(this.uploadToFenberaToolStripMenuItem, "uploadToFenberaToolStripMenuItem");
            this.uploadToFenberaToolStripMenuItem.Click += new System.EventHandler(this.uploadToFenberaToolStripMenuItem_Click);
            // 
            // uploadToFenberaPressToolStripMenuItem
            // 
            this.uploadToFenberaPressToolStripMenuItem.Name = "uploadToFenberaPressToolStripMenuItem";
            resources.ApplyResources(this.uploadToFenberaPressToolStripMenuItem, "uploadToFenberaPressToolStripMenuItem");
            this.uploadToFenberaPressToolStripMenuItem.Click += new System.EventHandler(this.uploadToFenberaPressToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // orderLargePrintAtFamilyChartMastersToolStripMenuItem
            // 
            this.orderLargePrintAtFamilyChartMastersToolStripMenuItem.Name = "orderLargePrintAtFamilyChartMastersToolStripMenuItem";
            resources.ApplyResources(this.orderLargePrintAtFamilyChartMastersToolStripMenuItem, "orderLargePrintAtFamilyChartMastersToolStripMenuItem");
            this.orderLargePrintAtFamilyChartMastersToolStripMenuItem.Click += new System.EventHandler(this.orderLargePrintAtFamilyChartMastersToolStripMenuItem_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // sendAsPDFToolStripMenuItem
            // 
            this.sendAsPDFToolStripMenuItem.Name = "sendAsPDFToolStripMenuItem";
            resources.ApplyResources(this.sendAsPDFToolStripMenuItem, "sendAsPDFToolStripMenuItem");
            this.sendAsPDFToolStripMenuItem.Click += new System.EventHandler(this.sendAsPDFToolStripMenuItem_Click);
            // 
            // sendAsCSVToolStripMenuItem
            // 
            this.sendAsCSVToolStripMenuItem.Name = "sendAsCSVToolStripMenuItem";
            resources.ApplyResources(this.sendAsCSVToolStripMenuItem, "sendAsCSVToolStripMenuItem");
            this.sendAsCSVToolStripMenuItem.Click += new System.EventHandler(this.sendAsCSVToolStripMenuItem_Click);
            // 
            // sendAsRTFToolStripMenuItem
            // 
            this.sendAsRTFToolStripMenuItem.Name = "sendAsRTFToolStripMenuItem";
            resources.ApplyResources(this.sendAsRTFToolStripMenuItem, "sendAsRTFToolStripMenuItem");
            this.sendAsRTFToolStripMenuItem.Click += new System.EventHandler(this.sendAsRTFToolStripMenuItem_Click);
            // 
            // sendAsImageToolStripMenuItem
            // 
            this.sendAsImageToolStripMenuItem.Name = "sendAsImageToolStripMenuItem";
            resources.ApplyResources(this.sendAsImageToolStripMenuItem, "sendAsImageToolStripMenuItem");
            this.sendAsImageToolStripMenuItem.Click += new System.EventHandler(this.sendAsImageToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // exportToPDFToolStripMenuItem
            // 
            this.exportToPDFToolStripMenuItem.Name = "exportToPDFToolStripMenuItem";
            resources.ApplyResources(this.exportToPDFToolStripMenuItem, "exportToPDFToolStripMenuItem");
            this.exportToPDFToolStripMenuItem.Click += new System.EventHandler(this.exportToPDFToolStripMenuItem_Click);
            // 
            // exportToOnePagePDFToolStripMenuItem
            // 
            this.exportToOnePagePDFToolStripMenuItem.Name = "exportToOnePagePDFToolStripMenuItem";
            resources.ApplyResources(this.exportToOnePagePDFToolStripMenuItem, "exportToOnePagePDFToolStripMenuItem");
            this.exportToOnePagePDFToolStripMenuItem.Click += new System.EventHandler(this.exportToOnePagePDFToolStripMenuItem_Click);
            // 
            // exportToCSVToolStripMenuItem
            // 
            this.exportToCSVToolStripMenuItem.Name = "exportToCSVToolStripMenuItem";
            resources.ApplyResources(this.exportToCSVToolStripMenuItem, "exportToCSVToolStripMenuItem");
            this.exportToCSVToolStripMenuItem.Click += new System.EventHandler(this.exportToCSVToolStripMenuItem_Click);
            // 
            // exportToRTFToolStripMenuItem
            // 
            this.exportToRTFToolStripMenuItem.Name = "exportToRTFToolStripMenuItem";
            resources.ApplyResources(this.exportToRTFToolStripMenuItem, "exportToRTFToolStripMenuItem");
            this.exportToRTFToolStripMenuItem.Click += new System.EventHandler(this.exportToRTFToolStripMenuItem_Click);
            // 
            // exportToHTMLToolStripMenuItem
            // 
            this.exportToHTMLToolStripMenuItem.Name = "exportToHTMLToolStripMenuItem";
            resources.ApplyResources(this.exportToHTMLToolStripMenuItem, "exportToHTMLToolStripMenuItem");
            this.exportToHTMLToolStripMenuItem.Click += new System.EventHandler(this.exportToHTMLToolStripMenuItem_Click);
            // 
            // exportToJPGToolStripMenuItem
            // 
            this.exportToJPGToolStripMenuItem.Name = "exportToJPGToolStripMenuItem";
            resources.ApplyResources(this.exportToJPGToolStripMenuItem, "exportToJPGToolStripMenuItem");
            this.exportToJPGToolStripMenuItem.Click += new System.EventHandler(this.exportToJPGToolStripMenuItem_Click);
            // 
            // PublishButtonPanel
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this._PublishButtonPanel);
            this.Name = "PublishButtonPanel";
            resources.ApplyResources(this, "$this");
            this.shareContextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }

}
