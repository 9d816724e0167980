using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace FTM.UI.Common
{
    /// <summary>
    /// This is a simple splash form that displays an image. To close the form, you must call
    /// <see cref="AllowToClose"/>, which forces the form to close as soon as all the messages
    /// have been displayed.
    /// </summary> 
    [ToolboxItem(false)]
    public class SplashForm : Form
    {
        /// <summary>
        /// Guards splashTextQueue so each enqueue and its semaphore release happen together, and so
        /// the worker's empty check and dequeue see the same queue.
        /// </summary>
        private object synchronisationObject = new object();
        private ManualResetEvent splashClosedEvent = new ManualResetEvent(false);
        private const int WS_EX_NO_ACTIVATE = 0x08000000;
        private bool allowToClose;

        private IContainer components;
        private BackgroundWorker backgroundWorker;
        private ProgressBar progressBar;
        private Label labelStatus;
        private PictureBox pictureBox;
        private Label labelCopyright;

        public Image SplashImage
        {
            get
            {
                return pictureBox.Image;
            }
            set
            {
                pictureBox.Image = value;
            }
        }

        public ProgressBar ProgressBar
        {
            get
            {
                return progressBar;
            }
        }

        /// <summary>
        /// Gets the wait handle that will be set when the form has finished closing.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public WaitHandle SplashClosedWaitHandle
        {
            get
            {
                return splashClosedEvent;
            }
        }

        /// <summary>
        /// Starts at zero, so the worker blocks until the first status text or AllowToClose. Each
        /// enqueue adds one count, and AllowToClose adds one more so the worker wakes to see the
        /// close flag even when the queue is empty.
        /// </summary>
        private Semaphore splashItemsSemaphore = new Semaphore(0, int.MaxValue);
        private Queue<SplashStatusTextItem> splashTextQueue = new Queue<SplashStatusTextItem>();

        /// <summary>
        /// Initialises a new instance of <see cref="SplashForm"/> that displays an image in <see cref="SplashImage"/>
        /// from an embedded resource.
        /// </summary>
        public SplashForm()
        {
            InitializeComponent();

            labelStatus.BackColor = Color.FromArgb(56, 70, 130);
            labelStatus.ForeColor = Color.White;
            // Replaces the designer colours, which are a transparent status label on a white form.
            BackColor = Color.FromArgb(97, 87, 67);
        }

        /// <summary>
        /// So that the Parent form on the MainForm does not lose focus when the splash form is shown,
        /// override the CreateParams and add the WS_EX_NO_ACTIVATE extended style.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams createParams = base.CreateParams;
                // This extended style keeps the splash from taking activation when it is shown, as
                // ShowWithoutActivation does.
                createParams.ExStyle |= WS_EX_NO_ACTIVATE;
                return createParams;
            }
        }

        /// <summary>
        /// Called when the parent form is closing, displays any remaining text and closes the splash form.
        /// </summary>
        public void AllowToClose()
        {
            allowToClose = true;
            // The extra count wakes the worker, which still shows every queued item before it
            // exits.
            splashItemsSemaphore.Release();
        }

        /// <summary>
        /// Returns true if the form has been closed.
        /// </summary>
        public bool IsFormClosed { get; private set; }

        /// <summary>
        /// Adds a new text item to the splash form as a <see cref="SplashStatusTextItem"/> with no
        /// <see cref="TimeSpan"/> set.
        /// </summary>
        /// <param name="text">The text to display.</param>
        public void EnqueueStatusText(string text)
        {
            // Text enqueued after AllowToClose is dropped, because the worker may already have
            // exited and would never show it.
            if (allowToClose)
            {
                return;
            }

            lock (synchronisationObject)
            {
                splashTextQueue.Enqueue(new SplashStatusTextItem(text));
                splashItemsSemaphore.Release();
            }
        }

        /// <summary>
        /// Adds a new text item to the splash form as a <see cref="SplashStatusTextItem"/> with a
        /// <see cref="TimeSpan"/> set.
        /// </summary>
        /// <param name="text">The text to display.</param>
        /// <param name="minimumTimeToDisplayInMilliseconds">The minimum time to display this item before
        /// starting to display the next one.</param>
        public void EnqueueStatusText(string text, int minimumTimeToDisplayInMilliseconds)
        {
            if (allowToClose)
            {
                return;
            }

            lock (synchronisationObject)
            {
                // For example, 1500 gives 1.5 seconds. Zero or a negative value means no minimum
                // wait.
                splashTextQueue.Enqueue(new SplashStatusTextItem(text, new TimeSpan(0, 0, 0, 0,
                    minimumTimeToDisplayInMilliseconds)));
                splashItemsSemaphore.Release();
            }
        }

        /// <summary>
        /// Called when the SplashForm is loaded, ensures that the background worker starts running.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            if (!DesignMode)
            {
                // BackgroundWorker captures the UI synchronisation context here, so
                // ProgressChanged runs on the UI thread.
                backgroundWorker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Called when the form is closed and sets the wait handle to true.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // Set before the base call so FormClosed handlers already see true.
            IsFormClosed = true;
            base.OnFormClosed(e);

            // RunWorkerCompleted also sets this. Whichever comes first releases waiters, and a
            // second Set has no effect.
            splashClosedEvent.Set();
        }

        /// <summary>
        /// Runs on a worker thread and makes one pass per semaphore count. It exits only once
        /// closing is allowed and the queue is empty.
        /// </summary>
        private void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            while (true)
            {
                // Lock until a new SplashStatusTextItem gets added by main thread.
                splashItemsSemaphore.WaitOne();
                SplashStatusTextItem spashStatusTextItem = null;

                lock (synchronisationObject)
                {
                    if (allowToClose && splashTextQueue.Count == 0)
                    {
                        break;
                    }

                    // The queue cannot be empty here while closing is not allowed, because each
                    // count was released together with an item.
                    spashStatusTextItem = splashTextQueue.Dequeue();
                }

                // The label update is marshalled to the UI thread. The sleep below stays on the
                // worker thread, so the form keeps painting.
                backgroundWorker.ReportProgress(0, spashStatusTextItem);

                if (spashStatusTextItem.MinimumTimeSpanDisplayed > TimeSpan.Zero)
                {
                    Thread.Sleep(spashStatusTextItem.MinimumTimeSpanDisplayed);
                }
            }
        }

        private void backgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            SplashStatusTextItem spashStatusTextItem = (SplashStatusTextItem)e.UserState;
            labelStatus.Text = spashStatusTextItem.Text;
        }

        private void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Closes the form and sets the handle when the worker exits, after the last item's
            // minimum display time has passed.
            Close();
            splashClosedEvent.Set();
        }

        private void SplashForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The user may not close the form until it is allowed to close.
            if (e.CloseReason == CloseReason.UserClosing && !allowToClose)
            {
                // Only user-initiated closes are blocked. Close() from code and system shutdown
                // still go ahead.
                e.Cancel = true;
            }
        }

        protected override bool ShowWithoutActivation
        {
            get { return true; }
        }

        /// <summary>
        /// Processes a command key.
        /// </summary>
        /// <param name="msg">The Message, passed by reference, that represents the window message to process.</param>
        /// <param name="keyData">One of the values of Keys that represents the key to process.</param>
        /// <returns>If the character was processed by the control, true; otherwise, false.</returns>
        /// <remarks>
        /// This implementation intercepts ALT+F4 so that the user cannot close the splash form.
        /// </remarks>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            bool processed = false;

            // The mask test also passes when Shift or Ctrl is held with Alt+F4.
            if ((keyData & (Keys.F4 | Keys.Alt)) == (Keys.F4 | Keys.Alt) )
            {
                // ALT+F4 pressed; swallow it.
                processed = true;
            }
            else
            {
                processed = base.ProcessCmdKey(ref msg, keyData);
            }

            return processed;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SplashForm));
            this.backgroundWorker = new BackgroundWorker();
            this.progressBar = new ProgressBar();
            this.labelStatus = new Label();
            this.pictureBox = new PictureBox();
            this.labelCopyright = new Label();
            ((ISupportInitialize)(this.pictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // backgroundWorker
            // 
            this.backgroundWorker.WorkerReportsProgress = true;
            this.backgroundWorker.DoWork += new DoWorkEventHandler(this.backgroundWorker_DoWork);
            this.backgroundWorker.ProgressChanged += new ProgressChangedEventHandler(this.backgroundWorker_ProgressChanged);
            this.backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.backgroundWorker_RunWorkerCompleted);
            // 
            // progressBar
            // 
            resources.ApplyResources(this.progressBar, "progressBar");
            this.progressBar.MarqueeAnimationSpeed = 16;
            this.progressBar.Name = "progressBar";
            this.progressBar.Style = ProgressBarStyle.Marquee;
            // 
            // labelStatus
            // 
            resources.ApplyResources(this.labelStatus, "labelStatus");
            this.labelStatus.AutoEllipsis = true;
            this.labelStatus.BackColor = Color.Transparent;
            this.labelStatus.ForeColor = Color.White;
            this.labelStatus.Name = "labelStatus";
            // 
            // pictureBox
            // 
            resources.ApplyResources(this.pictureBox, "pictureBox");
            this.pictureBox.Name = "pictureBox";
            this.pictureBox.TabStop = false;
            // 
            // labelCopyright
            // 
            resources.ApplyResources(this.labelCopyright, "labelCopyright");
            this.labelCopyright.AutoEllipsis = true;
            this.labelCopyright.BackColor = Color.White;
            this.labelCopyright.ForeColor = Color.DimGray;
            this.labelCopyright.Name = "labelCopyright";
            // 
            // SplashForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = Color.White;
            this.ControlBox = false;
            this.Controls.Add(this.labelCopyright);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.labelStatus);
            this.Controls.Add(this.pictureBox);
            this.FormBorderStyle = FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SplashForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = SizeGripStyle.Hide;
            this.FormClosing += new FormClosingEventHandler(this.SplashForm_FormClosing);
            ((ISupportInitialize)(this.pictureBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }

}
