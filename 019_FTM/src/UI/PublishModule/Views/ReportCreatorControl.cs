using System;
using System.Threading;
using System.Windows.Forms;

using FTM.UI.PublishModule.ReportsWPF;

namespace FTM.UI.PublishModule.Views
{
    /// <summary>
    /// The progress panel a report view shows while its report is generated: it runs the view's
    /// generate method on a background thread, shows the status and page progress, and tells the
    /// view when the report is created or the user cancels it.
    /// </summary>
    public class ReportCreatorControl : UserControl
    {
        public delegate void GenerateReportMethod();

        public event EventHandler<EventArgs> ReportCreated;
        public event EventHandler<EventArgs> ReportCanceled;

        private readonly Label labelProgress;
        private readonly ProgressBar progressBar;
        private readonly Button buttonCancel;
        private Thread _thread;
        private volatile bool _aborted;

        public ReportCreatorControl()
        {
            labelProgress = new Label { Dock = DockStyle.Top, AutoSize = false, Height = 20, Name = "labelProgress" };
            progressBar = new ProgressBar { Dock = DockStyle.Top, Height = 16, Name = "progressBar", Style = ProgressBarStyle.Marquee };
            buttonCancel = new Button { Dock = DockStyle.Top, Name = "buttonCancel", Text = "Cancel" };
            buttonCancel.Click += (s, e) => Cancel();
            Controls.Add(buttonCancel);
            Controls.Add(progressBar);
            Controls.Add(labelProgress);
        }

        public string ProgressLabel
        {
            get { return labelProgress.Text; }
            set { labelProgress.Text = value; }
        }

        /// <summary>
        /// Runs the method on a background thread; ReportCreated follows when it returns, unless
        /// the generation was aborted or canceled meanwhile.
        /// </summary>
        public void GenerateReport(GenerateReportMethod method)
        {
            _aborted = false;
            progressBar.Style = ProgressBarStyle.Marquee;
            _thread = new Thread(() =>
            {
                method();
                if (!_aborted)
                    RaiseOnUI(ReportCreated);
            });
            _thread.IsBackground = true;
            _thread.SetApartmentState(ApartmentState.STA);
            _thread.Start();
        }

        /// <summary>
        /// Stops waiting for the running generation: its end no longer raises ReportCreated.
        /// </summary>
        public void Abort()
        {
            _aborted = true;
        }

        private void Cancel()
        {
            Abort();
            ReportCanceled?.Invoke(this, EventArgs.Empty);
        }

        public void OnPaginatorProgress(ReportWPFProgressInfo info)
        {
            if (info == null)
                return;
            Action update = () =>
            {
                if (info.ActionType == ReportWPFProgressInfo.Type.ProgressChanged)
                {
                    progressBar.Style = ProgressBarStyle.Continuous;
                    progressBar.Value = Math.Max(0, Math.Min(100, (int)(info.ProgressVal * 100)));
                }
                else if (info.ActionType == ReportWPFProgressInfo.Type.Finished)
                    progressBar.Value = 100;
            };
            if (InvokeRequired)
            {
                if (IsHandleCreated)
                    BeginInvoke(update);
            }
            else
                update();
        }

        private void RaiseOnUI(EventHandler<EventArgs> handler)
        {
            if (handler == null)
                return;
            if (InvokeRequired && IsHandleCreated)
                BeginInvoke(new Action(() => handler(this, EventArgs.Empty)));
            else
                handler(this, EventArgs.Empty);
        }
    }
}
