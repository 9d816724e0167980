/*
 * Drives the sync-report dialog: it chooses which presenter to show, runs the log upload and
 * afterwards swaps in a result message. One constructor works from ISyncReportSettings and a ready
 * log file, and shows an error message when the settings are invalid. The other builds a manual
 * report presenter with a Help button and turns on extended logging when the dialog is cancelled.
 * Button actions receive an object array from the view, and FindType picks the Window and
 * presenter out of it. Sending runs SendLogPrivate on a worker thread, which reads the current
 * presenter's fields and reports progress back into it.
 */
using System;
using System.Threading.Tasks;
using FTM.Shared;
using FTM.Shared.Win;
using System.Windows;
using System.Threading;
using FTM.Common.CEF.Desktop.Core;
using FTM.Common.CEF.Desktop.Classes.MVVM;
using System.Collections.Generic;
using InstallerLib.Registration;
using System.Web;

namespace FTM.UI.Extra.Sync
{
    public class SyncReportProvider : BaseVM, ISyncReportProvider
    {
        private CancellationTokenSource _cancellationTokenSource;
        private IUserInfoDataManager _userInfoDataManager;
        private WebServiceProxies.FTMSMKLogger.JALTALORSyncLogSenderProvider _logSenderProvider;
        private Action _onCloseAction;
        private string _assistanceFormater = string.Empty;
        private List<DialogButton> _buttonsGetAssistanceWithOK = new List<DialogButton>();

        /// <summary>
        /// Builds the Get Assistance (default) and OK buttons that every result MessagePresenter
        /// from this provider shares.
        /// </summary>
        private SyncReportProvider()
        {
            _buttonsGetAssistanceWithOK.Add(new DialogButton(GetAssistanceExecute, GlobalStrings.SendSyncGetAssistance, true));
            _buttonsGetAssistanceWithOK.Add(new DialogButton(SuccessCloseWindowDialog, GlobalStrings.OK));
        }

        /// <summary>
        /// Calls when there is log file name
        /// </summary>
        /// <param name="reportSettings"></param>
        public SyncReportProvider(ISyncReportSettings reportSettings) : this()
        {
            _userInfoDataManager = reportSettings.UserInfoDataManager;
            _assistanceFormater = reportSettings.AssistanceFormater;
            // Without a log file name the dialog opens straight onto the cannot-create warning.
            // The constructor then returns early, leaving no send buttons and no log sender.
            if (!reportSettings.IsValid)
            {
                var presenter = new MessagePresenter(this, GlobalStrings.SendSyncMessageCannotCreateTitle, GlobalStrings.SendSyncMessageCannotCreateText, MessageIcon.Warning, _buttonsGetAssistanceWithOK);
                DialogPresenter = presenter;
                return;
            }
            var buttons = new List<DialogButton>();
            // Send is the default button and is enabled only through SendCanExecute.
            buttons.Add(new DialogButton(SendExecuteAsync, GlobalStrings.SendSyncLastSendButton, true, SendCanExecute));
            buttons.Add(new DialogButton(CloseExecute, GlobalStrings.Cancel));

            SendSyncReportPresenter pres = new SendSyncReportPresenter(this, buttons, reportSettings.LogZipFilename);
            DialogPresenter = pres;
            _logSenderProvider = WebServiceProxies.FTMSMKLogger.JALTALORSyncLogSenderProvider.Instance;
        }

        /// <summary>
        /// Calls when there is no logs (we need to create it)
        /// </summary>
        /// <param name="userInfoDataManager"></param>
        public SyncReportProvider(IUserInfoDataManager userInfoDataManager, string assistanceFormater, Shared.Services.ISyncService syncService) : this()
        {
            _userInfoDataManager = userInfoDataManager;
            _assistanceFormater = assistanceFormater;
            var buttons = new List<DialogButton>()
            {
                new DialogButton(SendExecuteAsync, GlobalStrings.SendSyncLastSendButton, true, SendCanExecute),
                new DialogButton(CloseExecute, GlobalStrings.Cancel),
                new DialogButton(ShowHelpExecute, GlobalStrings.ButtonHelp)
            };

            var presenter = new SendSyncReportManualPresenter(this, buttons, syncService);
            // Runs only from CloseExecute, so Cancel and the keyboard cancel trigger it but Get
            // Assistance and OK do not.
            _onCloseAction = () => {
                presenter.TurnOnExtendedLoggin();
            };
            DialogPresenter = presenter;

            _logSenderProvider = WebServiceProxies.FTMSMKLogger.JALTALORSyncManualLogSenderProvider.Instance;
        }

        private BaseSyncReporPresenter _dialogPresenter;
        public BaseSyncReporPresenter DialogPresenter
        {
            get { return _dialogPresenter; }
            set
            {
                _dialogPresenter = value;
                RaisePropertyChanged(() => DialogPresenter);
            }
        }

        public IUserInfoDataManager UserInfoDataManager
        {
            get { return _userInfoDataManager; }
        }

        public async Task SendExecuteAsync(Window dialog)
        {
            // A fresh source is created per send; CloseExecute cancels whichever one is current.
            _cancellationTokenSource = new CancellationTokenSource();
            try
            {
                IsSuccessUploading = false;

                // The token stops the task only if cancellation comes before it starts. Once
                // running, SendLogPrivate checks the same source itself and passes its token to
                // the upload.
                IsSuccessUploading = await Task.Run(() =>
                {
                    return SendLogPrivate();
                }, _cancellationTokenSource.Token);

                // Replacing DialogPresenter swaps the dialog content to the outcome message, which
                // carries the shared assistance and OK buttons.
                if (IsSuccessUploading)
                {
                    DialogPresenter = new MessagePresenter(this, GlobalStrings.SendSyncMessageSuccessTitle, GlobalStrings.SendSyncMessageSuccessText, MessageIcon.Success, _buttonsGetAssistanceWithOK);
                }
                else
                {
                    DialogPresenter = new MessagePresenter(this, GlobalStrings.SendSyncMessageFailedTitle, GlobalStrings.SendSyncMessageFailedText, MessageIcon.Warning, _buttonsGetAssistanceWithOK);
                }
            }
            catch (TaskCanceledException)
            {

            }
            catch
            {
                // Any other exception shows the same failure message as an unsuccessful upload; a
                // cancellation instead leaves the current presenter in place.
                DialogPresenter = new MessagePresenter(this, GlobalStrings.SendSyncMessageFailedTitle, GlobalStrings.SendSyncMessageFailedText, MessageIcon.Warning, _buttonsGetAssistanceWithOK);
            }
        }

        public bool IsSuccessUploading { get; private set; }

        public void CloseExecute(Window dialog)
        {
            try
            {
                if (_cancellationTokenSource != null)
                {
                    // Cancels a running upload and waits at most 500 ms on the token's wait handle
                    // before closing the dialog with a false result.
                    _cancellationTokenSource.Cancel();
                    _cancellationTokenSource.Token.WaitHandle?.WaitOne(500);
                }
                dialog.DialogResult = false;
                // The close action runs after DialogResult is set; exceptions from either step are
                // swallowed.
                _onCloseAction?.Invoke();
            }
            catch (Exception)
            {
            }
        }

        public void GetAssistanceExecute(Window dialog)
        {
            try
            {
                // The assembly version is inserted at {0} of the configured format. An empty
                // format yields an empty string, so no browser opens, but the dialog still closes
                // with true.
                var url = string.Format(_assistanceFormater, InstallerLib.AssemblyInfo.AssemblyVersion);
                if (!string.IsNullOrWhiteSpace(url))
                {
                    Utils.OpenUrlInBrowser(url);
                }
                dialog.DialogResult = true;
            }
            catch (Exception)
            {

            }
        }

        private bool SendLogPrivate()
        {
            var sendSyncReport = DialogPresenter as SendSyncReportPresenter;
            // Replacing "\r\n" first turns a Windows line break into one <br>. For "a\r\nb" the
            // result is "a<br>b", whereas handling "\r" first would give "a<br><br>b". A null
            // description becomes empty.
            var problemDescription = sendSyncReport.ProblemDescription?.Replace("\r\n", "<br>").Replace("\r", "<br>").Replace("\n", "<br>") ?? string.Empty;
            var userInfo = sendSyncReport.UserInfo;

            // The contact fields, the description, the version and the localization are all
            // HTML-encoded before CreateLog builds the payload.
            var data = _logSenderProvider.CreateLog(HttpUtility.HtmlEncode(userInfo.Email), HttpUtility.HtmlEncode(userInfo.FirstName), HttpUtility.HtmlEncode(userInfo.LastName), HttpUtility.HtmlEncode(problemDescription), HttpUtility.HtmlEncode(InstallerLib.AssemblyInfo.AssemblyVersion), HttpUtility.HtmlEncode(InstallerLib.AssemblyInfo.AssemblyLocalization));
            // Checks for Cancel between building and uploading; SendExecuteAsync treats the false
            // returned here as a failed upload.
            if (_cancellationTokenSource?.IsCancellationRequested ?? false)
            {
                return false;
            }
            var url = string.Empty;
            // An empty payload skips the upload, leaving the URL empty so the result is false.
            if (!string.IsNullOrEmpty(data))
            {
                var filenameProvider = (ILogFilenameProvider)DialogPresenter;
                url = _logSenderProvider.UploadSyncLog(data, filenameProvider?.ProvideLogFilename(), _cancellationTokenSource.Token,
                (value) =>
                {
                    // Runs on the worker thread and writes straight into the presenter's bound
                    // progress value.
                    sendSyncReport.ProgressValue = value;
                });
            }
            // Success means the upload returned a non-blank string.
            return !string.IsNullOrWhiteSpace(url);
        }

        private void GetAssistanceExecute(object[] args)
        {
            // The first Window in the argument array is the dialog acted on.
            Window dialog = this.FindType<Window>(args);
            GetAssistanceExecute(dialog);
        }

        private void SuccessCloseWindowDialog(object[] args)
        {
            try
            {
                var window = this.FindType<Window>(args);
                window.DialogResult = true;
            }
            catch (Exception)
            {

            }
        }

        private void CloseExecute(object[] args)
        {
            Window dialog = this.FindType<Window>(args);
            CloseExecute(dialog);
        }

        private void ShowHelpExecute(object[] args)
        {
            var sendSyncReport = this.FindType<SendSyncReportPresenter>(args);
            sendSyncReport?.ShowHelp();
        }

        /// <summary>
        /// PrepareSend saves the contact details and sets IsSending before the upload starts, which
        /// disables Send for its duration.
        /// </summary>
        private async void SendExecuteAsync(object[] args)
        {
            Window dialog = this.FindType<Window>(args);
            var sendSyncReport = this.FindType<SendSyncReportPresenter>(args);
            sendSyncReport?.PrepareSend();

            await SendExecuteAsync(dialog);
        }

        private bool SendCanExecute(object[] args)
        {
            SendSyncReportPresenter showReport = null;
            // Without arguments it falls back to the current DialogPresenter. Any presenter other
            // than SendSyncReportPresenter, such as a result message, disables Send.
            if (args != null)
            {
                showReport = this.FindType<SendSyncReportPresenter>(args);
            }
            else
            {
                showReport = DialogPresenter as SendSyncReportPresenter;
            }
            if (showReport != null)
            {
                if (showReport.IsSending)
                {
                    return false;
                }
                return showReport.CheckPropertiesFilledCorrectly();
            }
            return false;
        }

        /// <summary>
        /// Returns the first element assignable to T, or null when the array is null or has no
        /// match.
        /// </summary>
        private T FindType<T>(object[] args)
            where T : class
        {
            if (args != null)
            {
                foreach (var item in args)
                {
                    if (item is T)
                    {
                        return item as T;
                    }
                }
            }
            return null;
        }
    }
}
