/*
 * Helpers shared by the updater: fixed paths for its state files in the user's temp folder, a web
 * check for a patch description, zip extraction, file hashing and sizing, and version lookups.
 * CheckWebForPatch sends a HEAD request and then a GET, both through the same certificate check,
 * and parses the reply with UpdateInfo.Deserialize. When nothing usable comes back, it marks the
 * progress file so the user is prompted again a day later.
 */
using FTM.Shared;
using FTM.Shared.Win32;
using FTMUpdater.Properties;
using Settings = FTMUpdater.Properties.Settings;
using Ionic.Zip;
using TaldaTor.Shared.LocationConfiguration;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;

namespace FTMUpdater
{
    public static class UpdaterUtils
    {
        public static string FtmTempPath = Path.Combine(Path.GetTempPath(), "FTMUpdate2024");
        public static string UpdateProgressInfoFilepath = Path.Combine(FtmTempPath, "updateprogressinfo.xml");
        public static string SkipVersionInfoFilepath = Path.Combine(FtmTempPath, "skippedupdatesinfo.xml");

        public static bool IsWinXpOrOlder()
        {
            var os = Environment.OSVersion;
            // Windows XP reports major version 5 and Vista reports 6, so this is true only for NT
            // versions before Vista. Any non-NT platform gives false.
            return (os.Platform == PlatformID.Win32NT) && (os.Version.Major < 6);
        }

        public static void ExtractZip(string zipFilePath, string extractToDir, bool overwrite, bool deleteZipOnSuccess)
        {
            // A missing target directory or zip file makes this return without doing anything; it
            // does not create the directory.
            if (!System.IO.Directory.Exists(extractToDir))
            {
                return;
            }

            if (!System.IO.File.Exists(zipFilePath))
            {
                return;
            }

            using (ZipFile zip = ZipFile.Read(zipFilePath))
            {
                zip.ExtractAll(extractToDir, overwrite ? ExtractExistingFileAction.OverwriteSilently : ExtractExistingFileAction.DoNotOverwrite);
            }

            // Reached only when ExtractAll did not throw. A failed delete is ignored and leaves
            // the zip in place.
            if (deleteZipOnSuccess)
            {
                try { System.IO.File.Delete(zipFilePath); }
                catch { }
            }
        }

        public static string CalculateMD5Hash(string filePath)
        {
            using (var md5 = MD5.Create())
            {
                using (var stream = System.IO.File.OpenRead(filePath))
                {
                    // BitConverter gives upper-case hex pairs joined by hyphens, so the bytes AB
                    // 01 become "ab-01" after ToLower. The hyphens stay in the result.
                    return BitConverter.ToString(md5.ComputeHash(stream)).ToLower();
                }
            }
        }

        public static long GetFileSizeInBytes(string filePath)
        {
            var fi = new System.IO.FileInfo(filePath);
            return (long) fi.Length;
        }

        public static UpdateProgressInfo GetUpdateProgressInfo(string progressInfoFilePath=null)
        {
            if (string.IsNullOrEmpty(progressInfoFilePath))
                progressInfoFilePath = UpdaterUtils.UpdateProgressInfoFilepath;

            // UpdateProgressInfo.Deserialize also catches parse errors, so this returns null both
            // for a missing file and for an unreadable one.
            if (File.Exists(progressInfoFilePath))
            {
                return UpdateProgressInfo.Deserialize(progressInfoFilePath);
            }

            return null;
        }

        /// <summary>
        /// Check for incomplete download and handle if detected
        /// </summary>
        public static bool WasDownloadPreviouslyStarted()
        {
            var isHttpInstallerDownload = false;

            if(Application.ProductVersion.EndsWith(".0.0"))
            {
                return false;
            }

            var progressInfo = UpdaterUtils.GetUpdateProgressInfo(null);

            if (progressInfo == null)
                isHttpInstallerDownload = false;
            else
            {
                // Any saved state past PreDownload, including the error states and
                // InstallSucceeded, counts as a started download.
                if (progressInfo.UpdateProgressState != UpdateProgressState.PreDownload)
                {
                    isHttpInstallerDownload = true;
                }
            }

            return isHttpInstallerDownload;
        }

        public static UpdateInfo CheckWebForPatch(bool isAutoUpdate=true)
        {
            var currentVersion = new Version(Application.ProductVersion);
            return CheckWebForPatch(currentVersion.Major.ToString(),
                currentVersion.Minor.ToString(), isAutoUpdate);
        }

        public static UpdateInfo CheckWebForPatch(string majorVersion, string minorVersion, bool isAutoUpdate=true)
        {
            var currentVersion = new Version(Application.ProductVersion);

            return CheckWebForPatch(isAutoUpdate
                ? LocationProvider.Current.GetApplicationAutoUpdatePatchInfoURL(majorVersion, minorVersion)
                : LocationProvider.Current.GetApplicationPatchInfoURL(majorVersion, minorVersion)
            );
        }

        public static UpdateInfo CheckWebForPatch(Uri patchInfoUri)
        {
            UpdateInfo info = null;
            try
            {
                if (DoesPatchInfoExist(patchInfoUri))
                {
                    var tempFile = Path.GetTempFileName();

                    HttpWebRequest request = ((HttpWebRequest)WebRequest.Create(patchInfoUri));
                    request.Method = "GET";
                    request.ServerCertificateValidationCallback = ValidateSslCertificate;
                    // The timeout is in milliseconds. The settings default is 20000 here, against
                    // 5000 for the HEAD check.
                    request.Timeout = Settings.Default.RemoteFileDownloadTimeout;

                    using (var response = (HttpWebResponse)request.GetResponse())
                    {
                        using (var streamReader = new StreamReader(response.GetResponseStream()))
                        {
                            var content = streamReader.ReadToEnd();
                            File.WriteAllText(tempFile, content);
                        }
                    }

                    info = UpdateInfo.Deserialize(tempFile);
                }
            }
            catch
            { }

            // Reached with null after any failure, including a HEAD check that found nothing. The
            // progress file is then set to prompt again one day from now and is saved.
            if (info == null)
            {
                var progressInfo = UpdaterUtils.GetUpdateProgressInfo(null);

                if (progressInfo == null)
                    progressInfo = new UpdateProgressInfo();

                progressInfo.NeedsToPrompted = true;
                progressInfo.NextPromptTime = DateTime.Now.AddDays(1);
                progressInfo.Serialize();
            }

            return info;
        }

        private static bool ValidateSslCertificate(object sender, X509Certificate certificate, X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            if (sslPolicyErrors == System.Net.Security.SslPolicyErrors.None)
            {
                // Accepts only when the platform found no policy errors and
                // X509Certificate2.Verify also passes. A certificate that is not an
                // X509Certificate2 is refused.
                return ((certificate as X509Certificate2)?.Verify()) ?? false;
            }
            return false;
        }

        [DebuggerStepThrough]
        static bool DoesPatchInfoExist(Uri uri)
        {
            bool exists = false;

            // A timeout is retried once. The first timeout sets tryCt to 2 and loops, and a second
            // one breaks with exists still false. Any other failure ends the first try with false.
            var tryCt = 1;
            while (true)
            {
                try
                {
                    HttpWebRequest request = ((HttpWebRequest)WebRequest.Create(uri));
                    request.Method = "HEAD";
                    request.Timeout = Settings.Default.RemoteFileExistsTimeout;
                    request.ServerCertificateValidationCallback = ValidateSslCertificate;

                    using (WebResponse response = request.GetResponse())
                    {
                        // ContentLength is -1 when the server sends no length, so such a reply
                        // counts as not existing, as does an empty body.
                        exists = (response.ContentLength > 0);
                    }
                }
                catch (WebException ex) when (ex.Status == WebExceptionStatus.Timeout)
                {
                    if (tryCt == 2)
                        // result = false
                        break;

                    ++tryCt;
                    continue;
                }
                catch
                { }

                break;
            }

            return exists;
        }

        public static bool UpdateSkippedByUser(UpdateInfo update)
        {
            // Read from disk on each call. A missing or unreadable file gives an empty list, so
            // nothing counts as skipped.
            var skippedList = SkippedUpdatesInfo.DeserializeOrCreate(UpdaterUtils.SkipVersionInfoFilepath);

            return skippedList.ContainsInSkipList(update);
        }

        public static Version GetProcessVersion(Process process)
        {
            FileVersionInfo fileVersion = null;
            try
            {
                // Reading MainModule can throw, for example for a process this one may not access.
                // The fallback then reads the version from StartInfo.FileName instead.
                fileVersion = process.MainModule.FileVersionInfo;
            }
            catch
            {
                try
                {
                    // fall back to the file the process was started from
                    fileVersion = FileVersionInfo.GetVersionInfo(process.StartInfo.FileName);
                }
                catch (Exception)
                {
                }
            }

            // If both lookups failed, fileVersion is still null and ToVersion returns null, so
            // callers must handle a null Version.
            return fileVersion.ToVersion();
        }

        public static Version ToVersion(this FileVersionInfo fileVer)
        {
            if (fileVer != null)
            {
                return new Version(fileVer.FileMajorPart, fileVer.FileMinorPart,
                    fileVer.FileBuildPart, fileVer.FilePrivatePart);
            }
            return null;
        }
    }
}
