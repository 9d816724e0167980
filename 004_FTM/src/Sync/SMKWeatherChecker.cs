/*
 * Decides, before a sync starts, whether it may go ahead, based on a weather status reported by
 * the notify manager taken from the work item's services. Each check runs GetCurrentWeatherStatus
 * on a background thread while a wait dialog is shown. The thread copies the status, report URI,
 * HTML and a time-error flag into locals, and the caller reads them after the dialog returns.
 * CanContinueSync then shows a report dialog when a URI came back, and a warning box on a local
 * time error; CanContinueIncrementalSync shows neither and hands the URI out.
 * InitJALTALORWeatherChecker must set the work item before either check can obtain a status.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using FTM.Shared;
using FTM.Shared.Helpers;
using FTM.Shared.Services;
using FTM.UI.Common;
using FTM.UI.Common.Services;
using FTM.UI.CustomMessageBoxes;
using FTM.UI.Extra.SyncWeatherReportDialog.Views;
using FTM.WNotifier;
using Microsoft.Practices.CompositeUI;
using WForm = System.Windows.Forms.Form;
using WindowInteropHelper = System.Windows.Interop.WindowInteropHelper;

namespace FTM.Sync
{
    // JALTALORWeatherChecker implements the FTM.Shared.IWeatherChecker interface for using in the SMK.Sync classes
    public class JALTALORWeatherChecker : IWeatherChecker
    {
        /// <summary>
        /// Lazy singleton. Until InitJALTALORWeatherChecker sets the work item, there is no notify
        /// manager, no status is fetched, and CanContinueSync returns true.
        /// </summary>
        private static Lazy<JALTALORWeatherChecker> _instance = new Lazy<JALTALORWeatherChecker>(() => new JALTALORWeatherChecker());

        /// <summary>
        /// Source of the IWNotifyManager and IFTMMessageBoxService; while it is null, both checks
        /// skip the status query.
        /// </summary>
        private WorkItem _workItem;

        public static void InitJALTALORWeatherChecker(WorkItem workItem)
        {
            Instance.SetWorkItem(workItem);
        }

        public static JALTALORWeatherChecker Instance => _instance.Value;

        private JALTALORWeatherChecker()
        {
        }

        #region IWeatherChecker implementation
        // Version and Localization are here to avoid double calling GetWeather
        public string AssemblyVersion => Assembly.GetExecutingAssembly().GetName().Version.ToString();
        /// <summary>
        /// No localization string is reported.
        /// </summary>
        public string AssemblyLocalization => string.Empty;

        public bool CanContinueSync()
        {
            WeatherStatus status = WeatherStatus.unknown;
            Uri statusUri = null;
            bool isTimeError = false;
            string htmlDocument = null;
            // Resolved on the calling thread before the worker starts; it is null when no work
            // item or service is set, which leaves every result at its default.
            IWNotifyManager notifyManager = _workItem?.Services?.Get<IWNotifyManager>();

            // Any exception, including one from a malformed URI string, resets all four results,
            // so a failed query behaves like no report: no dialog is shown and the sync continues.
            var getWeaterResults = new Action(() => {
                try
                {
                    var result = notifyManager?.GetCurrentWeatherStatus();

                    if (result != null)
                    {
                        status = result.Item1;
                        if (!string.IsNullOrWhiteSpace(result.Item2))
                        {
                            statusUri = new Uri(result.Item2);
                        }
                        isTimeError = result.Item4;
                        htmlDocument = result.Item3;
                    }
                }
                catch { statusUri = null; status = WeatherStatus.unknown; isTimeError = false; htmlDocument = null; }
            });

            // Wait dialog
            var thread = new System.Threading.Thread(() => { getWeaterResults(); });
            thread.IsBackground = true;
            // The locals captured by the lambda are read only after ShowDialog returns, so this
            // call must come before the checks below.
            new WaitDialog(GlobalStrings.ConnectingToServers, thread).ShowDialog();
            // End of Wait dialog
            bool canContinue = true;

            // A report URI is what triggers the dialog; the status alone does not.
            if (statusUri != null)
            {
                canContinue = false; // waiting the dialog's result

                var buttons = new List<Tuple<string, Action, bool>>();
                // defButton indexes into the buttons list. When Continue is added first, index 1
                // is Cancel; for a Good status Continue is left out, so index 0 is Cancel.
                int defButton = 1;

                if (status == WeatherStatus.Good)
                {
                    // There is no sense to display the Continue button because it is the same as the Close button for the dialog
                    defButton = 0;
                }
                else
                {
                    // Continue and Cancel only set canContinue; if the dialog is closed any other
                    // way, the false set above stands.
                    buttons.Add(new Tuple<string, Action, bool>(GlobalStrings.ContinueSync, () => { canContinue = true; }, true));
                }
                buttons.Add(new Tuple<string, Action, bool>(GlobalStrings.CancelSync, () => { canContinue = false; }, true));
                // Help leaves canContinue unchanged.
                buttons.Add(new Tuple<string, Action, bool>(GlobalStrings.ButtonHelp, () => FTM.Shared.HelpUtility.ShowHelp(FTM.Shared.Utils.GetHelpFilePath(), System.Windows.Forms.HelpNavigator.Topic, "c_Plan/Getting_Sync_Weather_Report.htm"), false));

                SyncWeatherReportDialog wReportDlg = new SyncWeatherReportDialog(GlobalStrings.SyncWeatherReportTitle, statusUri, htmlDocument, buttons, 0, defButton)
                {
                };

                // The WPF dialog is owned by the first open form's handle, falling back to
                // IntPtr.Zero when that entry is null.
                var mainFormHandle = System.Windows.Forms.Application.OpenForms[0]?.Handle ?? System.IntPtr.Zero;
                new WindowInteropHelper(wReportDlg) { Owner = mainFormHandle };

                wReportDlg.ShowDialog();
            }

            // The time warning appears only if the user has not already cancelled in the report
            // dialog.
            if (canContinue && isTimeError)
            {
                var cancelBtn = MessageBoxPredefinedButtonInfoFactory.CreateCancel(null);

                var continueMsgBox = _workItem?.Services?.Get<IFTMMessageBoxService>()?.CreateMessageBoxBoldHeader(GlobalStrings.WindowTitleBlank, GlobalStrings.SyncLocalTimeProblemMessage, GlobalStrings.SyncLocalTimeProblemDetail, MessageBoxService.Image.Warning, new List<MessageBoxService.ButtonInfo> { MessageBoxPredefinedButtonInfoFactory.CreateContinue(null), cancelBtn }, cancelBtn, null);
                var result = continueMsgBox?.ShowDialog();
                // A missing message box service gives a null result, which counts as Cancel, so
                // the sync stops. The result is the clicked button's index: Continue is 0, Cancel 1.
                canContinue = result.GetValueOrDefault(1) == 0;
            }

            return canContinue;
        }

        /// <summary>
        /// Uses the same background query and wait dialog as CanContinueSync, but shows no result
        /// dialog: the report URI goes back through weatherStatusUri for the caller. The method
        /// returns false only when a URI is present and the status is Good; for example, an unknown
        /// status with a URI returns true.
        /// </summary>
        public bool CanContinueIncrementalSync(out Uri weatherStatusUri, System.Windows.Forms.Form owner = null)
        {
            WeatherStatus status = WeatherStatus.unknown;
            Uri statusUri = null;
            bool isTimeError = false;
            string htmlDocument = null;

            IWNotifyManager notifyManager = _workItem?.Services?.Get<IWNotifyManager>();

            var getWeaterResults = new Action(() => {
                try
                {
                    var result = notifyManager?.GetCurrentWeatherStatus();

                    if (result != null)
                    {
                        status = result.Item1;
                        if (!string.IsNullOrWhiteSpace(result.Item2))
                        {
                            statusUri = new Uri(result.Item2);
                        }
                        isTimeError = result.Item4;
                        htmlDocument = result.Item3;
                    }
                }
                catch
                {
                    statusUri = null;
                    status = WeatherStatus.unknown;
                    isTimeError = false;
                    htmlDocument = null;
                }
            });

            // Wait dialog
            var thread = new System.Threading.Thread(() => { getWeaterResults(); });
            thread.IsBackground = true;

            // Off the owner's UI thread, the wait dialog is marshalled with Invoke, which blocks
            // until the delegate finishes, so the results are filled in before they are read.
            if (owner != null && owner.InvokeRequired)
            {
                owner.Invoke(new Action(() =>
                {
                    new WaitDialog(GlobalStrings.ConnectingToServers, thread).ShowDialog(owner);
                }));
            }
            else
            {
                new WaitDialog(GlobalStrings.ConnectingToServers, thread).ShowDialog();
            }


            // End of Wait dialog
            bool canContinue = true;
            weatherStatusUri = statusUri;

            if (statusUri != null && status == WeatherStatus.Good)
            {
                canContinue = false; // waiting the dialog's result
            }

            return canContinue;
        }

        #endregion // IWeatherChecker implementation

        /// <summary>
        /// Each call replaces the work item used by later checks.
        /// </summary>
        void SetWorkItem(WorkItem workItem)
        {
            _workItem = workItem;
        }
    }
}
