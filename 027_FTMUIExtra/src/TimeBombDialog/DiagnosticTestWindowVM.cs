/*
 * Gathers the application's diagnostic state into a JSON string and serves it, with app details,
 * to a web page in the diagnostic window. OnDialogShown creates a fresh cancellation source,
 * awaits PrepareDiagnosticDataAsync and only then sets DiagnosticTestEndpoint; the window watches
 * that property and navigates to it, so the page loads after the data is ready. Because the window
 * makes this model the browser's scripting object, the page calls its public methods such as
 * GetCopilotData, SaveDiagnosticReport and Cancel. OnDialogClosed cancels the shared token,
 * stopping data gathering and pending report saves.
 */
using FTM.Shared.ViewModels;
using FTM.UI.Common;
using TaldaTor.Shared.Interfaces;
using Newtonsoft.Json;
using Sync.BRATAVO;
using Sync.SMK;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Web.UI;
using System.Windows;
using System.Windows.Threading;
using FTM.Shared;
using FTM.Shared.Interfaces;
using Microsoft.Practices.CompositeUI;
using Microsoft.Win32;
using InstallerLib;
using InstallerLib.Registration;
using TaldaTor.Shared.LocationConfiguration;
using FTM.Shared.TreeVault;
using WebServiceProxies;
using WebServiceProxies.FamilySearch;

namespace FTM.UI.Extra.TimeBombDialog
{
    public class DiagnosticTestWindowVM : ViewModelBase, IDialogViewModel, IDiagnosticTestHost
    {
        /// <summary>
        /// The browser control passed in by the window; only its Dispatcher is used, so report
        /// saving runs on the browser's UI thread.
        /// </summary>
        private WebView2WPF _browser;
        private readonly WorkItem _workItem;
        /// <summary>
        /// Shared by OnDialogShown, OnDialogClosed and SaveDiagnosticReport: replaced on each show
        /// and cancelled on close, so a null source means the dialog was never shown.
        /// </summary>
        private CancellationTokenSource _cts;
        /// <summary>
        /// Held weakly so the model does not keep the registering window alive.
        /// </summary>
        private WeakReference<ICanInvokeScript> _scriptInvokerRef;

        /// <summary>
        /// Unset until data preparation ends; the window navigates to the page whenever this value
        /// changes.
        /// </summary>
        public string DiagnosticTestEndpoint
        {
            get => Get<string>();
            private set => Set(value);
        }

        /// <summary>
        /// True while OnDialogShown gathers data; reset in its finally block even on failure or
        /// cancellation.
        /// </summary>
        public bool IsBusy
        {
            get => Get<bool>();
            private set => Set(value);
        }

        /// <summary>
        /// Stays null if preparation failed or was cancelled before serialization.
        /// </summary>
        private string DiagnosticDataSerialized { get; set; }
        
        public DiagnosticTestWindowVM(WebView2WPF browser, WorkItem wi)
        {
            _browser = browser;
            _workItem = wi;
            IsBusy = false;
        }

        /// <summary>
        /// Builds a dictionary with top-level keys instanceId, tvid, an optional tvToken, treeInfo
        /// and parameters, then serializes it. Flags named "was not" negate AnyEventExists (true
        /// gives false, false gives true, null stays null), and error flags are true only when
        /// LastOf returns exactly the error event. Being logged in to a service forces its "not
        /// accessed" and connection-error flags to false without any lookup.
        /// </summary>
        private async Task PrepareDiagnosticDataAsync(CancellationToken ct)
        {
            // An already cancelled token stops the call before any service is queried.
            ct.ThrowIfCancellationRequested();

            // Top-level data.
            var result = new Dictionary<string, object>();

            // A null work item or missing service leaves the login flag false and tvid null.
            var tvManagementService = _workItem?.RootWorkItem.Services.Get<ICloudSyncService>();
            bool loggedToTv = tvManagementService?.IsLoggedIn == true;

            var loggedToVeldania = FTMSecurity.IsLoggedIn;
            var loggedToFS = FamilySearchSecurity.IsLoggedIn;

            var src = _workItem?.Services.Get<IDiagnosticSource>();
            result["instanceId"] = RegistryManager.Default.InstanceId;
            result["tvid"] = tvManagementService?.Id;
            // The tvToken key is omitted entirely, not written as null, when no token is
            // available.
            var tvToken = _workItem?.RootWorkItem.Services.Get<ICloudSyncManagementService>()?.GetToken();
            if (tvToken != null)
                result["tvToken"] = tvToken;

            // Tree info.
            var treeInfo = new Dictionary<string, object>();
            result["treeInfo"] = treeInfo;
            var dataService = _workItem?.Services.Get<IDataService>();

            // Only the file name without folder or extension goes into the report; for example a
            // data file Family.ftm gives the name Family.
            if (!string.IsNullOrEmpty(dataService?.FileName))
                treeInfo["name"] = Path.GetFileNameWithoutExtension(dataService.FileName);

            // Start of parameters.
            var parameters = new Dictionary<string, object>();
            result["parameters"] = parameters;

            var copilot = _workItem?.Services.Get<ICopilotController>();
            // Without a controller the tree counts as not opened; this flag is the second argument
            // of the tree-related event queries below, while the login queries always pass false.
            bool treeOpened = copilot?.IsTreeOpened == true;

            if (loggedToTv)
            {
                // The key is written only for a logged-in session with a watcher service;
                // otherwise it is absent from parameters.
                IExistenceOriginalFileWatcher watcher = _workItem?.RootWorkItem.Services.Get<IExistenceOriginalFileWatcher>();
                if (watcher != null)
                    parameters["treeVaultAntennaTreeDoesNotExist"] = watcher?.OriginalFileStatus == OriginalFileStatus.Gone;
            }

            // Part of system info.

            bool? anyOfMarkedEventsExist;

            if (!loggedToTv)
            {
                // Any one of the three login events is enough: if one exists the flag becomes
                // false, if none exists true, and a null answer stays null.
                anyOfMarkedEventsExist = await src.AnyEventExists(new[] { "TVSync.LoggedIn", "TVSync.LoggedOut", "TVSync.LogInError" }, false, ct);
                parameters["treeVaultWasNotAccessed"] = anyOfMarkedEventsExist == null ? (bool?)null : !anyOfMarkedEventsExist;
            }
            else
            {
                parameters["treeVaultWasNotAccessed"] = false;
            }

            anyOfMarkedEventsExist = await src.AnyEventExists(new[] { "TVSync.AntennaCreateRequested" }, treeOpened, ct);
            parameters["treeVaultAntennaWasNotCreated"] = anyOfMarkedEventsExist == null ? (bool?)null : !anyOfMarkedEventsExist;

            anyOfMarkedEventsExist = await src.AnyEventExists(new[] { "TVSync.GuestInviteError", "TVSync.GuestInvited" }, treeOpened, ct);
            parameters["treeVaultGuestsWereNotInvited"] = anyOfMarkedEventsExist == null ? (bool?)null : !anyOfMarkedEventsExist;

            anyOfMarkedEventsExist = await src.AnyEventExists(new[] { "TVSync.AlbumWALKPhotoImportError", "TVSync.AlbumWALKPhotoImported" }, treeOpened, ct);
            parameters["treeVaultAlbumWalkPhotosWereNotImported"] = anyOfMarkedEventsExist == null ? (bool?)null : !anyOfMarkedEventsExist;
      
            if (!loggedToVeldania)
            {
                anyOfMarkedEventsExist = await src.AnyEventExists(new[] { "Sync.LogInError", "Sync.LoggedIn", "Sync.LoggedOut" }, false, ct);
                parameters["fenberaWasNotAccessed"] = anyOfMarkedEventsExist == null ? (bool?)null : !anyOfMarkedEventsExist;
            }
            else
            {
                parameters["fenberaWasNotAccessed"] = false;
            }

            anyOfMarkedEventsExist = await src.AnyEventExists(new[] { "Sync.IncrementalStart", "Sync.BulkUpStart", "Sync.BulkDownStart" }, treeOpened, ct);
            parameters["fenberaSyncWasNotAttempted"] = anyOfMarkedEventsExist == null ? (bool?)null : !anyOfMarkedEventsExist;

            anyOfMarkedEventsExist = await src.AnyEventExists(new[] { "WebSearch.FenberaSearchStarted", "WebSearch.FenberaHintsRequested" }, treeOpened, ct);
            parameters["fenberaWebSearchWasNotAttempted"] = anyOfMarkedEventsExist == null ? (bool?)null : !anyOfMarkedEventsExist;

            if (!loggedToFS)
            {
                anyOfMarkedEventsExist = await src.AnyEventExists(new[] { "FSHint.LoggedIn", "FSHint.LoggedOut", "FSHint.LogInError" }, false, ct);
                parameters["familySearchWasNotAccessed"] = anyOfMarkedEventsExist == null ? (bool?)null : !anyOfMarkedEventsExist;
            }
            else
            {
                parameters["familySearchWasNotAccessed"] = false;
            }

            anyOfMarkedEventsExist = await src.AnyEventExists(new[] { "WebSearch.FamilySearchSearchStarted", "WebSearch.FamilySearchHintsRequested" }, treeOpened, ct);
            parameters["familySearchWebSearchWasNotAttempted"] = anyOfMarkedEventsExist == null ? (bool?)null : !anyOfMarkedEventsExist;

            // End of part of system info.

            // Part of error system.

            string lastEvent = null;

            if (!loggedToTv)
            {
                lastEvent = await src.LastOf(new[] { "TVSync.LoggedIn", "TVSync.LogInError" }, false, ct);
                // Only the latest of a successful login and a login error counts: a last match of
                // the error gives true, while a later success or no match at all (null) gives
                // false.
                parameters["treeVaultConnectionError"] = "TVSync.LogInError".Equals(lastEvent);
            }
            else
            {
                parameters["treeVaultConnectionError"] = false;
            }

            // True only if an error event came after the last antenna creation or sync success.
            lastEvent = await src.LastOf(new[] { "TVSync.AntennaCreateSuccess", "TVSync.SyncSuccess", "TVSync.ErrorOccurred" }, treeOpened, ct);
            parameters["treeVaultAntennaTreeUpdateError"] = "TVSync.ErrorOccurred".Equals(lastEvent);

            lastEvent = await src.LastOf(new[] { "TVSync.GuestInvited", "TVSync.GuestInviteError" }, treeOpened, ct);
            parameters["treeVaultInviteGuestsError"] = "TVSync.GuestInviteError".Equals(lastEvent);

            lastEvent = await src.LastOf(new[] { "TVSync.AlbumWALKPhotoImported", "TVSync.AlbumWALKPhotoImportError" }, treeOpened, ct);
            parameters["treeVaultImportAlbumWalkPhotosError"] = "TVSync.AlbumWALKPhotoImportError".Equals(lastEvent);
   
            if (!loggedToVeldania)
            {
                lastEvent = await src.LastOf(new[] { "Sync.LoggedIn", "Sync.LogInError" }, false, ct);
                parameters["fenberaConnectionError"] = "Sync.LogInError".Equals(lastEvent);
            }
            else
            {
                parameters["fenberaConnectionError"] = false;
            }

            lastEvent = await src.LastOf(new[] { "Sync.BulkUpSuccess", "Sync.BulkDownSuccess", "Sync.IncrementalSuccess", "Sync.ErrorOccurred" }, treeOpened, ct);
            parameters["fenberaSyncError"] = "Sync.ErrorOccurred".Equals(lastEvent);

            lastEvent = await src.LastOf(new[] { "WebSearch.FenberaRecordFetchSuccess", "WebSearch.FenberaRecordFetchErrorOccurred" }, treeOpened, ct);
            parameters["fenberaWebSearchError"] = "WebSearch.FenberaRecordFetchErrorOccurred".Equals(lastEvent);

            if (!loggedToFS)
            {
                lastEvent = await src.LastOf(new[] { "FSHint.LoggedIn", "FSHint.LogInError" }, false, ct);
                parameters["familySearchConnectionError"] = "FSHint.LogInError".Equals(lastEvent);
            }
            else
            {
                parameters["familySearchConnectionError"] = false;
            }

            lastEvent = await src.LastOf(new[] { "WebSearch.FamilySearchRecordFetchSuccess", "WebSearch.FamilySearchRecordFetchErrorOccurred" }, treeOpened, ct);
            parameters["familySearchWebSearchError"] = "WebSearch.FamilySearchRecordFetchErrorOccurred".Equals(lastEvent);

            // End of part of error system.

            var statistics = await copilot.GetTVStatisticsAsync(ct);
            // Checked again after the statistics call so a cancellation during it stops before
            // serialization.
            ct.ThrowIfCancellationRequested();
            if (statistics != null)
            {
                // Statistics entries overwrite any flag computed above that has the same key.
                foreach (var key in statistics)
                {
                    parameters[key.Key] = key.Value;
                }
            }

            // Newtonsoft writes null values as JSON null by default, so unknown flags reach the
            // page as null rather than being dropped.
            DiagnosticDataSerialized = JsonConvert.SerializeObject(result);
        }

        private Uri CopilotURL
        {
            get
            {
                // The stage URL is the fallback: FeatureLocal, Local and any unlisted id map to
                // it, QA maps to the QA URL and only Prod to the production URL.
                switch (Utils.GetSydeNorServiceId())
                {
                    case Utils.SydeNorServiceId.FeatureLocal:
                        return LocationProvider.Current.CopilotStageURL;
                    case Utils.SydeNorServiceId.Local:
                        return LocationProvider.Current.CopilotStageURL;
                    case Utils.SydeNorServiceId.QA:
                        return LocationProvider.Current.CopilotQAURL;
                    case Utils.SydeNorServiceId.Prod:
                        return LocationProvider.Current.CopilotURL;
                    default:
                        return LocationProvider.Current.CopilotStageURL;
                }
            }
        }

        public string GetAppName()
        {
            return "FTM";
        }

        public string GetAppVersion()
        {
            return RegistrationTools.FTMProductVersion + "." + RegistrationTools.FTMBuild;
        }

        public string GetAppPlatform()
        {
            return "win";
        }

        /// <summary>
        /// Called by the page after it loads; returns null if preparation failed or was cancelled
        /// before serializing.
        /// </summary>
        public string GetCopilotData()
        {
            return DiagnosticDataSerialized;
        }

        public void SaveDiagnosticReport(string url)
        {
            // Queued on the browser's dispatcher and returns at once; the save dialog and download
            // happen later in the async lambda.
            _browser.Dispatcher.BeginInvoke(
                new Action(async () =>
                {
                    // A missing token source means the dialog was never shown and a cancelled
                    // token means it has closed; either way no save dialog appears.
                    if (_cts == null)
                        return;
                    var ct = _cts.Token;
                    if (ct.IsCancellationRequested)
                        return;
                    try
                    {
                        SaveFileDialog dlg = new SaveFileDialog();
                        dlg.FileName = "FTMDiagnosticReport";
                        dlg.DefaultExt = ".pdf";
                        dlg.Filter = "PDF file (*.pdf)|*.pdf";

                        var result = dlg.ShowDialog();

                        if (!result.GetValueOrDefault())
                            return;

                        // Checked again because the window may have closed while the modal save
                        // dialog was open.
                        if (ct.IsCancellationRequested)
                            return;

                        string filePath = dlg.FileName;
                        try
                        {
                            // Downloads the given url straight to the chosen path; a failure here
                            // shows an error naming only the file, and the outer catch swallows
                            // anything else so nothing escapes the dispatcher callback.
                            using (var client = new WebClient())
                                await client.DownloadFileTaskAsync(url, filePath);

                            if (ct.IsCancellationRequested)
                                return;

                            return;
                        }
                        catch
                        {
                            MessageBox.Show(string.Format(
                                GlobalStrings.AnErrorOccurredWhileDownloading, Path.GetFileName(filePath)), GlobalStrings.Error);
                        }
                    }
                    catch
                    {

                    }
                }));
        }

        public void OpenExternalLink(string url)
        {
            // Only absolute http or https addresses are opened; a relative address or another
            // scheme such as file or mailto is ignored silently.
            if (!Uri.TryCreate(url, UriKind.Absolute, out var uri) ||
                uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps)
                return;

            Utils.OpenUrlInBrowser(url);
        }

        public void Cancel()
        {
            // Raises CloseRequest with false; the window closes on any request and then calls
            // OnDialogClosed.
            CloseWindow(false);
        }

        #region ICanInvokeScript methods

        public void RegisterScriptInvoker(ICanInvokeScript invoker)
        {
            // A null invoker clears the registration; a later registration replaces the earlier
            // one.
            if (invoker == null)
            {
                _scriptInvokerRef = null;
                return;
            }
            _scriptInvokerRef = new WeakReference<ICanInvokeScript>(invoker);
        }

        public void UnregisterScriptInvoker(ICanInvokeScript invoker)
        {
            ICanInvokeScript target = null;
            // Clears only when the stored target is this same invoker, so a late unregister from
            // an old window cannot drop a newer registration; a collected target leaves the field
            // untouched.
            if (_scriptInvokerRef?.TryGetTarget(out target) ?? false)
                if (target == invoker)
                    _scriptInvokerRef = null;
        }

        private async Task<string> InvokeScripAsync(string name, object[] args)
        {
            ICanInvokeScript target = null;
            // Forwards to the registered window only while the weak reference still resolves;
            // otherwise nothing is invoked.
            if (_scriptInvokerRef?.TryGetTarget(out target) ?? false)
                if (target != null)
                    await target.InvokeScriptAsync(name, args);
            return null;
        }
        #endregion

        #region IDialogViewModel realization

        public IntPtr OwnerHandle { get; set; }

        public IntPtr Handle { get; set; }

        private void CloseWindow(bool? result)
        {
            CloseRequest?.Invoke(this, result);
        }

        public event EventHandler<bool?> CloseRequest;

        private void InvokeInUIThread(Action actionToExecute)
        {
            InvokeInUIThreadRequest?.Invoke(this, actionToExecute);
        }

        public event EventHandler<Action> InvokeInUIThreadRequest;

        public async void OnDialogShown()
        {
            try
            {
                IsBusy = true;

                // Cancels a run still in progress from an earlier show before starting a new one
                // with its own token.
                _cts?.Cancel();
                _cts = new CancellationTokenSource();

                // Perform heavy and long operation under loading process.
                try
                {
                    await PrepareDiagnosticDataAsync(_cts.Token);
                }
                catch (OperationCanceledException)
                {
                    // Cancellation is rethrown so the outer catch skips setting the endpoint and
                    // the page never loads; any other failure is swallowed here so the page still
                    // loads, with GetCopilotData possibly returning null.
                    throw;
                }
                catch (Exception)
                {
                }

                DiagnosticTestEndpoint = CopilotURL.ToString();
            }
            catch { }
            finally
            {
                IsBusy = false;
            }

        }

        public void OnDialogClosed()
        {
            // Cancelling the shared token stops data preparation and makes queued
            // SaveDiagnosticReport callbacks return early.
            _cts?.Cancel();
        }
        #endregion
    }
}
