/*
 * Hosts a shared ButtonPanel with add, delete, print and share buttons plus a share drop-down
 * menu, and forwards every click to a PublishButtonPanelPresenter. The object builder injects the
 * presenter through the Presenter setter, which links the view back to it and sets the print/share
 * enabled state at once. Later calls through IPublishButtonPanel and PreferencesChanged switch
 * button visibility, enablement and colours. Each time the share menu opens, the presenter's book
 * mode, report type and the DetailsActive flag decide which export and send items show. Click
 * handlers assume the presenter has already been injected.
 */
#region

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FTM.Shared;
using FTM.Shared.Services;
using FTM.UI.Common;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;

#endregion

namespace FTM.UI.PublishModule
{
	/// <summary>
	/// Kept out of the designer toolbox and marked as a smart part so the composite UI framework
	/// can place it in a workspace.
	/// </summary>
	[ToolboxItem(false), SmartPart]
	public class PublishButtonPanel : UserControl, IPublishButtonPanel
	{
		private WorkItem _workItem;
		public ButtonPanel _PublishButtonPanel;
		private ToolTip toolTip;
		/// <summary>
		/// Stays null until the framework sets Presenter, so UpdateUIComponentsState treats a null
		/// value as read-only.
		/// </summary>
		private PublishButtonPanelPresenter _presenter;
		private IContainer components;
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
		/// Read only when the share menu opens, so changing it has no effect on a menu that is
		/// already showing.
		/// </summary>
		private bool _detailsActive;

		public bool DetailsActive
		{
			get => _detailsActive;
			set => _detailsActive = value;
		}

		/// <summary>
		/// InitializeComponent must run first because it creates _PublishButtonPanel and the menu
		/// items that the rest of the constructor touches.
		/// </summary>
		public PublishButtonPanel()
		{
			InitializeComponent();

			BackColor = Shared.Settings.Default.BackgroundPanel;

			// context menu binding
			_PublishButtonPanel.buttonShare.ContextMenuStrip = shareContextMenuStrip;

			// The inner panel gets the same background as the host, replacing the fixed colour the
			// designer gives it.
			_PublishButtonPanel.BackColor = Shared.Settings.Default.BackgroundPanel;

			// events linking
			_PublishButtonPanel.buttonAdd.Click += new EventHandler(buttonAdd_Click);
			_PublishButtonPanel.buttonDelete.Click += new EventHandler(buttonDelete_Click);
			_PublishButtonPanel.buttonPrint.Click += new EventHandler(buttonPrint_Click);
			_PublishButtonPanel.buttonShare.Click += new EventHandler(buttonShare_Click);

			// Init tooltips
			toolTip = new ToolTip(components)
			{
				Active = true,
				AutoPopDelay = 5000,
				AutomaticDelay = 1000,
				ReshowDelay = 500,
				ShowAlways = true
			};
			// The tooltip belongs to the components container, so Dispose releases it along with
			// the context menu.
			toolTip.SetToolTip(_PublishButtonPanel.buttonAdd, GlobalStrings.AddReport);
			toolTip.SetToolTip(_PublishButtonPanel.buttonDelete, GlobalStrings.DeleteReport);
			toolTip.SetToolTip(_PublishButtonPanel.buttonPrint, GlobalStrings.PrintTooltip);
			toolTip.SetToolTip(_PublishButtonPanel.buttonShare, GlobalStrings.ShareTooltip);

			// Buttons state
			_PublishButtonPanel.buttonPrint.Visible = false;
			_PublishButtonPanel.buttonShare.Visible = true;
			_PublishButtonPanel.buttonPrint.Visible = true;

			//images setting
			_PublishButtonPanel.imageListButtonPanel.Images.Add(GlobalResources.chartReport_add);
			// Images are appended in order, so their positions in the list become the indexes used
			// below (add 0, delete 1, print 2, share 3).
			_PublishButtonPanel.imageListButtonPanel.Images.Add(GlobalResources.chartReport_delete);
			_PublishButtonPanel.imageListButtonPanel.Images.Add(GlobalResources.tb_print);
			_PublishButtonPanel.imageListButtonPanel.Images.Add(GlobalResources.tb_share);
			_PublishButtonPanel.imageListButtonPanel.Images.Add(GlobalResources.lpane_index);
			_PublishButtonPanel.imageListButtonPanel.Images.Add(GlobalResources.tb_print_disabled);
			_PublishButtonPanel.imageListButtonPanel.Images.Add(GlobalResources.tb_share_disabled);

			// images buttons assigning
			_PublishButtonPanel.buttonAdd.ImageIndex = 0;
			// Each ImageIndex points into the list filled above, so reordering the Images.Add
			// calls changes which icon each button shows.
			_PublishButtonPanel.buttonDelete.ImageIndex = 1;
			_PublishButtonPanel.buttonPrint.ImageIndex = 2;
			_PublishButtonPanel.buttonShare.ImageIndex = 3;

			//disable fenbera buttons
			uploadToFenberaToolStripMenuItem.Visible = false;
		}

		/// <summary>
		/// The object builder creates a new presenter for this view and assigns it here.
		/// </summary>
		[CreateNew]
		public PublishButtonPanelPresenter Presenter
		{
			set
			{
				_presenter = value;
				// The presenter gets its view reference before CheckButtonState runs, so that call
				// can already reach this control.
				_presenter.View = this;
				SetButtonState(_presenter.CheckButtonState());
			}
		}

		/// <summary>
		/// Filled by the framework's service injection, not by the constructor.
		/// </summary>
		[ServiceDependency]
		public WorkItem WorkItem
		{
			get => _workItem;
			set => _workItem = value;
		}

		void IPublishButtonPanel.LoadButtons(string category)
		{
			// category must not be null, because Equals is called on it. Only the three
			// saved-publication categories show the delete button.
			if (category.Equals(SavedPublicationsResources.I_SavedCharts)
				|| category.Equals(SavedPublicationsResources.J_SavedReports)
				|| category.Equals(SavedPublicationsResources.K_SavedBooks))
			{
				// In these categories the delete button takes the print button's spot.
				_PublishButtonPanel.buttonDelete.Location = _PublishButtonPanel.buttonPrint.Location;
				_PublishButtonPanel.buttonDelete.Visible = true;
			}
			else
			{
				_PublishButtonPanel.buttonDelete.Visible = false;
			}

			// Visibility alone is not enough: this works out whether the now-visible delete button
			// may be clicked.
			UpdateUIComponentsState();
		}

		void IPublishButtonPanel.ResetButtons()
		{
			_PublishButtonPanel.buttonDelete.Visible = false;
		}

		void IPublishButtonPanel.EnablePrintShare(bool enable)
		{
			// Print and share are always enabled or disabled together.
			SetButtonState(enable);
		}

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

			// Refresh forces an immediate repaint so the new enabled state is drawn at once.
			Refresh();
		}

		public void UpdateUIComponentsState()
		{
			// Delete is enabled only when a presenter exists, it is not read-only, and it holds a
			// saved publication. For example, with a presenter that is not read-only but whose
			// SavedPublication is null, the button is disabled.
			var isReadOnly = _presenter == null || (_presenter != null && _presenter.IsReadOnly());
			var isSavedPublication = _presenter != null && _presenter.SavedPublication != null;

			_PublishButtonPanel.buttonDelete.Enabled = !isReadOnly && isSavedPublication;
		}

		#region user control events

		private void buttonAdd_Click(object sender, EventArgs e)
		{
		}

		private void buttonDelete_Click(object sender, EventArgs e)
		{
			// Relies on the presenter having been injected. A null presenter would throw here.
			_presenter.DeletedSavedPublication();
		}

		private void buttonPrint_Click(object sender, EventArgs e)
		{
			_presenter.OnPublish_PrintChart(null);
		}

		private void buttonShare_Click(object sender, EventArgs e)
		{
			// The menu is placed at the share button's bottom-left corner in panel coordinates and
			// opens downward to the right. Right-clicking also opens it, because the menu is bound
			// to buttonShare as its ContextMenuStrip.
			shareContextMenuStrip.Show(_PublishButtonPanel, new Point(_PublishButtonPanel.buttonShare.Left, _PublishButtonPanel.buttonShare.Bottom), ToolStripDropDownDirection.BelowRight);
		}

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
		/// Runs on every opening, whether from a click or a right-click, so visibility always
		/// reflects the presenter's current state. In book mode with details active, a fixed set of
		/// items shows: PDF and RTF send and export only.
		/// </summary>
		private void shareContextMenuStrip_Opening(object sender, CancelEventArgs e)
		{
			// state of the control depending of the state of the application or mode
			if (_presenter.BookMode && _detailsActive)
			{
				uploadToFenberaToolStripMenuItem.Visible = false;
				toolStripSeparator1.Visible = false;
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
				// Outside that case, almost every item needs _detailsActive. Report types show
				// CSV, RTF and image items, while the other types show one-page PDF and JPG
				// export. For example, with reportTypeActive false and details active,
				// send-as-PDF, export PDF, one-page PDF and JPG show.
				var reportTypeActive = _presenter.ReportTypeActive();
				var chartReport = _presenter.IsChartReport();

				uploadToFenberaToolStripMenuItem.Visible = false;
				toolStripSeparator1.Visible = false;
				orderLargePrintAtFamilyChartMastersToolStripMenuItem.Visible =
					chartReport && _detailsActive;
				toolStripSeparator3.Visible = chartReport && _detailsActive;
				sendAsPDFToolStripMenuItem.Visible = _detailsActive;
				sendAsCSVToolStripMenuItem.Visible = reportTypeActive && _detailsActive;
				sendAsRTFToolStripMenuItem.Visible = reportTypeActive && _detailsActive;
				sendAsImageToolStripMenuItem.Visible = reportTypeActive && _detailsActive;
				toolStripSeparator2.Visible = _detailsActive;
				exportToPDFToolStripMenuItem.Visible = _detailsActive;
				exportToOnePagePDFToolStripMenuItem.Visible = !reportTypeActive && _detailsActive;
				exportToCSVToolStripMenuItem.Visible = reportTypeActive && _detailsActive;
				exportToRTFToolStripMenuItem.Visible = reportTypeActive && _detailsActive;
				exportToHTMLToolStripMenuItem.Visible = reportTypeActive && _detailsActive;
				exportToJPGToolStripMenuItem.Visible = !reportTypeActive && _detailsActive;
				// This runs after the earlier HTML line, so the presenter's CanExportToHtml check
				// is what decides the item's visibility.
				exportToHTMLToolStripMenuItem.Visible = _presenter.CanExportToHtml() && _detailsActive;
			}

			// The upload item is enabled only when the sync service reports no current state.
			var syncServiceState = _presenter.WorkItem.RootWorkItem.Services.Get<ISyncService>(true).GetCurrentState();
			uploadToFenberaToolStripMenuItem.Enabled = syncServiceState == null;
		}

		#endregion

		#region EventHandler

		public void PreferencesChanged(ProgramSettingsInfoChanged.SettingsChanged settingsChanged)
		{
			// SettingsChanged is a flag set, so colours are reapplied only when the DisplayColors
			// bit is present. Delete enablement is recomputed for any change.
			if ((settingsChanged & ProgramSettingsInfoChanged.SettingsChanged.DisplayColors) != 0)
			{
				SetDisplayColors();
			}
			UpdateUIComponentsState();
		}
		#endregion

		/// <summary>
		/// Reads the panel colour from settings again, so a changed preference also reaches the
		/// individual buttons.
		/// </summary>
		private void SetDisplayColors()
		{
			BackColor = Shared.Settings.Default.BackgroundPanel;
			_PublishButtonPanel.BackColor = Shared.Settings.Default.BackgroundPanel;
			_PublishButtonPanel.buttonAdd.BackColor = Shared.Settings.Default.BackgroundPanel;
			_PublishButtonPanel.buttonDelete.BackColor = Shared.Settings.Default.BackgroundPanel;
			_PublishButtonPanel.buttonPrint.BackColor = Shared.Settings.Default.BackgroundPanel;
			_PublishButtonPanel.buttonShare.BackColor = Shared.Settings.Default.BackgroundPanel;
		}

		public void RemoveShareButton(bool remove)
		{
			// The null-conditional call does nothing if the inner panel does not exist.
			_PublishButtonPanel?.RemoveShareButton(remove);
		}


		/// <summary>
		/// The presenter is disposed before the components container, and the base class is
		/// disposed last, whether or not disposing is true.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Presenter disposal
				if (_presenter != null)
					_presenter.Dispose();

				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the menu items and adds them to the strip in display order. ApplyResources then
		/// loads layout and text from the control's resource file, and the Opening and Click
		/// handlers are wired here rather than in the constructor.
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
			this.sendAsPDFToolStripMenuItem.Text = FTM.Shared.GlobalStrings.Report_ContextMenu_SendPdf;
			resources.ApplyResources(this.sendAsPDFToolStripMenuItem, "sendAsPDFToolStripMenuItem");
			this.sendAsPDFToolStripMenuItem.Click += new System.EventHandler(this.sendAsPDFToolStripMenuItem_Click);
			// 
			// sendAsCSVToolStripMenuItem
			// 
			this.sendAsCSVToolStripMenuItem.Name = "sendAsCSVToolStripMenuItem";
			this.sendAsCSVToolStripMenuItem.Text = FTM.Shared.GlobalStrings.Report_ContextMenu_SendCsv;
			resources.ApplyResources(this.sendAsCSVToolStripMenuItem, "sendAsCSVToolStripMenuItem");
			this.sendAsCSVToolStripMenuItem.Click += new System.EventHandler(this.sendAsCSVToolStripMenuItem_Click);
			// 
			// sendAsRTFToolStripMenuItem
			// 
			this.sendAsRTFToolStripMenuItem.Name = "sendAsRTFToolStripMenuItem";
			this.sendAsRTFToolStripMenuItem.Text = FTM.Shared.GlobalStrings.Report_ContextMenu_SendDocx;
			resources.ApplyResources(this.sendAsRTFToolStripMenuItem, "sendAsRTFToolStripMenuItem");
			this.sendAsRTFToolStripMenuItem.Click += new System.EventHandler(this.sendAsRTFToolStripMenuItem_Click);
			// 
			// sendAsImageToolStripMenuItem
			// 
			this.sendAsImageToolStripMenuItem.Name = "sendAsImageToolStripMenuItem";
			this.sendAsImageToolStripMenuItem.Text = FTM.Shared.GlobalStrings.Report_ContextMenu_SendImage;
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
			this.exportToPDFToolStripMenuItem.Text = FTM.Shared.GlobalStrings.Report_ContextMenu_ExportPdf;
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
			this.exportToCSVToolStripMenuItem.Text = FTM.Shared.GlobalStrings.Report_ContextMenu_ExportCsv;
			resources.ApplyResources(this.exportToCSVToolStripMenuItem, "exportToCSVToolStripMenuItem");
			this.exportToCSVToolStripMenuItem.Click += new System.EventHandler(this.exportToCSVToolStripMenuItem_Click);
			// 
			// exportToRTFToolStripMenuItem
			// 
			this.exportToRTFToolStripMenuItem.Name = "exportToRTFToolStripMenuItem";
			this.exportToRTFToolStripMenuItem.Text = FTM.Shared.GlobalStrings.Report_ContextMenu_ExportDocx;
			resources.ApplyResources(this.exportToRTFToolStripMenuItem, "exportToRTFToolStripMenuItem");
			this.exportToRTFToolStripMenuItem.Click += new System.EventHandler(this.exportToRTFToolStripMenuItem_Click);
			// 
			// exportToHTMLToolStripMenuItem
			// 
			this.exportToHTMLToolStripMenuItem.Name = "exportToHTMLToolStripMenuItem";
			this.exportToHTMLToolStripMenuItem.Text = FTM.Shared.GlobalStrings.Report_ContextMenu_ExportHtml;
			resources.ApplyResources(this.exportToHTMLToolStripMenuItem, "exportToHTMLToolStripMenuItem");
			this.exportToHTMLToolStripMenuItem.Click += new System.EventHandler(this.exportToHTMLToolStripMenuItem_Click);
			// 
			// exportToJPGToolStripMenuItem
			// 
			this.exportToJPGToolStripMenuItem.Name = "exportToJPGToolStripMenuItem";
			this.exportToJPGToolStripMenuItem.Text = FTM.Shared.GlobalStrings.Report_ContextMenu_ExportImage;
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
	}
}
