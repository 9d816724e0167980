/*
 * A modal progress dialog with a marquee bar that runs a caller-supplied task while it is shown,
 * then closes itself with a result for how the task ended. The constructor only stores the task.
 * OnLoad attaches one continuation per outcome and then starts the task, so the task passed in
 * must not be started yet. Each continuation sets DialogResult, and setting that closes a modal
 * form.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace FTM.Shared
{
    [System.ComponentModel.ToolboxItem(false)]
    public class UpdateDialog : Form
    {
        #region Constructors
        public UpdateDialog(string title, Task task)
            : base()
        {
            InitializeComponent();
            Text = title;
            _task = task;
        }
        #endregion Constructors
        #region Protected Methods
        protected override void OnClosed(EventArgs e)
        {
            Owner = null;
            base.OnClosed(e);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Only one of these three continuations runs, chosen by the task's final state; the
            // other two are cancelled.
            _task.ContinueWith(t => Completed(), TaskContinuationOptions.OnlyOnRanToCompletion);
            _task.ContinueWith(t => Faulted(t), TaskContinuationOptions.OnlyOnFaulted);
            _task.ContinueWith(t => Cancelled(), TaskContinuationOptions.OnlyOnCanceled);
            // Start only works on a task that was created but not started, such as one built with
            // new Task(...); a running or finished task throws InvalidOperationException here.
            _task.Start();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion Protected Methods
        #region Private Methods
        private void Completed()
        {
            DialogResult = DialogResult.OK;
        }
        private void Faulted(Task task)
        {
            // Abort stands for a faulted task; the task's aggregated exception is then rethrown
            // inside the continuation.
            DialogResult = DialogResult.Abort;
            if (task.Exception != null) throw task.Exception;
        }
        private void Cancelled()
        {
            DialogResult = DialogResult.Cancel;
        }
        #endregion Private Methods
        #region Private Fields
        private Task _task;
        private System.ComponentModel.IContainer components;
        private ProgressBar progressBar1;
        #endregion Private Fields

        private void UpdateDialog_FormClosing(object sender, FormClosingEventArgs e)
        {

        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Layout and text come from the form's resources. With ControlBox off and no min/max
        /// buttons, the title bar has no close controls.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UpdateDialog));
            this.progressBar1 = new ProgressBar();
            this.SuspendLayout();
            // 
            // progressBar1
            // 
            resources.ApplyResources(this.progressBar1, "progressBar1");
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Style = ProgressBarStyle.Marquee;
            // 
            // UpdateDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.progressBar1);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UpdateDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.FormClosing += new FormClosingEventHandler(this.UpdateDialog_FormClosing);
            this.ResumeLayout(false);
        }
        #endregion Windows Form Designer generated code
    }
}
