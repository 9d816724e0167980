using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using FTM.Shared;

namespace FTM.UI.Common
{
    /// <summary>
    /// Modal progress for work done on a worker thread: the thread is started when the dialog is
    /// shown, and the worker closes the dialog (DialogResult) when it ends, or Cancel does. Each
    /// label spec ("name|...|text") adds a status line; its last part is the line's first text.
    /// The update methods may be called from the worker thread.
    /// </summary>
    [ToolboxItem(false)]
    public class ProgressDialog : Form, FTM.Shared.Controls.IProgressCallback
    {
        private readonly Thread _worker;
        private readonly System.Threading.Tasks.Task _task;
        private Func<System.Threading.Tasks.Task> _cancelHandler;
        private readonly ProgressBar _progressBar = new ProgressBar();
        private readonly Button _cancelButton = new Button();
        private readonly List<Label> _labels = new List<Label>();
        private Label _percentLabel;
        private volatile int _position;
        private bool _startWithParameter;
        private object _parameter;

        public event EventHandler Canceled;

        public ProgressDialog(string title, bool canCancel, int maximum, Thread worker, params string[] labels)
        {
            _worker = worker;
            Text = title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(360, 80 + 20 * (labels == null ? 0 : labels.Length));

            int y = 12;
            foreach (string spec in labels ?? new string[0])
            {
                string[] parts = spec.Split('|');
                var label = new Label { Name = parts[0], AutoSize = false, Location = new Point(12, y), Size = new Size(336, 18) };
                label.Text = parts[parts.Length - 1];
                // A spec whose second part starts with "%c" is the percent-complete line.
                if (parts.Length > 1 && parts[1].StartsWith("%c"))
                    _percentLabel = label;
                _labels.Add(label);
                Controls.Add(label);
                y += 20;
            }
            _progressBar.SetBounds(12, y, 336, 20);
            _progressBar.Maximum = Math.Max(maximum, 0);
            _cancelButton.SetBounds(273, y + 28, 75, 23);
            _cancelButton.Text = GlobalStrings.Cancel;
            // Cancel tells the handlers, then closes a worker thread's dialog (DialogResult.Cancel);
            // a task's dialog is closed by its task.
            _cancelButton.Click += (s, e) => { Canceled?.Invoke(this, EventArgs.Empty); if (_task == null) DialogResult = DialogResult.Cancel; };
            Controls.Add(_progressBar);
            Controls.Add(_cancelButton);
            CanCancel = canCancel;
        }

        /// <summary>
        /// The worker thread is started with the parameter (Thread.Start(parameter)) when
        /// startWithParameter is set, for a worker that takes one.
        /// </summary>
        public ProgressDialog(string title, bool canCancel, int maximum, bool startWithParameter, object parameter, Thread worker, params string[] labels)
            : this(title, canCancel, maximum, worker, labels)
        {
            _startWithParameter = startWithParameter;
            _parameter = parameter;
        }

        /// <summary>
        /// The worker is a task, started when the dialog is shown; the cancel button marks the
        /// dialog as cancelling and runs the handler set with SetCancelButtonAsyncHandler.
        /// </summary>
        public ProgressDialog(string title, bool canCancel, int maximum, System.Threading.Tasks.Task worker, params string[] labels)
            : this(title, canCancel, maximum, (Thread)null, labels)
        {
            _task = worker;
            _cancelButton.Click += (s, e) => { IsCancelling = true; _cancelHandler?.Invoke(); };
        }

        public bool IsCancelling { get; private set; }

        public void SetCancelButtonAsyncHandler(Func<System.Threading.Tasks.Task> handler)
        {
            _cancelHandler = handler;
        }

        public bool CanCancel
        {
            get { return _cancelButton.Enabled; }
            set { _cancelButton.Enabled = value; }
        }

        public void SetCancellable(bool cancellable)
        {
            CanCancel = cancellable;
        }

        public int Position
        {
            get { return _position; }
        }

        bool FTM.Shared.Controls.IProgressCallback.IsCancelling
        {
            get { return IsCancelling; }
            set { IsCancelling = value; }
        }

        /// <summary>
        /// Moves the bar on by that many steps.
        /// </summary>
        public void Increment(int val)
        {
            SetPosition(_position + val);
        }

        public void StepTo(int position)
        {
            SetPosition(position);
        }

        public void SetPosition(int position)
        {
            _position = position;
            OnUi(() => _progressBar.Value = Math.Max(_progressBar.Minimum, Math.Min(position, _progressBar.Maximum)));
        }

        public void SetRange(int minimum, int maximum)
        {
            OnUi(() =>
            {
                _progressBar.Minimum = minimum;
                _progressBar.Maximum = maximum;
            });
        }

        /// <summary>
        /// A negative index names the dialog's own caption.
        /// </summary>
        public void SetText(int index, string text)
        {
            OnUi(() =>
            {
                if (index < 0)
                    Text = text;
                else
                    _labels[index].Text = text;
            });
        }

        /// <summary>
        /// Sets the text of the status line of that name; a null name sets the percent-complete
        /// line.
        /// </summary>
        public void SetText(string labelName, string text)
        {
            if (labelName == null)
            {
                PercentCompleteText = text;
                return;
            }
            OnUi(() =>
            {
                var label = _labels.Find(l => l.Name == labelName);
                if (label != null)
                    label.Text = text;
            });
        }

        /// <summary>
        /// The text of the percent-complete line (the label spec "name|%c...|text").
        /// </summary>
        public string PercentCompleteText
        {
            get { return _percentLabel?.Text; }
            set
            {
                if (_percentLabel != null)
                    OnUi(() => _percentLabel.Text = value);
            }
        }

        public void SetProgressBarStyle(ProgressBarStyle style)
        {
            OnUi(() => _progressBar.Style = style);
        }

        /// <summary>
        /// Moves the bar one step on.
        /// </summary>
        public void PerformStep()
        {
            SetPosition(_position + 1);
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            if (_worker != null && (_worker.ThreadState & ThreadState.Unstarted) != 0)
            {
                if (_startWithParameter)
                    _worker.Start(_parameter);
                else
                    _worker.Start();
            }
            if (_task != null && _task.Status == System.Threading.Tasks.TaskStatus.Created)
                _task.Start();
        }

        /// <summary>
        /// The close box, which the window system sends as the system command Close before it
        /// closes the window, does what Cancel does.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            const int WM_SYSCOMMAND = 0x0112, SC_CLOSE = 0xF060;
            if (m.Msg == WM_SYSCOMMAND && ((int)m.WParam & 0xFFF0) == SC_CLOSE)
            {
                _cancelButton.PerformClick();
                return;
            }
            base.WndProc(ref m);
        }

        private void OnUi(MethodInvoker action)
        {
            if (InvokeRequired)
                BeginInvoke(action);
            else
                action();
        }
    }
}
