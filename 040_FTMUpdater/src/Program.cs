/*
 * Starts the updater and decides from the command line what it may do. A "/pre-install" run copies
 * its own executable to a numbered temp name beside it, starts that copy with "/install-now"
 * (elevated where the OS supports it), and exits. The copy, or a run started with "/run-check",
 * opens MainForm, where installNow chooses between installing and only checking. "/auto" is passed
 * on both to the copy and to MainForm. Any other call, including one with no arguments, ends in an
 * error message instead of the form.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using FTM.Shared;
using FTM.Shared.LocationConfiguration;
using TaldaTor.Shared.LocationConfiguration;

namespace FTMUpdater
{
    static class Program
    {
        public const string autoKey = "/auto";

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // Must run before MainForm starts, because UpdaterUtils.CheckWebForPatch reads
            // LocationProvider.Current to build its URLs.
            SetupLocationProvider();

            bool installNow = false;
            bool isRunAllowed = false;

            bool autoUpdateChosen = false;

            if (args != null && args.Length > 0)
            {
                // when any argument is "/auto"...
                autoUpdateChosen = args.Any(arg => arg.ToLower().Trim() == autoKey);

                // Arguments are read in order, and the last of "/run-check" and "/install-now"
                // wins: for example, "/install-now /run-check" leaves installNow false. Unlike the
                // "/auto" test above, these comparisons do not trim the argument.
                foreach (var arg in args)
                {
                    var argString = arg.ToLower();

                    if (argString.Equals("/pre-install"))
                    {
                        string tempFile = null;
                        // Tries the names _temp-0 to _temp-49 in turn, moving to the next whenever
                        // a copy fails, for example because a copy with that name is still
                        // running. If all 50 fail, tempFile ends null and the run falls through to
                        // the checks below.
                        for(int n = 0; n < 50; ++n)
                        {
                            tempFile = Application.ExecutablePath.ToLower()
                                .Replace(".exe", "_temp-" + n.ToString() + ".exe");

                            try
                            {
                                File.Copy(Application.ExecutablePath, tempFile, true);
                            }
                            catch
                            {
                                tempFile = null;
                                continue;
                            }
                            break;
                        }

                        if (!string.IsNullOrEmpty(tempFile))
                        {
                            // invoke /install-now...

                            var startInfo = new ProcessStartInfo(tempFile);
                            startInfo.Arguments = "/install-now";

                            if (autoUpdateChosen)
                            {
                                startInfo.Arguments += " " + autoKey;
                            }

                            if (!UpdaterUtils.IsWinXpOrOlder())
                            {
                                // Asks Windows for elevation. On XP and older, where
                                // IsWinXpOrOlder is true, the copy starts without it.
                                startInfo.Verb = "runas";
                            }

                            try
                            {
                                Process.Start(startInfo); // restart elevated
                            }
                            catch (System.ComponentModel.Win32Exception ex) when (ex.NativeErrorCode == 1223)
                            {
                                return; // elevation was declined
                            }
                            isRunAllowed = false; // this instance exits
                            Application.Exit();
                            return;
                        }

                        // drop out at the end of the main function and the app
                        // exits... RESTARTED AS A NEW INSTANCE!!!!!

                    }
                    else if (argString.Equals("/run-check"))
                    {
                        isRunAllowed = true;
                        installNow = false;
                    }
                    else if (argString.Equals("/install-now"))
                    {
                        isRunAllowed = true;
                        installNow = true;
                    }
                }
            }

            if (isRunAllowed)
                Application.Run(new MainForm(false, installNow, autoUpdateChosen));
            else
            {
                // Reached when no recognised argument set isRunAllowed. That includes a
                // /pre-install run in which every temp copy failed and no later argument followed.
                MessageBox.Show("Invalid arguments. You must check for an update from within Family Tree Maker.", "Invalid Arguments",
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private static void SetupLocationProvider()
        {
            LocationProvider.Current = new DefaultLocationProviderFactory().Create();
        }
    }
}
