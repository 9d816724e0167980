/*
 * Drives a DevExpress print preview from event-broker topics, with every handler running on the UI
 * thread. The "PublishUpdatePreviewDX" handler stores the printing system it receives, and the
 * presenter that sent it, in two fields that all the later handlers read. Each print, export and
 * share handler first checks that a printing system is stored and that the view reports itself
 * active, so nothing happens until an update event has arrived. Most commands go straight to
 * ExecCommand. RTF goes through RTFExporter with the view's window handle, and CSV export may
 * first show an options dialog for custom reports.
 */
namespace FTM.UI.PublishModule
{
    using DevExpress.XtraPrinting;
    using FTM.Shared;
    using FTM.UI.Common;
    using FTM.UI.Extra;
    using FTM.UI.PublishModule.Views.PublishDetailsEditCustomReportView;
    using Microsoft.Practices.CompositeUI;
    using Microsoft.Practices.CompositeUI.EventBroker;
    using Microsoft.Practices.SmartClient.Library;
    using TaldaTor.Shared;
    using TaldaTor.Shared.Interfaces;
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Forms;

    using MessageBox = System.Windows.Forms.MessageBox;

    /// <summary>
    /// Presenter for the publish preview view; it keeps only the latest printing system and acts on
    /// it when a broker topic fires.
    /// </summary>
    public class PublishDetailsDxPreviewViewPresenter : Presenter<IPublishDetailsDxPreviewView>
    {
        /// <summary>
        /// Filled by the update handler only when that event's sender is a
        /// CustomReportViewPresenter, and reset to null otherwise; the CSV export handler checks it
        /// before offering its options dialog.
        /// </summary>
        CustomReportViewPresenter _customReportPresenter = null;
        /// <summary>
        /// The printing system from the most recent preview update. Every update replaces it, and
        /// it may be null, which is why each handler tests it first.
        /// </summary>
        PrintingSystemBase _ps = null;
        IDataService _dbManager;
        #region Disposable

        /// <summary>
        /// Only clears references; the printing system itself is not disposed here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this._ps = null;
                this._customReportPresenter = null;
                this.View = null;
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Properties
        public IDataService DataManager
        {
            get { return this._dbManager; }
        }

        /// <summary>
        /// True only when a printing system exists, it has a document, and that document has at
        /// least one page; a document with 0 pages gives false.
        /// </summary>
        public bool CurrentDocumentHasPages
        {
            get
            {
                return _ps != null && _ps.Document != null && _ps.Document.PageCount > 0;
            }
        }

        #endregion

        #region Constructor
        /// <summary>
        /// The data service arrives through the CompositeUI service dependency and is returned
        /// unchanged by DataManager.
        /// </summary>
        public PublishDetailsDxPreviewViewPresenter([ServiceDependency] IDataService dbManager)
        {
            this._dbManager = dbManager;
        }
        #endregion

        #region Event Subscriptions

        /// <summary>
        /// Stores the printing system and sender for the other handlers, sets export metadata, then
        /// hands the printing system and the flag to the view.
        /// </summary>
        [EventSubscription("PublishUpdatePreviewDX", ThreadOption.UserInterface)]
        public void OnPublishUpdatePreviewDX(object sender, EventArgs<Tuple<PrintingSystemBase, bool>> e)
        {
            // Because of the as-cast, an update from any other publisher clears the custom report
            // presenter, and CSV export then skips its dialog.
            this._customReportPresenter = sender as CustomReportViewPresenter;
            this._ps = e.Data.Item1;
            // Export settings are written only when the view is active. The title, email body and
            // subject all come from the document name; for a document named "Chart" the subject
            // becomes "Chart (" followed by the product name and ")".
            if (this._ps != null && this.View.IsActive())
            {
                this._ps.ExportOptions.Pdf.DocumentOptions.Application = GlobalStrings.ProductName;
                this._ps.ExportOptions.Pdf.DocumentOptions.Title = this._ps.Document.Name;
                this._ps.ExportOptions.Html.ExportMode = HtmlExportMode.SingleFilePageByPage;
                this._ps.ExportOptions.Image.ExportMode = ImageExportMode.SingleFilePageByPage;
                this._ps.ExportOptions.Email.Body = string.Format(GlobalStrings.CreatedBy, this._ps.Document.Name, GlobalStrings.ProductName);
                this._ps.ExportOptions.Email.Subject = string.Format("{0} ({1})", this._ps.Document.Name, GlobalStrings.ProductName);
            }

            // Runs whether or not the view is active, and even when the printing system is null,
            // so the view always gets the latest data.
            this.View.UpdatePreview(e.Data.Item1, e.Data.Item2);
        }

        /// <summary>
        /// Prints with the status dialog shown. A Win32Exception is reported as a printer
        /// initialization error, and other exceptions are not caught here.
        /// </summary>
        [EventSubscription("Publish_PrintChart", ThreadOption.UserInterface)]
        public void OnPublish_PrintChart(object sender, EventArgs eventArgs)
        {
            if (this._ps != null && this.View.IsActive())
            {
                try
                {
                    this._ps.ShowPrintStatusDialog = true;
                    this._ps.ExecCommand(PrintingSystemCommand.Print);
                }
                catch (Win32Exception)
                {
                    MessageBox.Show(GlobalStrings.PrinterInitializationError, GlobalStrings.ProductName);
                }
            }
        }

        /// <summary>
        /// Two-step flow: ask the user to export a PDF, export it, and if the export painted a
        /// page, offer to open the resource link.
        /// </summary>
        [EventSubscription("Publish_PrintAtFamilyChartMasters", ThreadOption.UserInterface)]
        public void OnPublish_PrintAtFamilyChartMasters(object sender, EventArgs eventArgs)
        {
            if (this._ps != null && this.View.IsActive())
            {
                var beginPrintResult = CustomMessageBox.CreateMessageBox(GlobalStrings.ProductName,
                    null,
                    Properties.Resources.PrintAtFamilyChartMasters_Begin,
                    MessageBoxImage.Information,
                    new[]
                    {
                        new CustomMessageBox.ButtonInfo(Properties.Resources.Publish_ExportChartToPDF,
                            msgBox =>
                            {
                                msgBox.DialogResult = true;
                                msgBox.Close();
                            }),
                        new CustomMessageBox.ButtonInfo(GlobalStrings.Cancel,
                            msgBox => msgBox.Close())
                    },
                    0);
                // ShowDialog blocks until one of the two buttons closes the box.
                beginPrintResult.ShowDialog();

                // Only the export button sets DialogResult to true. Cancel, or closing the window,
                // leaves it null, and GetValueOrDefault turns that into false.
                if (beginPrintResult.DialogResult.GetValueOrDefault())
                {
                    var printSucceeded = false;
                    try
                    {
                        // The flag is set only if a page gets painted during the export, so an
                        // export that paints nothing, or throws before painting, skips the
                        // follow-up prompt. The handler is added on every run of this method.
                        this._ps.BeforePagePaint += (s, e) => { printSucceeded = true; };

                        this._ps.ExecCommand(PrintingSystemCommand.ExportPdf);
                    }
                    catch
                    {
                        // ignored
                    }

                    // Any exception from the export was swallowed above, so this flag is the only
                    // sign of success.
                    if (printSucceeded)
                    {
                        var endPrintResult = CustomMessageBox.CreateMessageBox(GlobalStrings.ProductName,
                            null,
                            Properties.Resources.PrintAtFamilyChartMasters_End,
                            MessageBoxImage.Information,
                            new[]
                            {
                                new CustomMessageBox.ButtonInfo(Properties.Resources.Publish_GoToFamilyChartMasters,
                                    msgBox =>
                                    {
                                        msgBox.DialogResult = true;
                                        msgBox.Close();
                                    }),
                                new CustomMessageBox.ButtonInfo(GlobalStrings.Cancel,
                                    msgBox => msgBox.Close())
                            },
                            0);
                        endPrintResult.ShowDialog();

                        if (endPrintResult.DialogResult.GetValueOrDefault())
                        {
                            try
                            {
                                // The escaped resource link goes to Process.Start. Any failure to
                                // launch it is ignored.
                                var p = new Process
                                {
                                    StartInfo =
                                    {
                                        FileName = Uri.EscapeUriString(Properties.Resources.LinkToFamilyChartMasters),
                                        WindowStyle = ProcessWindowStyle.Normal
                                    }
                                };
                                p.Start();
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                }
            }
        }        

        /// <summary>
        /// Exports the current document to PDF; any exception is swallowed.
        /// </summary>
        [EventSubscription("Publish_ExportChartPDF", ThreadOption.UserInterface)]
        public void OnPublish_ExportChartPDF(object sender, EventArgs eventArgs)
        {
            if (this._ps != null && this.View.IsActive())
            {
                try
                {
                    this._ps.ExecCommand(PrintingSystemCommand.ExportPdf);
                }
                catch
                {

                }
            }
        }

        /// <summary>
        /// Exports to CSV, first showing the custom report's CSV options dialog when the last
        /// update came from a custom report presenter.
        /// </summary>
        [EventSubscription("Publish_ExportChartCSV", ThreadOption.UserInterface)]
        public void OnPublish_ExportChartCSV(object sender, EventArgs eventArgs)
        {
            if (this._ps != null && this.View.IsActive())
            {
                bool cancel = false;
                // The dialog is shown only when the stored presenter still has a view; otherwise
                // the export runs directly.
                if (this._customReportPresenter != null && _customReportPresenter.View != null)
                {
                    // The dialog is built on the custom report's document, not on the printing
                    // system.
                    CustomReportCSVExport dialog = new CustomReportCSVExport(this._customReportPresenter.ReportDocument);
                    dialog.StartPosition = FormStartPosition.CenterParent;
                    // The form that contains the view is used as the dialog's owner, and the
                    // dialog is centered over it.
                    dialog.ShowDialog((this.View as Control).FindForm());
                    // The dialog always has a format chosen (columns or rows); only Cancel stops the export.
                    if (dialog.Result == DialogResult.Cancel)
                    {
                        cancel = true;
                    }
                }
                // Reached with cancel still false when no dialog was shown or the user confirmed
                // it.
                if (!cancel)
                {
                    try
                    {
                        this._ps.ExecCommand(PrintingSystemCommand.ExportCsv);
                    }
                    catch
                    {

                    }
                }
            }
        }

        /// <summary>
        /// Exports to RTF through RTFExporter, using the view's window handle and false as the last
        /// argument; the share handler below passes true. Exceptions are swallowed.
        /// </summary>
        [EventSubscription("Publish_ExportChartRTF", ThreadOption.UserInterface)]
        public void OnPublish_ExportChartRTF(object sender, EventArgs eventArgs)
        {
            if (this._ps != null && this.View.IsActive())
            {
                try
                {
                    RTFExporter.ExportToRtf(this._ps, (this.View as UserControl).Handle, false);
                }
                catch
                {

                }
            }
        }

        /// <summary>
        /// Uses the single-file, page-by-page HTML mode set in the update handler; exceptions are
        /// swallowed.
        /// </summary>
        [EventSubscription("Publish_ExportChartHTML", ThreadOption.UserInterface)]
        public void OnPublish_ExportChartHTML(object sender, EventArgs eventArgs)
        {
            if (this._ps != null && this.View.IsActive())
            {
                try
                {
                    this._ps.ExecCommand(PrintingSystemCommand.ExportHtm);
                }
                catch
                {

                }
            }
        }        

        /// <summary>
        /// Uses the single-file, page-by-page image mode set in the update handler. Unlike most
        /// exports, a failure shows an error box owned by the application's main form.
        /// </summary>
        [EventSubscription("Publish_ExportChartImage", ThreadOption.UserInterface)]
        public void OnPublish_ExportChartImage(object sender, EventArgs eventArgs)
        {
            if (this._ps != null && this.View.IsActive())
            {
                try
                {
                    this._ps.ExecCommand(PrintingSystemCommand.ExportGraphic);                    
                }
                catch (Exception)
                {
                    MessageBox.Show(FTMApplicationContext.Instance.MainForm, GlobalStrings.ImageExportFailedMessage, GlobalStrings.ImageExportFailedCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Uses the email subject and body set in the update handler; exceptions are swallowed.
        /// </summary>
        [EventSubscription("Publish_ShareChartPDF", ThreadOption.UserInterface)]
        public void OnPublish_ShareChartPDF(object sender, EventArgs eventArgs)
        {
            if (this._ps != null && this.View.IsActive())
            {
                try
                {
                    this._ps.ExecCommand(PrintingSystemCommand.SendPdf);
                }
                catch
                {

                }
            }
        }

        /// <summary>
        /// Sends as CSV without the options dialog the export handler shows; exceptions are
        /// swallowed.
        /// </summary>
        [EventSubscription("Publish_ShareChartCSV", ThreadOption.UserInterface)]
        public void OnPublish_ShareChartCSV(object sender, EventArgs eventArgs)
        {
            if (this._ps != null && this.View.IsActive())
            {
                try
                {
                    this._ps.ExecCommand(PrintingSystemCommand.SendCsv);
                }
                catch
                {

                }
            }
        }

        /// <summary>
        /// Same RTFExporter call as the export handler but with true as the last argument, and with
        /// no try block around it.
        /// </summary>
        [EventSubscription("Publish_ShareChartRTF", ThreadOption.UserInterface)]
        public void OnPublish_ShareChartRTF(object sender, EventArgs eventArgs)
        {
            if (this._ps != null && this.View.IsActive())
            {
                RTFExporter.ExportToRtf(this._ps, (this.View as UserControl).Handle, true);
            }
        }       

        /// <summary>
        /// Failures show the same image error message as the image export handler.
        /// </summary>
        [EventSubscription("Publish_ShareChartImage", ThreadOption.UserInterface)]
        public void OnPublish_ShareChartImage(object sender, EventArgs eventArgs)
        {
            if (this._ps != null && this.View.IsActive())
            {
                try
                {
                    this._ps.ExecCommand(PrintingSystemCommand.SendGraphic);                    
                }
                catch (Exception)
                {
                    MessageBox.Show(FTMApplicationContext.Instance.MainForm, GlobalStrings.ImageExportFailedMessage, GlobalStrings.ImageExportFailedCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }
        #endregion
    }
}
