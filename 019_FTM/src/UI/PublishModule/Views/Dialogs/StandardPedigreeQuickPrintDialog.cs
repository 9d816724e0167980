/*
 * Shows a preview of the current chart in a modal dialog and prints it on request. The WorkItem is
 * injected through the ServiceDependency property, and the chart options must be set before Print
 * is clicked. On load, a preview view is created inside the work item and shown in the dialog's
 * DeckWorkspace. Dispose removes it from the work item again. Print uses the options' print
 * document and closes the dialog with OK only after printing succeeds.
 */
namespace FTM.UI.PublishModule.Views.Dialogs
{
    using FTM.Charting.Shared.Models;
    using FTM.UI.PublishModule.Models.ChartOptions;
    using Microsoft.Practices.CompositeUI;
    using Microsoft.Practices.CompositeUI.Collections;
    using Microsoft.Practices.CompositeUI.SmartParts;
    using Microsoft.Practices.CompositeUI.WinForms;
    using System;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;

    [ToolboxItem(false)]
    public class StandardPedigreeQuickPrintDialog : Form
    {
        protected WorkItem _workItem;
        protected PublishDetailsPreviewView _previewStd;
        protected BasicChartOptions chartOptions;
        private IContainer components;
        private DeckWorkspace MainFormWorkspace;
        private Button buttonPrint;
        private Button buttonCancel;
        private Button buttonHelp;
        private HelpProvider helpProvider;

        /// <summary>
        /// Injected by the composite UI framework. Both InitializeDependencies and Dispose
        /// dereference the stored work item.
        /// </summary>
        [ServiceDependency]
        public WorkItem WorkItem
        {
            set
            {
                this._workItem = value;
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            this.InitializeDependencies();
        }

        public void InitializeDependencies()
        {
            // The view is registered in the work item's Items under a fixed id, and Dispose
            // removes it from there again.
            this._previewStd = this._workItem.Items.AddNew<PublishDetailsPreviewView>("PublishDetailsPreviewViewForQuickPrint");
            // Context menus and mouse actions are turned off, so the preview only displays the
            // chart.
            this._previewStd.CanShowContextualMenus = false;
            this._previewStd.MouseActionEnabled = false;
            this._workItem.Workspaces.Add(this.MainFormWorkspace);
            this.MainFormWorkspace.Show(this._previewStd);
            // Reloads the preview at ChartStateLevel.Completed with no modifier keys.
            this._previewStd.ReLoad(ChartStateLevel.Completed, Keys.None);
        }

        public BasicChartOptions ChartOptions
        {
            set
            {
                this.chartOptions = value;
            }
        }

        public StandardPedigreeQuickPrintDialog()
        {
            this.InitializeComponent();
            this.helpProvider.HelpNamespace = FTM.Shared.Utils.GetHelpFilePath();
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Base handling runs first. F1 then opens help and is reported as handled, whatever
            // the base returned.
            bool flag1 = base.ProcessCmdKey(ref msg, keyData);
            if (keyData == Keys.F1)
            {
                this.buttonHelp_Click(null, null);
                flag1 = true;
            }
            return flag1;
        }

        private void buttonPrint_Click(object sender, EventArgs e)
        {
            bool flag = false;
            using (PrintDialog printDialog = new PrintDialog())
            {
                PublishPrintDocument publishPrintDocument = this.chartOptions.PublishPrintDocument;
                // With no print document nothing is printed and the dialog stays open.
                if (publishPrintDocument != null)
                {
                    printDialog.Document = publishPrintDocument.PrintDocument;
                    try
                    {
                        if (System.Windows.Forms.DialogResult.OK == printDialog.ShowDialog())
                        {
                            // The page range is set after the print dialog closes, overriding any
                            // range picked there. For a 3-page preview it becomes 0 to 3.
                            publishPrintDocument.PrintDocument.PrinterSettings.FromPage = 0;
                            publishPrintDocument.PrintDocument.PrinterSettings.ToPage = this._previewStd.Pages.Count;

                            publishPrintDocument.PrintDocument.Print();
                            flag = true;
                        }
                    }
                    catch
                    {
                        // Any failure while showing the print dialog or printing lands here and
                        // leaves the dialog open.
                        MessageBox.Show(global::FTM.Shared.GlobalStrings.PrinterErrorMakeSureYouHaveAPrinterInstalledAndSelectedAsYourDefaultPrinter);
                    }
                }
            }
            // Only a completed Print call closes the dialog with OK. A cancelled print dialog
            // keeps it open.
            if (flag)
            {
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
                this.Close();
            }
        }

        private void buttonHelp_Click(object sender, EventArgs e)
        {
            FTM.Shared.HelpUtility.ShowHelp(this.helpProvider.HelpNamespace, this.helpProvider.GetHelpNavigator(this), this.helpProvider.GetHelpKeyword(this));
        }

        protected override void Dispose(bool disposing)
        {
            // The preview is removed from the work item before it is disposed, so the work item no
            // longer holds the disposed view. The null check skips this when the dialog never
            // loaded.
            if (this._workItem != null && this._previewStd != null)
            {
                this._workItem.Items.Remove(this._previewStd);
                this._previewStd.Dispose();
                this._previewStd = null;
            }
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(StandardPedigreeQuickPrintDialog));
            this.MainFormWorkspace = new DeckWorkspace();
            this.buttonPrint = new Button();
            this.buttonCancel = new Button();
            this.buttonHelp = new Button();
            this.helpProvider = new HelpProvider();
            this.SuspendLayout();
            resources.ApplyResources(this.MainFormWorkspace, "MainFormWorkspace");
            this.MainFormWorkspace.BackColor = System.Drawing.SystemColors.ControlDark;
            this.helpProvider.SetHelpKeyword(this.MainFormWorkspace, resources.GetString("MainFormWorkspace.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.MainFormWorkspace, (HelpNavigator)resources.GetObject("MainFormWorkspace.HelpNavigator"));
            this.helpProvider.SetHelpString(this.MainFormWorkspace, resources.GetString("MainFormWorkspace.HelpString"));
            this.MainFormWorkspace.Name = "MainFormWorkspace";
            this.helpProvider.SetShowHelp(this.MainFormWorkspace, (bool)resources.GetObject("MainFormWorkspace.ShowHelp"));
            resources.ApplyResources(this.buttonPrint, "buttonPrint");
            this.helpProvider.SetHelpKeyword(this.buttonPrint, resources.GetString("buttonPrint.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.buttonPrint, (HelpNavigator)resources.GetObject("buttonPrint.HelpNavigator"));
            this.helpProvider.SetHelpString(this.buttonPrint, resources.GetString("buttonPrint.HelpString"));
            this.buttonPrint.Name = "buttonPrint";
            this.helpProvider.SetShowHelp(this.buttonPrint, (bool)resources.GetObject("buttonPrint.ShowHelp"));
            this.buttonPrint.UseVisualStyleBackColor = true;
            this.buttonPrint.Click += new EventHandler(this.buttonPrint_Click);
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.helpProvider.SetHelpKeyword(this.buttonCancel, resources.GetString("buttonCancel.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.buttonCancel, (HelpNavigator)resources.GetObject("buttonCancel.HelpNavigator"));
            this.helpProvider.SetHelpString(this.buttonCancel, resources.GetString("buttonCancel.HelpString"));
            this.buttonCancel.Name = "buttonCancel";
            this.helpProvider.SetShowHelp(this.buttonCancel, (bool)resources.GetObject("buttonCancel.ShowHelp"));
            this.buttonCancel.UseVisualStyleBackColor = true;
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.helpProvider.SetHelpKeyword(this.buttonHelp, resources.GetString("buttonHelp.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.buttonHelp, (HelpNavigator)resources.GetObject("buttonHelp.HelpNavigator"));
            this.helpProvider.SetHelpString(this.buttonHelp, resources.GetString("buttonHelp.HelpString"));
            this.buttonHelp.Name = "buttonHelp";
            this.helpProvider.SetShowHelp(this.buttonHelp, (bool)resources.GetObject("buttonHelp.ShowHelp"));
            this.buttonHelp.UseVisualStyleBackColor = true;
            this.buttonHelp.Click += new EventHandler(this.buttonHelp_Click);
            resources.ApplyResources(this.helpProvider, "helpProvider");
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonPrint);
            this.Controls.Add(this.MainFormWorkspace);
            this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this, (HelpNavigator)resources.GetObject("$this.HelpNavigator"));
            this.helpProvider.SetHelpString(this, resources.GetString("$this.HelpString"));
            this.Name = "StandardPedigreeQuickPrintDialog";
            this.helpProvider.SetShowHelp(this, (bool)resources.GetObject("$this.ShowHelp"));
            this.ShowIcon = false;
            this.ResumeLayout(false);
        }
    }
}
