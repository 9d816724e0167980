using System;
using System.Windows.Forms;
using FTM.Sync.Shared;
using System.IO;

namespace SyncErrorReporting
{
    static class Program
    {
        /// <summary>
        ///  The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // GetCommandLineArgs puts the executable path at index 0, so four user arguments make
            // a length of 5 and the IDs start at args[1].
            string[] args = Environment.GetCommandLineArgs();
            if (args.Length == 5)
            {
                // Arguments passed let us know to package files automatically
                // so set that up and exit
                AutoPackage(args[1], args[2], args[3], args[4]);
                // Returning here skips Application.Run, so auto-packaging never shows the
                // reporting window.
                return;
            }
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form1());
        }

        /// <summary>
        /// Package FTM files & logs into .zip file on the user's desktop
        /// </summary>
        /// <param name="FtmId">FTM's Instance Id</param>
        /// <param name="SyncId">Sync's Instance Id</param>
        /// <param name="TreeId">Tree's Instance Id</param>
        /// <param name="FtmTreePath">FTM Tree Path</param>
        public static void AutoPackage(string FtmId, string SyncId, string TreeId, string FtmTreePath)
        {
            var fileList = ErrorReportingHelper.CollectFiles(FtmId, SyncId, TreeId, FtmTreePath);
            // Always the same desktop file name, despite the variable name; every run targets that
            // one path.
            string downloadsFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), "SyncReport.zip");
            if (ErrorReportingHelper.PackageFiles(fileList, downloadsFolder))
            {
                MessageBox.Show(ProjectStrings.SuccessfullyPackagedErrorReport, ProjectStrings.Success, MessageBoxButtons.OK, MessageBoxIcon.Information);
            } else
            {
                MessageBox.Show(ProjectStrings.UnableToPackageErrorReport, ProjectStrings.Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            // No message loop runs on this path, so Exit just ends the packaging run once the
            // message box closes.
            Application.Exit();
        }
    }
}
