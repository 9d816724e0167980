using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using FTM.Sync.Shared;
using Xunit;

namespace FTM.Tests
{
    [Collection("WinFormsPrograms")]
    public class SyncErrorReportingTests
    {
        // The success message box is closed as soon as it shows.
        private static void PackageInOwnDomain()
        {
            var paths = (string[])AppDomain.CurrentDomain.GetData("paths");
            ErrorReportingHelper.FtmLogFolder = paths[0];
            ErrorReportingHelper.FtmApplicationData = paths[1];
            var timer = new System.Windows.Forms.Timer { Interval = 200 };
            timer.Tick += (s, e) => { foreach (Form form in Application.OpenForms.Cast<Form>().ToList()) form.Close(); };
            timer.Start();
            SyncErrorReporting.Program.AutoPackage("F1", "S2", "T3", paths[2]);
            timer.Stop();
        }

        [Fact]
        public void AutoPackage_ZipsTreeFilesAndLogsToDesktop()
        {
            string dir = Path.Combine(Path.GetTempPath(), "SyncReport" + Guid.NewGuid().ToString("N"));
            string logs = Path.Combine(dir, "logs");
            Directory.CreateDirectory(Path.Combine(logs, "CompletedLog"));
            File.WriteAllText(Path.Combine(dir, "Smith.ftm"), "tree");
            File.WriteAllText(Path.Combine(dir, "Smith.sync"), "map");
            File.WriteAllText(Path.Combine(logs, "CompletedLog", "1log.txt"), "log");
            string zip = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), "SyncReport.zip");
            byte[] kept = File.Exists(zip) ? File.ReadAllBytes(zip) : null;

            try
            {
                // In a domain of its own: the quit that AutoPackage posts goes to the first WinForms
                // thread of its domain, which must not be one that later tests run dialogs on.
                // Not unloaded: its WinForms set Xlib's error handler, which is one for the whole process;
                // unloading would free that handler, and the next X error of any later test would crash the host.
                var domain = AppDomain.CreateDomain("SyncReport", null, AppDomain.CurrentDomain.SetupInformation);
                domain.SetData("paths", new[] { logs, dir, Path.Combine(dir, "Smith.ftm") });
                domain.DoCallBack(PackageInOwnDomain);

                using (var archive = ZipFile.OpenRead(zip))
                {
                    var names = archive.Entries.Select(e => e.FullName).ToList();
                    Assert.Contains("Smith.ftm", names);
                    Assert.Contains("Smith.sync", names);
                    Assert.Contains("Logs/CompletedLog/1log.txt", names);
                    using (var reader = new StreamReader(archive.GetEntry(ErrorReportingHelper.ReportInfoFileName).Open()))
                        Assert.Contains("TreeId: T3", reader.ReadToEnd());
                }
            }
            finally
            {
                File.Delete(zip);
                if (kept != null) File.WriteAllBytes(zip, kept);
                Directory.Delete(dir, true);
            }
        }
    }
}
