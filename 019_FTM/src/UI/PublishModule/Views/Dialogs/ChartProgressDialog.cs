/*
 * Shows a modal, marquee-style progress dialog while a chart options background worker runs, and
 * closes itself when that worker completes. The ChartOptions setter must be called first. It hooks
 * the worker's ProgressChanged and RunWorkerCompleted events, and ChartLoaded unhooks them later.
 * ShowChartProgressDialog starts the marquee, starts the worker with the given arguments unless it
 * is already busy, and then blocks in ShowDialog. Worker events may arrive on another thread, so
 * both handlers re-invoke themselves on the UI thread before touching controls.
 */
namespace FTM.UI.PublishModule.Views.Dialogs
{
    using FTM.Charting.Shared.Containers.EventArgs;
    using FTM.Charting.Shared.Models;
    using FTM.UI.PublishModule.Models.ChartOptions;
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;

    [ToolboxItem(false)]
    public class ChartProgressDialog : Form
    {
        protected BasicChartOptions chartOptions;
        protected IBackgroundWorkerEx backgroundWorker;
        protected bool timerStarted;
        /// <summary>
        /// Result chosen by the user. It stays None unless Cancel is clicked, and ChartLoaded turns
        /// None into OK.
        /// </summary>
        protected System.Windows.Forms.DialogResult localDialogResult;
        private IContainer components;
        private Button buttonCancel;
        private ProgressBar progressBar1;
        private Timer timerForProgress;

        public ChartProgressDialog()
        {
            this.InitializeComponent();
        }

        public BasicChartOptions ChartOptions
        {
            set
            {
                this.chartOptions = value;
                this.backgroundWorker = this.chartOptions.BackgroundWorker;
                // These handlers stay attached until ChartLoaded removes them, so the worker stops
                // calling back into this dialog once it has completed.
                this.backgroundWorker.ProgressChanged += new ProgressChangedEventHandler(this.ChartLoading_ProgressChanged);
                this.backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.ChartLoaded);
            }
        }

        public DialogResult ShowChartProgressDialog(StringDictionaryEventArgs args)
        {
            this.StartTimer();
            // RunWorkerAsync throws on a busy worker, so a running worker is left alone and the
            // dialog just waits for that run to complete.
            if ((this.chartOptions != null) && !this.chartOptions.BackgroundWorker.IsBusy)
            {
                this.chartOptions.BackgroundWorker.RunWorkerAsync(args);
            }
            return this.ShowDialog();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            if (this.chartOptions != null)
            {
                // This only requests cancellation. The form stays open until the worker reports
                // completion through ChartLoaded.
                this.chartOptions.BackgroundWorker.CancelAsync();
            }
            this.localDialogResult = DialogResult.Cancel;
        }

        public void ChartLoading_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (this.InvokeRequired)
            {
                ProgressUpdater method = new ProgressUpdater(this.ChartLoading_ProgressChanged);
                this.Invoke(method, new object[] { sender, e });
            }
            else
            {
                try
                {
                    // The first progress report starts the marquee if it is not already running.
                    // Later reports do nothing because timerStarted is already set.
                    this.StartTimer();
                }
                catch
                {
                    MessageBox.Show(global::FTM.Shared.GlobalStrings.AnErrorHasOccurredTheOperationHasBeenCanceled);
                    this.backgroundWorker.CancelAsync();
                }
            }
        }

        public void StartTimer()
        {
            if (!this.timerStarted && (this.timerForProgress != null))
            {
                this.progressBar1.Style = ProgressBarStyle.Marquee;
                this.timerStarted = true;
                this.timerForProgress.Start();
            }
        }

        public void ChartLoaded(object sender, RunWorkerCompletedEventArgs e)
        {
            if (this.InvokeRequired)
            {
                ChartLoadedUpdater method = new ChartLoadedUpdater(this.ChartLoaded);
                this.Invoke(method, new object[] { sender, e });
            }
            else
            {
                this.StopTimer();
                this.backgroundWorker.ProgressChanged -= new ProgressChangedEventHandler(this.ChartLoading_ProgressChanged);
                this.backgroundWorker.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(this.ChartLoaded);
                // For example, a run that ends after Cancel was clicked gives Cancel, while a
                // normal run leaves localDialogResult at None and gives OK. Setting DialogResult
                // closes the modal form.
                base.DialogResult = (this.localDialogResult == DialogResult.None) ? DialogResult.OK : this.localDialogResult;
            }
        }

        public void StopTimer()
        {
            if (this.timerStarted && (this.timerForProgress != null))
            {
                this.timerStarted = false;
                this.timerForProgress.Stop();
            }
            // This runs whether or not the timer was running, so the bar always returns to the
            // block style at its minimum value.
            this.progressBar1.Style = ProgressBarStyle.Blocks;
            this.progressBar1.Value = this.progressBar1.Minimum;
        }

        private void timerProgress_Tick(object sender, EventArgs e)
        {
            // Each tick fills the bar to Maximum and forces a repaint.
            this.progressBar1.Value = this.progressBar1.Maximum;
            this.progressBar1.Invalidate();
        }

        private void ChartProgressDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            this.StopTimer();
            // After disposal the field is null, so later StartTimer or StopTimer calls skip the
            // timer and only touch the progress bar.
            this.timerForProgress.Dispose();
            this.timerForProgress = null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The Cancel button has no DialogResult and the control box is hidden, so the user has no
        /// button that dismisses the form. Only the result set in ChartLoaded closes it.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ChartProgressDialog));
            this.buttonCancel = new Button();
            this.progressBar1 = new ProgressBar();
            this.timerForProgress = new Timer(this.components);
            base.SuspendLayout();
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
            resources.ApplyResources(this.progressBar1, "progressBar1");
            this.progressBar1.Name = "progressBar1";
            this.timerForProgress.Tick += new EventHandler(this.timerProgress_Tick);
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ControlBox = false;
            base.Controls.Add(this.progressBar1);
            base.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            base.Name = "ChartProgressDialog";
            base.FormClosing += new FormClosingEventHandler(this.ChartProgressDialog_FormClosing);
            base.ResumeLayout(false);
        }

        /// <summary>
        /// Delegate types matching the two worker handlers, used with Invoke to move those calls
        /// onto the UI thread.
        /// </summary>
        private delegate void ChartLoadedUpdater(object sender, RunWorkerCompletedEventArgs e);

        private delegate void ProgressUpdater(object sender, ProgressChangedEventArgs e);
    }
}
