/*
 * Modal form that asks whether a custom report's CSV is laid out by columns or by rows, and writes
 * the column layout to a file the user picks. CSVExportFormat exposes the choice, and Result
 * records how the form closed, defaulting to Cancel. With Rows selected, OK saves nothing here and
 * only sets Result to OK, so a rows export depends on whoever reads CSVExportFormat and Result. F1
 * and the help button both open the help keyword loaded from the form's resources.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using FTM.UI.PublishModule.Models.Reports;
using FtmShared = FTM.Shared;

namespace FTM.UI.PublishModule.Views.PublishDetailsEditCustomReportView
{
    [System.ComponentModel.ToolboxItem(false)]
    public partial class CustomReportCSVExport : Form
    {
        #region Member Variables

        private CustomReportDocument _reportDoc = null;

        #endregion

        #region Properties

        public DialogResult Result
        {
            get { return _dr; }
        }

        public CSVExportFormat CSVExportFormat
        {
            // Rows only when its radio button is checked. Otherwise Columns, which the designer
            // checks by default.
            get { return radioRows.Checked ? CSVExportFormat.Rows : CSVExportFormat.Columns; }
        }

        #endregion

        #region Constructors

        public CustomReportCSVExport(CustomReportDocument reportDocument)
        {
            _reportDoc = reportDocument;

            InitializeComponent();

            // This must follow InitializeComponent, because helpProvider is created there.
            this.helpProvider.HelpNamespace = FtmShared.Utils.GetHelpFilePath();
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Cancel stays the result when the form closes by Escape, the title bar or button2.
        /// </summary>
        DialogResult _dr = DialogResult.Cancel;

        // ------------------------------------------------------------------------
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Base key processing runs first. F1 is then forced to open help and count as handled,
            // whatever the base returned.
            bool handled = base.ProcessCmdKey(ref msg, keyData);

            if (keyData == Keys.F1)
            {
                // Passing nulls works because the handler ignores both arguments.
                this.btnHelp_Click(null, null);
                handled = true;
            }
            return handled;
        }

        private void button1_Click(object sender, EventArgs e)
        {
            if (CSVExportFormat == CSVExportFormat.Columns)
            {
                // If the save dialog is cancelled, nothing is written, yet execution still falls
                // through to set Result to OK below.
                if (System.Windows.Forms.DialogResult.OK == dlgSaveCSV.ShowDialog(this))
                {
                    Cursor = Cursors.WaitCursor;
                    string errorText = string.Empty;
                    try
                    {
                        // An existing file is removed before writing. A failure here goes to the
                        // IOException handler.
                        if (File.Exists(dlgSaveCSV.FileName))
                        {
                            File.Delete(dlgSaveCSV.FileName);
                        }

                        File.WriteAllText(dlgSaveCSV.FileName, _reportDoc.GenerateCSV());
                        if (DialogResult.Yes == MessageBox.Show(FtmShared.GlobalStrings.OpenFilePrompt, 
                            FtmShared.GlobalStrings.Export, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                        {
                            try
                            {
                                // This opens the file with its associated program. Failures are
                                // ignored because the CSV is already saved.
                                Process.Start(dlgSaveCSV.FileName);
                            }
                            catch (Exception) {}

                        }
                    }
                    catch (IOException ioException)
                    {
                        // IO failures show the exception's own message.
                        errorText = ioException.Message;
                    }
                    catch (Exception)
                    {
                        // Any other failure, including one from GenerateCSV, shows the
                        // out-of-memory report message.
                        errorText = FtmShared.GlobalStrings.ErrorOutOfMemory_Report;
                    }
                    if (!string.IsNullOrEmpty(errorText))
                    {
                        MessageBox.Show(errorText, FtmShared.GlobalStrings.Error, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    // The wait cursor is restored only after any error box has been dismissed.
                    Cursor = Cursors.Default;
                }
            }

            // Reached after a save, a cancelled save dialog or a failed write alike.
            _dr = DialogResult.OK;
            Close();
        }

        private void button2_Click(object sender, EventArgs e)
        {
			_dr = DialogResult.Cancel;
            Close();
        }

        private void CustomReportCSVExport_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // Escape closes without touching _dr, so Result stays Cancel.
            if (e.KeyCode == Keys.Escape)
                this.Close();
        }

        private void btnHelp_Click(object sender, EventArgs e)
        {
            // Namespace, navigator and keyword all come from helpProvider, which was set up by the
            // constructor and the designer resources.
            FtmShared.HelpUtility.ShowHelp(this.helpProvider.HelpNamespace, this.helpProvider.GetHelpNavigator(this), this.helpProvider.GetHelpKeyword(this));
        }

        #endregion
    }
}
