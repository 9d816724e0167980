/*
 * Searches for a file by name on a BackgroundWorker while showing a message with Browse and Cancel
 * buttons, then closes itself with a result. OnShown starts the worker and pumps messages with
 * Application.DoEvents until it finishes, so button clicks still reach CancelSearch. The
 * completion handler replaces Filename with the search result unless the work was cancelled.
 * DialogResult becomes OK only when Filename then names an existing file. Otherwise it stays
 * Retry, or the No or Cancel set by the clicked button.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.ComponentModel;

namespace FTM.UI.Common
{
    /// <summary>
    /// SearchingForDialog
    /// </summary>
    [ToolboxItem(false)]
    public class SearchingForDialog : Form
    {
        #region CONSTRUCTORS !

        /// <summary>
        /// SearchingForDialog Constructor
        /// </summary>
        public SearchingForDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// SearchingForDialog Constructor
        /// </summary>
        /// <param name="filename"></param>
        public SearchingForDialog(string filename)
            : this()
        {
            // Holds the name to search for until a completed search replaces it with FindFile's
            // result.
            Filename = filename;
            textBoxSearchInfo.Text = Shared.GlobalStrings.SearchForDialogSentence + filename + Shared.GlobalStrings.SearchForDialogSentenceB;
            // Select(0, 0) clears the text box's initial selection so the message is not shown
            // highlighted.
            textBoxSearchInfo.Select(0, 0);
        }

        #endregion !CONSTRUCTORS

        #region VARIABLES !

        /// <summary>
        /// Created on the worker thread in DoWork and null before that, so CancelSearch checks for
        /// null before flagging it.
        /// </summary>
        private Shared.SearchManager searchManager = null;

        private IContainer components = null;
        private TextBox textBoxSearchInfo;
        private Button btnBrowse;
        private Button btnCancel;
        private PictureBox pictureBox1;
        private BackgroundWorker backgroundWorker;

        #endregion !VARIABLES

        #region EVENTS

        /// <summary>
        /// OnShown
        /// </summary>
        /// <param name="args"></param>
        protected override void OnShown(EventArgs args)
        {
            base.OnShown(args);

            // Retry is the result left when the search ends without an existing file and no button
            // has changed it.
            this.DialogResult = DialogResult.Retry;

            backgroundWorker.RunWorkerAsync();

            // OnShown does not return until the worker stops. RunWorkerCompleted runs on this
            // thread during a DoEvents call, so Filename is updated by the time the loop ends.
            while (backgroundWorker.IsBusy)
            {
                Application.DoEvents();
            }

            if (!String.IsNullOrEmpty(Filename) && File.Exists(Filename))
            {
                this.DialogResult = DialogResult.OK;
            }

            Close();
        }

        #endregion !EVENTS!

        #region METHODS !
        /// <summary>
        /// Dispose
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Cancels a still-running search before the components are disposed.
            CancelSearch();

            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Cancels the search process by sending a cancel 
        /// call to the searchManager and background worker
        /// </summary>
        private void CancelSearch()
        {
            if (backgroundWorker.IsBusy)
            {
                backgroundWorker.CancelAsync();

                if (searchManager != null)
                {
                    // CancelAsync only raises CancellationPending, which DoWork reads after
                    // FindFile returns. Setting the manager's own flag is the only signal here
                    // aimed at the search still in progress.
                    this.searchManager.CancelSearch = true;
                }
            }

            // SearchCancelled is set even when no search is running, for example on Dispose after
            // the search has finished.
            SearchCancelled = true;
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SearchingForDialog));
            this.textBoxSearchInfo = new TextBox();
            this.btnBrowse = new Button();
            this.btnCancel = new Button();
            this.pictureBox1 = new PictureBox();
            this.backgroundWorker = new BackgroundWorker();
            ((ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // textBoxSearchInfo
            // 
            resources.ApplyResources(this.textBoxSearchInfo, "textBoxSearchInfo");
            this.textBoxSearchInfo.BackColor = SystemColors.Control;
            this.textBoxSearchInfo.BorderStyle = BorderStyle.None;
            this.textBoxSearchInfo.CausesValidation = false;
            this.textBoxSearchInfo.Cursor = Cursors.Arrow;
            this.textBoxSearchInfo.Name = "textBoxSearchInfo";
            // 
            // btnBrowse
            // 
            resources.ApplyResources(this.btnBrowse, "btnBrowse");
            this.btnBrowse.DialogResult = DialogResult.No;
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new EventHandler(this.btnBrowse_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // backgroundWorker
            // 
            this.backgroundWorker.WorkerSupportsCancellation = true;
            this.backgroundWorker.DoWork += new DoWorkEventHandler(this.backgroundWorker_DoWork);
            this.backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.backgroundWorker_RunWorkerCompleted);
            // 
            // SearchingForDialog
            // 
            this.AcceptButton = this.btnBrowse;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ControlBox = false;
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnBrowse);
            this.Controls.Add(this.textBoxSearchInfo);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SearchingForDialog";
            this.ShowIcon = false;
            ((ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion !METHODS!

        #region PROPERTIES !

        ///<summary>
        /// Path to found file
        /// </summary>
        public string Filename { get; private set; }

        /// <summary>
        /// Determines if the user decided to cancel their file search..
        /// </summary>
        public bool SearchCancelled { get; private set; }

        #endregion PROPERTIES

        #region WORKER METHODS ! 

        private void btnBrowse_Click(object sender, EventArgs args)
        {
            // Browse and Cancel both cancel the search; they differ only in the DialogResult their
            // buttons assign (No or Cancel).
            CancelSearch();
        }

        private void btnCancel_Click(object sender, EventArgs args)
        {
            CancelSearch();
        }

        private void backgroundWorker_DoWork(object sender, DoWorkEventArgs args)
        {
            this.searchManager = new Shared.SearchManager();

            args.Result = this.searchManager.FindFile(Filename);
            // Marking the work as cancelled makes RunWorkerCompleted leave Filename as it was
            // instead of copying in the result.
            args.Cancel = backgroundWorker.CancellationPending;
        }

        private void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs args)
        {
            if (!args.Cancelled && args.Error == null)
            {
                Filename = args.Result.ToString();
            }
        }

        #endregion WORKER METHODS
    }
}
