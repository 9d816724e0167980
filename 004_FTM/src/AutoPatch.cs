using System;
using FTM.Shared;
using FTMUpdater;

namespace FTM
{
    /// <summary>
    /// The manual update check: asks the update server for this version's patch and keeps in the
    /// settings whether its build is newer than the running one, and for which version it was found.
    /// </summary>
    internal static class AutoPatch
    {
        public static void CheckWebForPatch()
        {
            string productVersion = System.Windows.Forms.Application.ProductVersion;
            Version currentVersion = new Version(productVersion);
            UpdateInfo updateInfo = UpdaterUtils.CheckWebForPatch(false);
            // As the updater reads it: 64-bit builds number theirs 1000 higher.
            bool is32BitBuild = currentVersion.Revision < 1000;
            Version updateVersion;
            bool available = updateInfo != null
                && Version.TryParse($"{updateInfo.MajorMinorRevision}.{(is32BitBuild ? updateInfo.BuildNumber : updateInfo.BuildNumber + 1000)}", out updateVersion)
                && updateVersion > currentVersion;
            Settings.Default.UpdateAvailable = available;
            Settings.Default.UpdateVersion = available ? productVersion : null;
        }
    }
}
