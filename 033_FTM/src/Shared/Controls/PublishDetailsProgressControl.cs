/*
 * A WinForms progress panel that can be handed to background work as an IProgress<int>.
 * ShowProgress resets the bar to the range 0..max, sets the label and decides whether the cancel
 * button appears. Report moves the bar, and HideProgress hides the panel and drops the cancel
 * callback. Each public method returns early once the control is disposed, and hops onto the UI
 * thread with a blocking Invoke when called from another thread. The shared _hidden flag makes
 * Report and HideProgress do nothing until ShowProgress has run.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using FTM.Shared.Interfaces;

namespace FTM.Shared.Controls
{
    public class PublishDetailsProgressControl : UserControl, IProgressEx<int>, IProgress<int>
    {
        private Action _cancelCallback;
        private IContainer components;
        private Panel panel1;
        private ProgressBar progressBar1;
        private Label lblProgress;
        private Button btnCancel;
        private bool _hidden = true;
        /// <summary>
        /// Starts true, so the first call that hides the button widens the bar, and repeated calls
        /// with the same value never shift the width twice.
        /// </summary>
        private bool _cancelButtonShown = true;

        public PublishDetailsProgressControl()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                _cancelCallback = null;
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        public bool Cancelable { get; set; }

        /// <summary>
        /// Visibility is set on every call, but the width only changes when the state flips: with a
        /// 75-pixel button, hide, hide, show gives +75 and then −75, not +150.
        /// </summary>
        private void ShowCancelButton(bool show)
        {
            btnCancel.Visible = show;
            if (show == _cancelButtonShown)
            {
                return;
            }
            _cancelButtonShown = show;
            if (!show)
            {
                // The bar grows into the space the hidden button leaves, and narrows again when
                // the button shows.
                progressBar1.Width += btnCancel.Width;
            }
            else
            {
                progressBar1.Width -= btnCancel.Width;
            }
        }

        public void ShowProgress(string progressLabel, int maxProgressValue, Action cancelCallback)
        {
            void ShowProgressInternal()
            {
                lblProgress.Text = progressLabel;
                progressBar1.Minimum = 0;
                progressBar1.Maximum = maxProgressValue;
                progressBar1.Value = 0;
                // When Cancelable is false the passed callback is ignored, and the button then
                // depends on whatever callback is still stored, which is null after HideProgress.
                if (Cancelable)
                {
                    _cancelCallback = cancelCallback;
                }
                ShowCancelButton(_cancelCallback != null);
                Visible = true;
                _hidden = false;
            }

            if (IsDisposed)
            {
                return;
            }
            // Invoke blocks the calling thread until the UI thread has applied the change.
            if (InvokeRequired)
            {
                Invoke(new Action(ShowProgressInternal));
                return;
            }
            ShowProgressInternal();
        }

        public void Report(int value)
        {
            void ReportInternal()
            {
                // ProgressBar.Value rejects values outside Minimum..Maximum, so the value is
                // clamped: with a maximum of 100, Report(150) shows 100 and Report(-5) shows 0.
                int lowerBounded = Math.Max(value, progressBar1.Minimum);
                progressBar1.Value = Math.Min(lowerBounded, progressBar1.Maximum);
            }

            if (_hidden || IsDisposed)
            {
                return;
            }
            if (InvokeRequired)
            {
                Invoke(new Action(ReportInternal));
                return;
            }
            ReportInternal();
        }

        public void HideProgress()
        {
            void HideProgressInternal()
            {
                _hidden = true;
                Visible = false;
                // Clearing the callback means a click arriving after the hide does nothing.
                _cancelCallback = null;
            }

            if (_hidden || IsDisposed)
            {
                return;
            }
            if (InvokeRequired)
            {
                Invoke(new Action(HideProgressInternal));
                return;
            }
            HideProgressInternal();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            _cancelCallback?.Invoke();
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(PublishDetailsProgressControl));
            progressBar1 = new ProgressBar();
            lblProgress = new Label();
            panel1 = new Panel();
            btnCancel = new Button();
            panel1.SuspendLayout();
            SuspendLayout();
            // 
            // progressBar1
            // 
            resources.ApplyResources(progressBar1, "progressBar1");
            progressBar1.Name = "progressBar1";
            progressBar1.Style = ProgressBarStyle.Continuous;
            // 
            // lblProgress
            // 
            resources.ApplyResources(lblProgress, "lblProgress");
            lblProgress.Name = "lblProgress";
            // 
            // panel1
            // 
            panel1.Controls.Add(btnCancel);
            panel1.Controls.Add(lblProgress);
            panel1.Controls.Add(progressBar1);
            resources.ApplyResources(panel1, "panel1");
            panel1.Name = "panel1";
            // 
            // btnCancel
            // 
            resources.ApplyResources(btnCancel, "btnCancel");
            btnCancel.Name = "btnCancel";
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += new EventHandler(btnCancel_Click);
            // 
            // PublishDetailsProgressControl
            // 
            Controls.Add(panel1);
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Name = "PublishDetailsProgressControl";
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            ResumeLayout(false);
        }
    }
}
