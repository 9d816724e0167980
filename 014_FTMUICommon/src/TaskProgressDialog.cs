/*
 * Shows a modal dialog that starts the task held by a TaskProgressViewModel and closes itself when
 * that task ends. OnLoad attaches one continuation per outcome and then starts the task, so the
 * view model's Task must not have been started yet. Position changes are marshalled onto the UI
 * thread to move the bar, while Message is data-bound to the label. The caller learns the outcome
 * from DialogResult: OK on completion, Abort on fault, Cancel on cancellation.
 */
using System;
using System.Windows.Forms;
using System.Threading.Tasks;
using System.ComponentModel;
using FTM.Shared;

namespace FTM.UI.Common
{
    /// <summary>
    /// A simple dialog the reports the progress of a long-running task.
    /// </summary>
    public class TaskProgressDialog : Form
    {
        TaskProgressViewModel _vm;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label labelMessage;
        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.BindingSource taskProgressViewModelBindingSource;

        /// <summary>
        /// Create a new instance of <c>TaskProgressDialog</c>.
        /// </summary>
        /// <param name="vm">a view model that encapsulates the progress data</param>
        public TaskProgressDialog(TaskProgressViewModel vm)
        {
            InitializeComponent();

            _vm = vm;
            // Replaces the designer's type placeholder with the real instance, so the label
            // binding shows Message.
            this.taskProgressViewModelBindingSource.DataSource = _vm;
            _vm.PropertyChanged += ProgressPropertyChangedHandler;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            if (!string.IsNullOrEmpty(_vm.Title))
            {
                this.Text = _vm.Title;
            }

            // When no message is set, the label's resource text is copied into the view model so
            // the binding keeps showing it.
            if (string.IsNullOrEmpty(_vm.Message))
            {
                _vm.Message = labelMessage.Text;
            }

            // Only the continuation matching the task's outcome runs. It may run off the UI
            // thread, so it uses BeginInvoke to set DialogResult, which closes the modal form.
            _vm.Task.ContinueWith(t => BeginInvoke((Action)Completed),
                TaskContinuationOptions.OnlyOnRanToCompletion);
            _vm.Task.ContinueWith(t => BeginInvoke((Action)Faulted), 
                TaskContinuationOptions.OnlyOnFaulted);
            _vm.Task.ContinueWith(t => BeginInvoke((Action)Cancelled), 
                TaskContinuationOptions.OnlyOnCanceled);

            // Task.Start throws unless the task is still in its created, unstarted state.
            _vm.Task.Start();

            // We do not want to be TopMost, or a Modal Error Message will be obscured.
            TopMost = false;

        }

        private void Completed()
        {
            this.DialogResult = DialogResult.OK;
        }

        private void Faulted()
        {
            this.DialogResult = DialogResult.Abort;
        }

        private void Cancelled()
        {
            this.DialogResult = DialogResult.Cancel;
        }

        private void ProgressPropertyChangedHandler(object sender, PropertyChangedEventArgs args)
        {
            if (args.PropertyName == "Position")
            {
                // The value must lie within the bar's Minimum and Maximum, or setting Value
                // throws.
                int progress = _vm.Position;

                // BeginInvoke needs a live handle, so updates that arrive before the handle exists
                // or after disposal are dropped.
                if (!this.progressBar.IsDisposed && this.progressBar.IsHandleCreated)
                {
                    this.progressBar.BeginInvoke((Action)(() => { progressBar.Value = progress; }));
                }
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The cancel button and CancelButton close the dialog with Cancel directly, without
        /// waiting for any continuation.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TaskProgressDialog));
            this.labelMessage = new System.Windows.Forms.Label();
            this.taskProgressViewModelBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.buttonCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.taskProgressViewModelBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // labelMessage
            // 
            resources.ApplyResources(this.labelMessage, "labelMessage");
            this.labelMessage.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.taskProgressViewModelBindingSource, "Message", true));
            this.labelMessage.Name = "labelMessage";
            // 
            // taskProgressViewModelBindingSource
            // 
            this.taskProgressViewModelBindingSource.DataSource = typeof(TaskProgressViewModel);
            // 
            // progressBar
            // 
            resources.ApplyResources(this.progressBar, "progressBar");
            this.progressBar.Name = "progressBar";
            this.progressBar.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // TaskProgressDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ControlBox = false;
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.labelMessage);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TaskProgressDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.taskProgressViewModelBindingSource)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
