using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using FTM.Shared;

namespace FTM.UI.Common.SyncProgress
{
    /// <summary>
    /// Base of the bulk upload and download progress dialogs: a heading, the current step's text,
    /// a bar over all steps and a bar over the current step, and a Cancel button. The steps run
    /// on worker threads, so every progress call is marshalled to the dialog's thread.
    /// </summary>
    public class SyncProgressDialog : Form
    {
        const int TotalSteps = 16;

        protected bool _isCancelling;
        protected string _lastErrorMessage;
        private int _maxFailCount;
        private bool _askBeforeCancel;

        private readonly Label _headingLabel = new Label();
        private readonly Label _currentLabel = new Label();
        private readonly ProgressBar _totalProgress = new ProgressBar();
        private readonly ProgressBar _currentProgress = new ProgressBar();
        private readonly Button _cancelButton = new Button();

        public event EventHandler Canceled;

        public SyncProgressDialog()
        {
            Width = 460;
            Height = 190;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            _headingLabel.SetBounds(12, 12, 420, 20);
            _totalProgress.SetBounds(12, 36, 420, 16);
            _totalProgress.Maximum = TotalSteps;
            _currentLabel.SetBounds(12, 60, 420, 20);
            _currentProgress.SetBounds(12, 84, 420, 16);
            _cancelButton.SetBounds(357, 112, 75, 23);
            _cancelButton.Text = GlobalStrings.Cancel;
            _cancelButton.Click += (s, e) => Cancel();
            Controls.AddRange(new Control[] { _headingLabel, _totalProgress, _currentLabel, _currentProgress, _cancelButton });
            CancelButton = _cancelButton;
        }

        /// <summary>
        /// The message box service the dialog's own messages go through.
        /// </summary>
        public SyncProgressDialog(FTM.Shared.Services.IMessageBoxService messageBoxService)
            : this()
        {
            MessageBoxService = messageBoxService;
        }

        protected FTM.Shared.Services.IMessageBoxService MessageBoxService { get; private set; }

        public SyncType SyncType { get; set; }

        public bool IsCancelling
        {
            get { return _isCancelling; }
        }

        public string LastErrorMessage
        {
            get { return _lastErrorMessage; }
        }

        public string AuthorizeErrorMessage { get; private set; }

        /// <summary>
        /// Sets the caption, and the heading naming the tree it copies from and to.
        /// </summary>
        protected void Init(string title, string text, string fromName, string toName, int maxFailCount)
        {
            Text = title;
            _headingLabel.Text = string.Format(text, fromName, toName);
            _maxFailCount = maxFailCount;
        }

        /// <summary>
        /// Keeps the message of the sync service's authorization failure for the caller to show.
        /// </summary>
        protected void SetAuthorizeError(Exception error)
        {
            AuthorizeErrorMessage = error != null ? error.Message : null;
        }

        protected void IncrementTotalProgress()
        {
            RunOnUI(() => _totalProgress.Value = Math.Min(_totalProgress.Value + 1, _totalProgress.Maximum));
        }

        protected void IncrementCurrentProgress(int value)
        {
            RunOnUI(() => _currentProgress.Value = Math.Max(_currentProgress.Minimum, Math.Min(value, _currentProgress.Maximum)));
        }

        /// <summary>
        /// Moves the current bar on by value and shows text as the current step (unless empty).
        /// </summary>
        protected void IncrementCurrentProgress(int value, string text)
        {
            RunOnUI(() =>
            {
                _currentProgress.Value = Math.Max(_currentProgress.Minimum, Math.Min(_currentProgress.Value + value, _currentProgress.Maximum));
                if (!string.IsNullOrEmpty(text))
                    _currentLabel.Text = text;
            });
        }

        protected void SetupCurrentProgress(string text, int maximum)
        {
            SetupCurrentProgress(text, maximum, ProgressBarStyle.Continuous);
        }

        /// <summary>
        /// While set, Cancel asks the user before the step is cancelled.
        /// </summary>
        protected void SetCancelMessage(bool askBeforeCancel)
        {
            _askBeforeCancel = askBeforeCancel;
        }

        /// <summary>
        /// Off, the step can't be cancelled (the Cancel button is disabled).
        /// </summary>
        protected void SetCancellable(bool cancellable)
        {
            RunOnUI(() => _cancelButton.Enabled = cancellable);
        }

        protected void SetupCurrentProgress(string text, int maximum, ProgressBarStyle style)
        {
            RunOnUI(() =>
            {
                _currentLabel.Text = text;
                _currentProgress.Style = style;
                _currentProgress.Value = 0;
                _currentProgress.Maximum = Math.Max(maximum, 1);
            });
        }

        protected void SetupCurrentProgressText(string text)
        {
            RunOnUI(() => _currentLabel.Text = text);
        }

        /// <summary>
        /// Shows a WPF view bound to dataContext in place of the heading (the bars, the step text and
        /// Cancel stay): the dialog grows by extraHeight and the view sits topOffset above the first bar.
        /// </summary>
        protected void SubstituteContenteByWPFView(System.Windows.FrameworkElement view, object dataContext, int extraHeight, int topOffset)
        {
            view.DataContext = dataContext;
            _headingLabel.Visible = false;
            Height += extraHeight;
            foreach (Control control in new Control[] { _totalProgress, _currentLabel, _currentProgress, _cancelButton })
            {
                control.Top += extraHeight;
            }
            var host = new ElementHost { Child = view };
            host.SetBounds(12, 12, 420, _totalProgress.Top + topOffset - 12 > 0 ? _totalProgress.Top + topOffset - 12 : 1);
            Controls.Add(host);
        }

        /// <summary>
        /// Records the error the caller showed for customer support.
        /// </summary>
        public void InstrumentSyncError(string message)
        {
            var details = new Dictionary<string, string>();
            details.Add("SyncType", SyncType.ToString());
            details.Add("Message", message);
            Utils.InstrumentationTracer.TraceEvent(TraceEventType.Error, 9, "Sync.Error", details);
        }

        private void Cancel()
        {
            if (_askBeforeCancel && MessageBox.Show(this, GlobalStrings.YouHaveRequestedToCancelTheCurrentSyncProcess, GlobalStrings.ReallyCancel,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }
            _cancelButton.Enabled = false;
            if (Canceled != null)
            {
                Canceled(this, EventArgs.Empty);
            }
            else
            {
                _isCancelling = true;
                DialogResult = DialogResult.Cancel;
            }
        }

        private void RunOnUI(Action action)
        {
            if (InvokeRequired)
            {
                BeginInvoke(action);
            }
            else
            {
                action();
            }
        }
    }
}
