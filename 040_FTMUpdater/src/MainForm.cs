/*
 * Shows a dialog that checks for a newer build of the ftm.exe installed beside this executable,
 * displays its release notes, downloads it and then starts its installer. The constructor reads
 * the installed version, then either extracts an already downloaded archive (install mode) or runs
 * the check in Run. Progress lives in an UpdateProgressInfo that is serialized after nearly every
 * change, so a later run can resume a download, detect another running instance through the stored
 * process id, or reuse a finished file. Downloads run on a BackgroundWorker that sends percentages
 * to the UI thread through BeginInvoke, and its completion handler switches the buttons from
 * downloading to install.
 */
#region Using Statements

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using Ionic.Zip;
using System.Xml.Serialization;
using System.Xml.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.ComponentModel;
using System.Drawing;

#endregion

namespace FTMUpdater
{
	public class MainForm : Form
	{
        #region Member Variables
        /// <summary>
        /// Cleared when the install is invalid or when another instance holds the progress record;
        /// MainForm_Shown exits the application while it is false.
        /// </summary>
        bool _canRun = true;
        /// <summary>
        /// Set by GetFtmVersion; it picks the 32- or 64-bit download and shifts the expected build
        /// number in Run.
        /// </summary>
        bool _is32BitBuild = false;
        /// <summary>
        /// Starts true and is cleared by GetFtmVersion when ftm.exe is missing, so the constructor
        /// skips both the check and the install.
        /// </summary>
        bool _isValidInstall = true;
        FileVersionInfo _ftmVersionInfo = null;
        /// <summary>
        /// Persisted progress record shared by the UI thread and the download worker; it is loaded
        /// or created in CheckPreviousProgress, or loaded in DoInstall.
        /// </summary>
        UpdateProgressInfo _progressInfo = null;
        /// <summary>
        /// The update found by Run; CheckPreviousProgress compares its Id with the stored record's
        /// Id to decide whether to resume.
        /// </summary>
        UpdateInfo _tempUpdateInfo = null;
        /// <summary>
        /// Architecture-specific download description taken from the update that Run found.
        /// </summary>
        UpdateDownloadInfo _downloadInfo = null;
        /// <summary>
        /// State of the stored record at start-up; ReadyToInstall lets the worker reuse a finished
        /// file instead of downloading again.
        /// </summary>
        UpdateProgressState _startingState = UpdateProgressState.PreDownload;
        /// <summary>
        /// Folder for downloaded files; reused from the stored record when it is the same update,
        /// otherwise InitDownload creates a GUID-named folder under the temp path.
        /// </summary>
        string _tempDownloadDirectory = null;
        bool _standAloneMode = false;
        /// <summary>
        /// Set by Run when nothing newer is offered; the constructor then shows a message and the
        /// Shown handler exits.
        /// </summary>
        bool _noUpdateAvailable = false;
        bool _isInstallMode = false;
        string _lblCurrentVersion = null;
        /// <summary>
        /// Browser bounds saved by HideProgressPanel so that ShowProgressPanel can put the browser
        /// back below the progress panel.
        /// </summary>
        Point _webBrowserLocation;
        Size _webBrowserSize;
        /// <summary>
        /// True when the download is split into parts; worker_DoWork branches on it.
        /// </summary>
        bool _partsDownloadMode = false;
        /// <summary>
        /// The two counters feed UpdateProgress and both accumulate across all parts; a download
        /// counts as finished only when they are equal.
        /// </summary>
        long _totalBytesDownloaded = 0;
        long _totalBytesToDownload = 0;

        /// <summary>
        /// URLs the embedded browser may load itself; webBrowser1_Navigating opens every other URL
        /// externally.
        /// </summary>
        List<String> ignoredUrls = new List<string> { "about:blank" };

#endregion

        #region Delegates

        /// <summary>
        /// Signature used to marshal a percentage from the worker thread onto the UI thread.
        /// </summary>
        protected delegate void UpdateProgressInvoker(Int32 percent);

        #endregion

        #region Public Properties

        public Boolean IsShowing { get; set; }

        /// <summary>
        /// Set only by worker_DoWork, when no error was recorded and the byte counters match.
        /// </summary>
        public Boolean DownloadFinished { get; set; }

        public Boolean DownloadSucceeded { get; set; }

        /// <summary>
        /// Set when the user chooses to install while embedded; MainForm_FormClosing reads it to
        /// skip RemindMeLater.
        /// </summary>
        public Boolean StartInstallNow { get; set; }

        /// <summary>
        /// Assigned only in the constructor and passed to CheckWebForPatch.
        /// </summary>
        private Boolean IsAutoUpdate { get; }

        #endregion

        private MainForm() { }

        /// <summary>
        /// All of the work happens before the form is shown. InitializeComponent must come before
        /// HideProgressPanel, which reads the panels' bounds, and GetFtmVersion must come before
        /// Run or DoInstall, since Run relies on _ftmVersionInfo and _is32BitBuild. Decisions to
        /// quit that are made here only take effect in the Shown handler.
        /// </summary>
        public MainForm(bool isEmbeddedInFtm, bool isInstallMode, bool isAutoUpdate = false)
        {
            _isInstallMode = isInstallMode;
            _standAloneMode = !isEmbeddedInFtm;
            this.IsAutoUpdate = isAutoUpdate;

            InitializeComponent();
            
            // The form starts with the progress panel hidden and the browser stretched into its
            // space.
            this.HideProgressPanel();

            this.Icon = Properties.Resources.FtmInst;


            // Exit decisions made while constructing the form (_canRun, _noUpdateAvailable) are
            // acted on once the form is shown.
            this.Shown += new EventHandler(MainForm_Shown);


            if (_standAloneMode) ShowInTaskbar = true;

            GetFtmVersion();

            if (_isValidInstall)
            {                

                if (_isInstallMode)
                {
                    this.DoInstall();
                }
                else
                {
                    this.Run();

                    // Run sets this flag when no update is returned, when the offered version
                    // cannot be parsed, or when it is not newer than the installed one.
                    if (_noUpdateAvailable)
                    {
                        ShowNoUpdateAvailable();
                        MessageBox.Show(Properties.Resources.NoVersionAvailable, "Family Tree Maker 2024");
                    }
                }
            }
            else
            {
                // MainForm_Shown sees the cleared flag and exits after this message.
                this._canRun = false;
                MessageBox.Show("You must first install a licensed version of Family Tree Maker before running this utility.", "Invalid Install", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        void MainForm_Shown(object sender, EventArgs e)
        {
            this.IsShowing = true;

            if (!_canRun || _noUpdateAvailable)
            {
                Application.Exit();
            }
        }

        /// <summary>
        /// Leaves only the close button, relabelled, and focuses it so Enter dismisses the dialog.
        /// </summary>
        private void ShowNoUpdateAvailable()
        {
            btnDownload.Visible = false;
            btnCloseHide.Text = Properties.Resources.CloseTitle;
            panelBrowser.Hide();
            panelProgress.Hide();
            lblFTMDescription.Text = "";
            this.ActiveControl = this.btnCloseHide;
        }

        /// <summary>
        /// Returns null and clears _isValidInstall when ftm.exe is absent beside this executable. A
        /// product private part below 1000 marks a 32-bit build; for example 999 is treated as
        /// 32-bit and 1005 as 64-bit.
        /// </summary>
        private FileVersionInfo GetFtmVersion()
        {
            string exePath = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "ftm.exe");

            if (!File.Exists(exePath))
            {
                this._isValidInstall = false;
                return null;
            }

            _ftmVersionInfo = FileVersionInfo.GetVersionInfo(exePath);
            _is32BitBuild = _ftmVersionInfo.ProductPrivatePart < 1000;

            _lblCurrentVersion = _ftmVersionInfo.FileVersion;

            return _ftmVersionInfo;
        }

        /// <summary>
        /// A stricter check. The updater assembly's major version must equal ftm.exe's file major
        /// part; then InLib.dll is loaded by reflection, RegistryManager.GetFTMInstallEntry(false)
        /// is called on a new instance, and the install is accepted only if the result is an
        /// FTMInstallEntry whose SetupExePath contains "setup.exe", ignoring case. The flag starts
        /// false, so every early return leaves the install invalid.
        /// </summary>
        private void ValidateInstall()
        {
            _isValidInstall = false;

            FileVersionInfo ftmVersionInfo = GetFtmVersion();

            if (ftmVersionInfo == null) return;

            if (Assembly.GetExecutingAssembly().GetName().Version.Major != ftmVersionInfo.FileMajorPart) return;

            string dllPath = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "InLib.dll");
            Uri uri = new Uri(dllPath);

            Assembly assembly = Assembly.LoadFrom(dllPath);

            Type type = assembly.GetType("InstallerLib.RegistryManager");
            Type type2 = assembly.GetType("InstallerLib.FTMInstallEntry");

            MethodInfo mi = type.GetMethod("GetFTMInstallEntry", new Type[] { typeof(Boolean) });

            if (mi != null)
            {
                object[] parameters = new object[1];
                parameters[0] = false;

                var obj = Activator.CreateInstance(type);

                var result = mi.Invoke(obj, parameters);

                if (result != null && result.GetType() == type2)
                {
                    var val = type2.GetProperty("SetupExePath").GetValue(result, null);

                    if (val != null && val.ToString().ToLower().Contains("setup.exe"))
                    {
                        _isValidInstall = true;
                    }
                }
            }
        }

        /// <summary>
        /// Finds the offered update, compares it with the installed version and prepares the
        /// dialog. It then claims the progress record and resumes any download already past
        /// PreDownload. Every path that finds nothing newer returns with _noUpdateAvailable set.
        /// </summary>
        public void Run()
        {
            // The temp folder must exist before the update check and the progress record use it.
            if (!Directory.Exists(UpdaterUtils.FtmTempPath)) Directory.CreateDirectory(UpdaterUtils.FtmTempPath);

            UpdateInfo updateInfo = UpdaterUtils.CheckWebForPatch(this.IsAutoUpdate);

            #region

            if (updateInfo == null)
            {
                this._noUpdateAvailable = true;

                return;
            }

            Version updateVersion;

            string buildVersionString = $"{updateInfo.MajorMinorRevision}.{(_is32BitBuild ? updateInfo.BuildNumber : (updateInfo.BuildNumber + 1000))}";

            

            if (!Version.TryParse(buildVersionString, out updateVersion))
            {
                _noUpdateAvailable = true;
                return;
            }

            // Built from the four file version parts so that it compares part by part with
            // updateVersion.
            Version currentVersion = new Version(_ftmVersionInfo.FileMajorPart, _ftmVersionInfo.FileMinorPart, _ftmVersionInfo.FileBuildPart, _ftmVersionInfo.FilePrivatePart);

            // An equal version counts as no update; only a strictly newer one goes on.
            if (updateVersion <= currentVersion)
            {
                _noUpdateAvailable = true;

                return;
            }

            #endregion


            _tempUpdateInfo = updateInfo;

            _downloadInfo = _is32BitBuild ? updateInfo.ThirtyTwoBit : updateInfo.SixtyFourBit;

            string versionString = updateVersion.ToString();

            this.lblFTMDescription.Text = String.Format(Properties.Resources.FTMVersionInfo, versionString, _lblCurrentVersion);

            this.webBrowser1.Navigate(_tempUpdateInfo.ChangeLogPlainTextUrl);

            // From here on, any navigation the handler sees whose URL is not in ignoredUrls, such
            // as a clicked release-notes link, is opened in the external browser and cancelled
            // here.
            this.webBrowser1.Navigating += new WebBrowserNavigatingEventHandler(webBrowser1_Navigating);

            // False means another instance holds the progress record; CloseHide writes the record
            // and exits.
            if (!this.CheckPreviousProgress())
            {
                this.CloseHide();
                return;
            }

            // With RedirectToDownloadUrl set, clicking opens the download URL in the browser
            // instead of downloading, so the button is relabelled.
            if (_progressInfo?.UpdateProgressState == UpdateProgressState.PreDownload && _progressInfo.UpdateInfo.RedirectToDownloadUrl) 
                btnDownload.Text = Properties.Resources.btnGetUpdate;

            this.ActiveControl = this.btnDownload;
            this._startingState = _progressInfo.UpdateProgressState;

            // A resumed record past PreDownload restarts the download at once without waiting for
            // a click; when it is ReadyToInstall, the worker first tries to reuse the existing
            // file.
            if (_startingState != UpdateProgressState.PreDownload) this.InitDownload();
        }

        private void ShowProgressPanel()
        {
            // Restores the bounds saved by HideProgressPanel, which must have run first or the
            // saved values are still default.
            panelBrowser.Location = this._webBrowserLocation;
            panelBrowser.Size = this._webBrowserSize;

            panelProgress.Visible = true;
        }

        private void HideProgressPanel()
        {
            // Saves the browser bounds, then moves the browser up to the progress panel's top and
            // grows it by that panel's height. With the designer values (progress panel at y 80
            // and height 52, browser at y 132 and height 150), the browser moves to y 80 with
            // height 202.
            this._webBrowserLocation = panelBrowser.Location;
            this._webBrowserSize = panelBrowser.Size;

            panelProgress.Visible = false;

            panelBrowser.Location = new Point(panelProgress.Location.X, panelProgress.Location.Y);
            panelBrowser.Height = panelBrowser.Height + panelProgress.Height;
        }

        private void ShowDownloadingButtonState()
        {
            this.btnDownload.Enabled = false;
            this.btnSkipThisVersion.Enabled = false;

            this.btnDownload.Text = Properties.Resources.DownloadingTitle;
            this.btnCloseHide.Text = Properties.Resources.CloseTitle;
        }

        private void ShowReadyForInstallButtonState()
        {
            this.btnDownload.Enabled = true;
            this.btnSkipThisVersion.Enabled = false;

            this.btnDownload.Text = Properties.Resources.InstallNowTitle;
            this.btnCloseHide.Text = Properties.Resources.RemindMeLaterTitle;
        }

        /// <summary>
        /// Used after a failed download, so the only action left is to close.
        /// </summary>
        private void ShowCloseButtonOnly()
        {
            this.btnSkipThisVersion.Visible = false;
            this.btnDownload.Visible = false;

            this.btnCloseHide.Visible = true;
        }

        /// <summary>
        /// Disables close during install mode, so MainForm_FormClosing also skips RemindMeLater.
        /// </summary>
        private void ShowInstallButtonState()
        {
            this.btnSkipThisVersion.Visible = false;
            this.btnDownload.Visible = false;
            this.btnCloseHide.Enabled = false;
        }

        /// <summary>
        /// Reads the stored record. If its process id belongs to a running process whose name
        /// contains "ftm", the method warns and returns false. Otherwise it keeps a record for the
        /// same update Id that is not in DownloadError and reuses its directory, or deletes that
        /// directory and starts a new PreDownload record. Either way it stamps the current process
        /// id and writes the record back, which is how other instances detect this one.
        /// </summary>
        private bool CheckPreviousProgress()
        {
            this._progressInfo = UpdaterUtils.GetUpdateProgressInfo(null);

            if (_progressInfo != null)
            {
                // Another instance is assumed to be running until the checks below show otherwise.
                _canRun = false;

                #region Check If Another Instance Is Running

                try
                {
                    // GetProcessById throws ArgumentException when no process has that id, which
                    // counts as no other instance; any other exception leaves _canRun false.
                    Process process = Process.GetProcessById(_progressInfo.ProcessId);

                    if (process.ProcessName.ToLower().IndexOf("ftm", 0) == -1
                        && process.ProcessName.ToLower().IndexOf("ftmupdater", 0) == -1)
                    {
                        _canRun = true;
                    }
                }
                catch (ArgumentException e)
                {
                    _canRun = true;
                }
                catch (Exception e)
                {

                }

                if (!_canRun)
                {
                    MessageBox.Show(Properties.Resources.AnotherProcessAlreadyCheckingWarning, "FTM Updater", MessageBoxButtons.OK);

                    return false;
                }

                #endregion

                if (_progressInfo.UpdateInfo != null && _progressInfo.UpdateInfo.Id == _tempUpdateInfo.Id && _progressInfo.UpdateProgressState != UpdateProgressState.DownloadError)
                {
                    this._tempDownloadDirectory = _progressInfo.Directory;
                }
                else
                {
                    try
                    {
                        // A failed delete is ignored; the record is discarded either way.
                        Directory.Delete(_progressInfo.Directory, true);
                    }
                    catch
                    { }

                    this._progressInfo = null;
                }
            }
            if (_progressInfo == null)
            {
                // A new record takes FileName from the last segment of the full download URL;
                // Directory may still be null until InitDownload fills it in.
                _progressInfo = new UpdateProgressInfo();
                _progressInfo.StartDateTime = DateTime.Now;
                _progressInfo.UpdateInfo = this._tempUpdateInfo;
                _progressInfo.Directory = this._tempDownloadDirectory;
                _progressInfo.FileName = Path.GetFileName(_downloadInfo.FullDownloadUrl);
                _progressInfo.UpdateProgressState = UpdateProgressState.PreDownload;
            }

            _progressInfo.ProcessId = Process.GetCurrentProcess().Id;
            _progressInfo.Serialize(null);

            return true;
        }

        /// <summary>
        /// Switches the UI to downloading, makes sure a download folder exists, records it and then
        /// starts DoDownload.
        /// </summary>
        private void InitDownload()
        {
            this.ShowProgressPanel();
            this.ShowDownloadingButtonState();

            if (string.IsNullOrEmpty(_tempDownloadDirectory)) _tempDownloadDirectory = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

            if (!Directory.Exists(_tempDownloadDirectory)) Directory.CreateDirectory(_tempDownloadDirectory);

            this._progressInfo.Directory = _tempDownloadDirectory;
            // The folder is persisted before any bytes arrive, so an interrupted run can find its
            // partial files.
            this._progressInfo.Serialize(null);

            this.DoDownload();
        }

        /// <summary>
        /// In parts mode, recomputes the totals and checks the stored list of finished parts
        /// against the disk. A part whose file still exists with a matching MD5 counts as already
        /// downloaded. A part with a mismatched file has the file deleted and is dropped from the
        /// list, and a part with a missing file is only dropped. Parts not on the list have any
        /// leftover file deleted. The background download is then started.
        /// </summary>
        private void DoDownload()
        {
            if (_downloadInfo.Parts != null && _downloadInfo.PartsCount > 0)
            {
                _partsDownloadMode = true;

                foreach(var partInfo in this._downloadInfo.Parts)
                {
                    // Every part adds to the total whether or not it is already done, so reused
                    // parts show in the percentage. For example, three 10 MB parts with one
                    // verified start the bar at 33%.
                    _totalBytesToDownload += partInfo.Size;

                    var partDownloadedInfo =
                        this._progressInfo.PartsDownloaded.FirstOrDefault(p => p.Index == partInfo.Index);

                    if (partDownloadedInfo != null)
                    {
                        if (File.Exists(partDownloadedInfo.LocalFilepath))
                        {
                            var fileHash = UpdaterUtils.CalculateMD5Hash(partDownloadedInfo.LocalFilepath);

                            if (fileHash == partInfo.MD5)
                            {
                                this._totalBytesDownloaded += partDownloadedInfo.Size;
                            }
                            else
                            {
                                try
                                {
                                    File.Delete(partDownloadedInfo.LocalFilepath);

                                    this._progressInfo.PartsDownloaded.Remove(partDownloadedInfo);
                                }
                                catch (Exception ex)
                                {
                                    // On a failed delete the method returns before any worker is
                                    // created.
                                    this._progressInfo.UpdateProgressState = UpdateProgressState.DownloadError;
                                    return;
                                }
                            }
                        }
                        else
                        {
                            this._progressInfo.PartsDownloaded.Remove(partDownloadedInfo);
                        }
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(partInfo.LocalFilepath) && File.Exists(partInfo.LocalFilepath))
                        {
                            try
                            {
                                File.Delete(partInfo.LocalFilepath);
                            }
                            catch (Exception ex)
                            {
                                this._progressInfo.UpdateProgressState = UpdateProgressState.DownloadError;
                                return;
                            }
                        }
                    }
                }

                this._progressInfo.Serialize(null);
            }
            else
            {
                _partsDownloadMode = false;
                // Single-file mode starts from zero downloaded bytes; worker_DoWork may then count
                // a verified existing file as complete.
                _totalBytesToDownload = this._downloadInfo.Size;
            }


            // The worker reports no progress itself; DownloadFile calls UpdateProgress directly
            // from the worker thread.
            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += new DoWorkEventHandler(worker_DoWork);

            worker.WorkerSupportsCancellation = false;

            worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
            
            worker.RunWorkerAsync();
        }

        /// <summary>
        /// Runs on the UI thread after worker_DoWork. DownloadFinished decides between the install
        /// buttons with a full bar and the failure text with only a close button.
        /// </summary>
        void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (DownloadFinished)
            {

                if (_startingState == UpdateProgressState.ReadyToInstall)
                {
                    HideProgressPanel();
                }

                _progressInfo.UpdateProgressState = UpdateProgressState.ReadyToInstall;

                ShowReadyForInstallButtonState();

                this.lblProgress.Text = Properties.Resources.DownloadCompleteTitle;
                this.progressBar1.Value = 100;
            }
            else
            {
                this.lblProgress.Text = Properties.Resources.DownloadFailedTitle;
                this.ShowCloseButtonOnly();
            }
        }

        /// <summary>
        /// Parts mode downloads, in list order, each part not yet in PartsDownloaded, saving it in
        /// the progress directory under its URL's file name. Each success is recorded and
        /// serialized at once, so a later run resumes after the last finished part; a failure marks
        /// DownloadError and stops. Single-file mode may reuse a verified file first. An exception
        /// thrown here ends the method early, and BackgroundWorker passes it to the completion
        /// handler, which then finds DownloadFinished still false.
        /// </summary>
        void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            #region Parts Download Mode

            if (_partsDownloadMode)
            {
                foreach (var partInfo in this._downloadInfo.Parts)
                {
                    var partDownloadedInfo =
                        this._progressInfo.PartsDownloaded.FirstOrDefault(p => p.Index == partInfo.Index);

                    if (partDownloadedInfo == null)
                    {
                        
                        string localFilepath = Path.Combine(_progressInfo.Directory, Path.GetFileName(partInfo.Url));

                        if (File.Exists(localFilepath))
                        {
                            try
                            {
                                File.Delete(localFilepath);
                            }
                            catch (Exception ex)
                            {
                                this._progressInfo.UpdateProgressState = UpdateProgressState.DownloadError;
                                return;
                            }
                        }

                        partInfo.LocalFilepath = localFilepath;

                        if (DownloadFile(partInfo.Url, localFilepath, partInfo.Size, partInfo.MD5))
                        {
                            if (Path.GetExtension(localFilepath).ToLower() == ".zip")
                            {
                                // The part ending in .zip becomes FileName, so later install steps
                                // open that file.
                                this._progressInfo.FileName = Path.GetFileName(localFilepath);
                            }

                            this._progressInfo.PartsDownloaded.Add(partInfo);
                            this._progressInfo.Serialize(null);
                        }
                        else
                        {
                            this._progressInfo.UpdateProgressState = UpdateProgressState.DownloadError;
                            break;
                        }
                    }
                }
            }
            #endregion
            else
            {
                string localFilepath = Path.Combine(_progressInfo.Directory, _progressInfo.FileName);

                try
                {
                    // A ReadyToInstall start reuses the file only when both its size and its MD5
                    // match; any I/O failure here is swallowed and leaves the counters unchanged,
                    // so the file is downloaded again.
                    if (_startingState == UpdateProgressState.ReadyToInstall && File.Exists(localFilepath) && UpdaterUtils.GetFileSizeInBytes(localFilepath) == _downloadInfo.Size && UpdaterUtils.CalculateMD5Hash(localFilepath) == _downloadInfo.MD5)
                    {
                        this._totalBytesDownloaded = _downloadInfo.Size;
                        this.UpdateProgress(_totalBytesDownloaded, _totalBytesToDownload);
                    }
                }
                catch
                { }

                // Skipped when the reuse check already made the counters equal; otherwise a failed
                // download or hash marks DownloadError.
                if (_totalBytesDownloaded != _totalBytesToDownload && !DownloadFile(_downloadInfo.FullDownloadUrl, localFilepath, _downloadInfo.Size, _downloadInfo.MD5))
                {
                    _progressInfo.UpdateProgressState = UpdateProgressState.DownloadError;
                }
            }
            

            // Both conditions are needed: an error state, or a shortfall such as a part skipped
            // after a break, ends in DownloadError.
            if (_progressInfo.UpdateProgressState != UpdateProgressState.DownloadError && this._totalBytesDownloaded == _totalBytesToDownload)
            {
                DownloadFinished = true;
                _progressInfo.UpdateProgressState = UpdateProgressState.ReadyToInstall;
            }
            else
            {
                _progressInfo.UpdateProgressState = UpdateProgressState.DownloadError;
            }

            this._progressInfo.Serialize(null);
        }

        /// <summary>
        /// Deletes any existing file first and returns false if that fails. It then streams the
        /// HTTP response in reads of 1,024,000 bytes, adds each chunk to both the local count and
        /// the running total, and reports progress. Success requires the saved file's MD5 to equal
        /// the expected hash; on a mismatch this file's bytes are taken back out of the running
        /// total so the counters stay consistent.
        /// </summary>
        private bool DownloadFile(string url, string saveFilepath, long size, string hash)
        {
            bool isSuccess = false;

            // An empty path falls back to the URL's file name inside the progress directory.
            if (string.IsNullOrEmpty(saveFilepath)) saveFilepath = Path.Combine(this._progressInfo.Directory, Path.GetFileName(url));

            int bufferSize = 1024000;

            if (File.Exists(saveFilepath)) 
            {
                try
                {
                    File.Delete(saveFilepath);
                }
                catch
                {
                    return false;
                }
            } 

            var webRequest = (HttpWebRequest) WebRequest.Create(url);

            using (var responseStream = ((HttpWebResponse)webRequest.GetResponse()).GetResponseStream())
            {
                Int32 bytesRead;
                Int64 bytesReceived = 0;


                var temp = new byte[bufferSize];
                // Create truncates the file, so every call writes the whole file from the start
                // rather than resuming part-way.
                FileMode fileMode = FileMode.Create;

                using (FileStream fileStream = new FileStream(saveFilepath, fileMode, FileAccess.Write,
                                                              FileShare.ReadWrite))
                {
                    while ((bytesRead = responseStream.Read(temp, 0, temp.Length)) > 0)
                    {
                        fileStream.Write(temp, 0, bytesRead);
                         bytesReceived += bytesRead;
                         this._totalBytesDownloaded += bytesRead;

                        this.UpdateProgress(this._totalBytesDownloaded, this._totalBytesToDownload);
                    }
                }

                _progressInfo.Serialize(null);

                if (UpdaterUtils.CalculateMD5Hash(saveFilepath) == hash) isSuccess = true;
                else this._totalBytesDownloaded -= bytesReceived;
            }

            return isSuccess;
        }

        /// <summary>
        /// The highest percent shown so far; it is never reset, so the bar only moves forward.
        /// </summary>
        Int32 lastPercent = -1;

        /// <summary>
        /// Rounds bytes/total to a whole percent; for example 512,000 of 2,048,000 bytes gives 25.
        /// From the worker thread it uses BeginInvoke, which queues the update on the UI thread
        /// without blocking the download.
        /// </summary>
        private void UpdateProgress(Int64 bytes, Int64 total)
        {
            Int32 percent = Convert.ToInt32(Math.Round(((double)bytes/(double)total) * 100, 0));

            if (this.progressBar1.InvokeRequired)
            {
                this.BeginInvoke(new UpdateProgressInvoker(this.InnerUpdateProgress), percent);
            }
            else
            {
                this.InnerUpdateProgress(percent);
            }
        }

        private void InnerUpdateProgress(Int32 percent)
        {
            this.progressBar1.Style = ProgressBarStyle.Blocks;


            // Values of 100 or more, and repeats, are ignored; 100% is set only by the completion
            // handler. Each new percent also serializes the record, so there are at most about a
            // hundred writes per download.
            if (percent < 100 && percent > lastPercent)
            {
                this.lblProgress.Text = String.Format(Properties.Resources.DownloadingProgressTitle, percent);

                lastPercent = percent;

                this.progressBar1.Value = percent;

                this._progressInfo.Serialize(null);
            }
        }

        /// <summary>
        /// Setting ProcessId to zero before exit releases the record, so a later
        /// CheckPreviousProgress does not take this run as still active.
        /// </summary>
        private void CloseHide()
        {
            if (this._progressInfo != null)
            {
                this._progressInfo.ProcessId = 0;
                this._progressInfo.Serialize(null);
            }

            Application.Exit();
        }

        private void btnCloseHide_Click(object sender, EventArgs e)
        {
            this.RemindMeLater();
        }

        /// <summary>
        /// Postpones the next prompt by one day, marks that a prompt is needed, and then releases
        /// the record and exits.
        /// </summary>
        private void RemindMeLater()
        {
            this.StartInstallNow = false;

            if (this._progressInfo != null)
            {
                _progressInfo.NeedsToPrompted = true;
                _progressInfo.NextPromptTime = DateTime.Now.AddDays(1);
                _progressInfo.Serialize(null);
            }

            CloseHide();
        }

        /// <summary>
        /// Acts on the stored state. In PreDownload with redirect it opens the download URL in the
        /// default browser and exits; in PreDownload without redirect it moves to Downloading and
        /// starts. In ReadyToInstall an embedded form closes with StartInstallNow set for the
        /// caller, and standalone mode starts the installer; other states do nothing.
        /// </summary>
        private void btnDownload_Click(object sender, EventArgs e)
        {
            if (_progressInfo.UpdateProgressState == UpdateProgressState.PreDownload)
            {
                if (_progressInfo.UpdateInfo.RedirectToDownloadUrl)
                {
                    _progressInfo.NextPromptTime = DateTime.Now.AddDays(1);
                    _progressInfo.Serialize(null);

                    System.Diagnostics.Process.Start(_downloadInfo.FullDownloadUrl);

                    CloseHide();
                }
                else
                {
                    _progressInfo.NextPromptTime = DateTime.Now.AddDays(1);
                    _progressInfo.UpdateProgressState = UpdateProgressState.Downloading;
                    _progressInfo.Serialize(null);

                    this.InitDownload();
                }
            }
            else if (_progressInfo.UpdateProgressState == UpdateProgressState.ReadyToInstall)
            {
                if (!_standAloneMode)
                {
                    this.StartInstallNow = true;
                    this.CloseHide();
                }
                else
                {
                    this.RestartIntoInstaller();
                }
            }
        }

        private void btnSkipThisVersion_Click(object sender, EventArgs e)
        {
            StartInstallNow = false;
            // Adds the offered update to the skip-list file, creating the file when needed, before
            // releasing the record and exiting.
            var skipUpdateInfo = SkippedUpdatesInfo.DeserializeOrCreate(UpdaterUtils.SkipVersionInfoFilepath);
            skipUpdateInfo.AddToSkipList(_tempUpdateInfo);
            skipUpdateInfo.Serialize(UpdaterUtils.SkipVersionInfoFilepath);

            CloseHide();
        }

        /// <summary>
        /// Refuses while a running ftm process has the installed file's version. It then chooses by
        /// UpdateArchiveType: a self-extracting executable is run directly; a zip is extracted
        /// beside itself and its last .exe is run; anything else relaunches ftmupdater.exe with
        /// /pre-install. Each launch gets the install folder as a quoted argument and asks for
        /// elevation with "runas", except on XP or older.
        /// </summary>
        private void RestartIntoInstaller()
        {
            Process[] ftmProcesses = Process.GetProcessesByName("ftm");

            if (ftmProcesses.Length > 0)
            {
                foreach (Process process in ftmProcesses)
                {
                    Version processVersion = UpdaterUtils.GetProcessVersion(process);

                    if (processVersion != null && processVersion == _ftmVersionInfo?.ToVersion())
                    {
                        MessageBox.Show(Properties.Resources.FTMIsRunningTitle, "FTM Update", MessageBoxButtons.OK, MessageBoxIcon.Warning);

                        return;
                    }
                }
            }

            try
            {

                if (_progressInfo.UpdateInfo.UpdateArchiveType == UpdateArchiveType.SelfExtractingExecutable)
                {
                    var startInfo = new ProcessStartInfo(Path.Combine(_progressInfo.Directory, _progressInfo.FileName));
                    startInfo.Arguments = $"\"{Path.GetDirectoryName(Application.ExecutablePath)}\"";

                    if (!UpdaterUtils.IsWinXpOrOlder()) startInfo.Verb = "runas";

                    Process.Start(startInfo);

                    // Replacing the record with an empty one stops the next start from reusing the
                    // finished download.
                    _progressInfo = new UpdateProgressInfo();
                    _progressInfo.Serialize(null);
                }
                else if (_progressInfo.UpdateInfo.UpdateArchiveType == UpdateArchiveType.ZipAndRunExecutable)
                {
                    string filepath = Path.Combine(_progressInfo.Directory, _progressInfo.FileName);
                    string installDirectory = Path.GetDirectoryName(filepath);
                    string installerExeFilepath = null;

                    using (var zip = new ZipFile(filepath))
                    {
                        foreach (ZipEntry e in zip)
                        {
                            if (e.FileName.ToLower().EndsWith(".exe"))
                            {
                                // When the archive holds several .exe entries the last one wins;
                                // entry names keep their subfolders, which matches where Extract
                                // writes them.
                                installerExeFilepath = Path.Combine(installDirectory, e.FileName);
                            }

                            e.Extract(installDirectory, ExtractExistingFileAction.OverwriteSilently);
                        }
                    }

                    if (!string.IsNullOrEmpty(installerExeFilepath))
                    {                
                        var startInfo = new ProcessStartInfo(installerExeFilepath);
                        startInfo.Arguments = $"\"{Path.GetDirectoryName(Application.ExecutablePath)}\"";

                        if (!UpdaterUtils.IsWinXpOrOlder()) startInfo.Verb = "runas";

                        Process.Start(startInfo);

                        _progressInfo = new UpdateProgressInfo();
                        _progressInfo.Serialize(null);
                    }
                }
                else
                {
                    var startInfo = new ProcessStartInfo(Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "ftmupdater.exe"));
                    startInfo.Arguments = "/pre-install";

                    if (!UpdaterUtils.IsWinXpOrOlder()) startInfo.Verb = "runas";

                    Process.Start(startInfo);

                    // Here the record is kept and only released, so the relaunched process can
                    // read its Directory and FileName.
                    _progressInfo.ProcessId = 0;
                    _progressInfo.Serialize(null);
                }

                
            }
            catch (Win32Exception ex)
            {
                if (ex.NativeErrorCode != 1223) // Don't throw an exception if the user cancels the Admin Control prompt.
                {
                    throw ex;
                }

                // Cancelling the elevation prompt returns to the dialog without exiting.
                return;
            }

            Application.Exit();
        }

        /// <summary>
        /// The install-mode path: it reads the stored record, shows the progress panel without the
        /// browser, and extracts the downloaded archive over the folder of this executable,
        /// overwriting existing files. The archive password is the first eight characters of the
        /// update Id; an Id shorter than eight characters makes Substring throw.
        /// </summary>
        private void DoInstall()
        {
            _progressInfo = UpdaterUtils.GetUpdateProgressInfo(null);

            this.ShowInstallButtonState();
            this.ShowProgressPanel();

            this.lblProgress.Text = Properties.Resources.InstallingUpdateTitle;
            this.panelBrowser.Visible = false;

            string zipFilepath = Path.Combine(this._progressInfo.Directory, this._progressInfo.FileName);

            // Both message boxes block until they are dismissed, and extraction starts only after
            // that.
            MessageBox.Show(Properties.Resources.InstallingNowTitle + zipFilepath);

            string installDir = Path.GetDirectoryName(Application.ExecutablePath);

            MessageBox.Show(Properties.Resources.UnzippingTitle + installDir);

            this._progressInfo.UpdateProgressState = UpdateProgressState.Installing;

            using (var zip = ZipFile.Read(zipFilepath))
            {
                zip.Password = _progressInfo.UpdateInfo.Id.Substring(0, 8);
                zip.ExtractAll(installDir, ExtractExistingFileAction.OverwriteSilently);
            }
        }

        /// <summary>
        /// Performs the same extraction as DoInstall, in a form suited to a BackgroundWorker
        /// handler.
        /// </summary>
        private void installWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            this._progressInfo.UpdateProgressState = UpdateProgressState.Installing;

            string zipFilepath = Path.Combine(this._progressInfo.Directory, this._progressInfo.FileName);

            using (var zip = ZipFile.Read(zipFilepath))
            {
                zip.Password = _progressInfo.UpdateInfo.Id.Substring(0, 8);
                string installDir = Path.GetDirectoryName(Application.ExecutablePath);
                zip.ExtractAll(installDir, ExtractExistingFileAction.OverwriteSilently);
            }
        }

        private void installWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            MessageBox.Show(Properties.Resources.InstallFinishTitle);

            this.btnCloseHide.Enabled = true;
        }

        /// <summary>
        /// Compares the whole URL without regard to case, so only exact matches with ignoredUrls
        /// stay in the embedded browser.
        /// </summary>
        private void webBrowser1_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            if (!ignoredUrls.Any(url => e.Url.ToString().Equals(url, StringComparison.InvariantCultureIgnoreCase)))
            {
                Process.Start(e.Url.ToString());
                e.Cancel = true; // As we are opening a new browser, it is not necessary to show this page in current browser
            }
        }

        /// <summary>
        /// Closing the window by its close box or by Escape acts like Remind Me Later, unless close
        /// is disabled for install or an install was requested.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (this.btnCloseHide.Enabled == true && !this.StartInstallNow)
            {
                this.RemindMeLater();
            }
        }

        /// <summary>
        /// Escape with no modifier keys closes the form, which still goes through
        /// MainForm_FormClosing.
        /// </summary>
        protected override Boolean ProcessDialogKey(Keys keyData)
        {
            if ((ModifierKeys == 0) && (keyData == Keys.Escape))
            {
                this.Close();
                return true;
            }
            return base.ProcessDialogKey(keyData);
        }

        #region Designer

        private IContainer components = null;
        private ProgressBar progressBar1;
        private Label lblProgress;
        private Button btnCloseHide;
        private WebBrowser webBrowser1;
        private Panel panelProgress;
        private Button btnDownload;
        private Panel panelBrowser;
        private Panel panel1;
        private Button btnSkipThisVersion;
        private Label lblFTMTitle;
        private Label lblFTMDescription;
        private Label label1;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(Boolean disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out the controls. The progress panel (y 80, height 52) sits directly
        /// above the browser panel (y 132), which is the geometry HideProgressPanel and
        /// ShowProgressPanel swap between.
        /// </summary>
        private void InitializeComponent()
        {
            this.progressBar1 = new ProgressBar();
            this.lblProgress = new Label();
            this.btnCloseHide = new Button();
            this.webBrowser1 = new WebBrowser();
            this.panelProgress = new Panel();
            this.btnDownload = new Button();
            this.panelBrowser = new Panel();
            this.panel1 = new Panel();
            this.btnSkipThisVersion = new Button();
            this.lblFTMTitle = new Label();
            this.lblFTMDescription = new Label();
            this.label1 = new Label();
            this.panelProgress.SuspendLayout();
            this.panelBrowser.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();

            this.progressBar1.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.progressBar1.Location = new Point(1, 21);
            this.progressBar1.Margin = new Padding(0);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new Size(435, 23);
            this.progressBar1.Style = ProgressBarStyle.Continuous;
            this.progressBar1.TabIndex = 0;

            this.lblProgress.AutoSize = true;
            this.lblProgress.Location = new Point(0, 4);
            this.lblProgress.Name = "lblProgress";
            this.lblProgress.Size = new Size(48, 13);
            this.lblProgress.TabIndex = 1;
            this.lblProgress.Text = "Progress";

            this.btnCloseHide.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCloseHide.Location = new Point(349, 8);
            this.btnCloseHide.Name = "btnCloseHide";
            this.btnCloseHide.Size = new Size(99, 23);
            this.btnCloseHide.TabIndex = 3;
            this.btnCloseHide.Text = "Remind Me Later";
            this.btnCloseHide.UseVisualStyleBackColor = true;
            this.btnCloseHide.Click += new EventHandler(this.btnCloseHide_Click);

            this.webBrowser1.AllowWebBrowserDrop = false;
            this.webBrowser1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.webBrowser1.CausesValidation = false;
            this.webBrowser1.IsWebBrowserContextMenuEnabled = false;
            this.webBrowser1.Location = new Point(1, 1);
            this.webBrowser1.MinimumSize = new Size(20, 20);
            this.webBrowser1.Name = "webBrowser1";
            this.webBrowser1.ScriptErrorsSuppressed = true;
            this.webBrowser1.Size = new Size(434, 148);
            this.webBrowser1.TabIndex = 6;
            this.webBrowser1.TabStop = false;
            this.webBrowser1.WebBrowserShortcutsEnabled = false;

            this.panelProgress.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.panelProgress.Controls.Add(this.progressBar1);
            this.panelProgress.Controls.Add(this.lblProgress);
            this.panelProgress.Location = new Point(11, 80);
            this.panelProgress.Margin = new Padding(0);
            this.panelProgress.Name = "panelProgress";
            this.panelProgress.Size = new Size(437, 52);
            this.panelProgress.TabIndex = 15;

            this.btnDownload.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnDownload.Location = new Point(236, 8);
            this.btnDownload.Name = "btnDownload";
            this.btnDownload.Size = new Size(106, 23);
            this.btnDownload.TabIndex = 16;
            this.btnDownload.Text = "Download Now";
            this.btnDownload.UseVisualStyleBackColor = true;
            this.btnDownload.Click += new EventHandler(this.btnDownload_Click);

            this.panelBrowser.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.panelBrowser.BackColor = Color.FromArgb(64, 64, 64);
            this.panelBrowser.Controls.Add(this.webBrowser1);
            this.panelBrowser.Location = new Point(11, 132);
            this.panelBrowser.Name = "panelBrowser";
            this.panelBrowser.Size = new Size(436, 150);
            this.panelBrowser.TabIndex = 19;

            this.panel1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.panel1.BackColor = Color.DimGray;
            this.panel1.Controls.Add(this.btnSkipThisVersion);
            this.panel1.Controls.Add(this.btnDownload);
            this.panel1.Controls.Add(this.btnCloseHide);
            this.panel1.Location = new Point(0, 286);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(457, 41);
            this.panel1.TabIndex = 22;

            this.btnSkipThisVersion.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnSkipThisVersion.Location = new Point(10, 8);
            this.btnSkipThisVersion.Name = "btnSkipThisVersion";
            this.btnSkipThisVersion.Size = new Size(99, 23);
            this.btnSkipThisVersion.TabIndex = 17;
            this.btnSkipThisVersion.Text = "Skip This Version";
            this.btnSkipThisVersion.UseVisualStyleBackColor = true;
            this.btnSkipThisVersion.Click += new EventHandler(this.btnSkipThisVersion_Click);

            this.lblFTMTitle.Font = new Font("Microsoft Sans Serif", 11F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204)));
            this.lblFTMTitle.Location = new Point(11, 6);
            this.lblFTMTitle.Name = "lblFTMTitle";
            this.lblFTMTitle.Size = new Size(434, 23);
            this.lblFTMTitle.TabIndex = 23;
            this.lblFTMTitle.Text = "A new version of Family Tree Maker 2024 is available!";

            this.lblFTMDescription.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.lblFTMDescription.Location = new Point(11, 35);
            this.lblFTMDescription.Name = "lblFTMDescription";
            this.lblFTMDescription.Size = new Size(437, 16);
            this.lblFTMDescription.TabIndex = 24;
            this.lblFTMDescription.Text = "Family Tree Maker 2024 version xx.x.x.xxxx is now available - you have xx.x.x.xxxx";

            this.label1.AutoSize = true;
            this.label1.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.label1.Location = new Point(11, 60);
            this.label1.Name = "label1";
            this.label1.Size = new Size(80, 13);
            this.label1.TabIndex = 25;
            this.label1.Text = "Release Notes:";

            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoSize = true;
            this.BackColor = Color.White;
            this.ClientSize = new Size(457, 327);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lblFTMDescription);
            this.Controls.Add(this.lblFTMTitle);
            this.Controls.Add(this.panelBrowser);
            this.Controls.Add(this.panelProgress);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MainForm";
            this.Text = "Family Tree Maker 2024";
            this.FormClosing += new FormClosingEventHandler(this.MainForm_FormClosing);
            this.panelProgress.ResumeLayout(false);
            this.panelProgress.PerformLayout();
            this.panelBrowser.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

    }
}
