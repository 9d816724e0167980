using System;
using System.Windows.Forms;
using System.IO;
using FTM.Shared;
using DevExpress.XtraPrinting;
using System.Diagnostics;

namespace FTM.UI.Common
{
    /// <summary>
    /// Code to support exporting an DevExpress document to RTF format.
    /// </summary>
    public static class RTFExporter
    {
        static string _directoryToSaveTo = Settings.Default.ProjectFolder;

        private const uint ErrorDllNotfound = 0x80050000;
        private const uint ErrorOutOfMemory = 0x80050007;
        private const uint ErrorFileTimeout = 0x80050008;

        private const int LargePdfFilePages = 600;

        /// <summary>
        /// Exports the document to an RTF file chosen by the user, then either offers to open it or
        /// starts an e-mail with it attached.
        /// </summary>
        public static void ExportToRtf(PrintingSystemBase printingSystem, IntPtr handle, bool emailExportedFile)
        {
            string tempFileName = null;
            Cursor prevCursor = Cursor.Current;
            try
            {
                // The document name is the suggested file name; a cancelled dialog exports
                // nothing.
                using (SaveFileDialog saveDlg = InitSaveDialog(printingSystem.Document.Name))
                {
                    if (saveDlg.ShowDialog() == DialogResult.OK)
                    {
                        Cursor.Current = Cursors.WaitCursor;
                        printingSystem.ExportToRtf(saveDlg.FileName);
                        if (!emailExportedFile)
                        {
                            if (MessageBox.Show(GlobalStrings.OpenFilePrompt, GlobalStrings.Export, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                            {
                                Process.Start(new ProcessStartInfo()
                                {
                                    FileName = saveDlg.FileName,
                                    WindowStyle = ProcessWindowStyle.Maximized,
                                });
                            }
                        }
                        else
                        {
                            SendExportedRtf(handle, new string[] { saveDlg.FileName }, printingSystem.ExportOptions.Email.Subject,
                                printingSystem.ExportOptions.Email.Body, string.Empty, string.Empty);
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message, GlobalStrings.Export, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                if (tempFileName != null && File.Exists(tempFileName))
                {
                    File.Delete(tempFileName);
                }
                // The previous cursor is restored even when the export throws.
                Cursor.Current = prevCursor;
            }
        }


        private static SaveFileDialog InitSaveDialog(string filename)
        {
            return new SaveFileDialog
            {
                InitialDirectory = _directoryToSaveTo,
                Filter = GlobalStrings.RichTextFiles,
                RestoreDirectory = true,
                FileName = filename,
            };
        }

        /// <summary>
        /// This opens the email client.  It is the responsibility of the caller to cleanup the files specified after the user sends the file
        /// </summary>
        /// <param name="files">These must be absolute paths to files that should be sent as attachment.  It is the responsibility
        /// of the caller to cleanup the files specified after the user sends the file</param>
        private static void SendExportedRtf(IntPtr handle, string[] files, string messageSubject, string messageBody, string recipientName, string recipientAddress)
        {
            new MAPI(handle, files, messageSubject, messageBody, recipientName, recipientAddress);
        }
    }




}
