namespace FTM.UI.PublishModule.Views
{
    using FTM.UI.PublishModule.Reports;

    /// <summary>
    /// Report View for TOC Report
    /// </summary>
    public class TableOfContentsReportView : BaseBookIndexReportView
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;


        #region Constructors & Destructor
        /// <summary>
        /// Default Constructor
        /// </summary>
        public TableOfContentsReportView()
        {
            this.bInitializing = true;
            this.InitializeComponent();
            this.bInitializing = false;
        }
        #endregion Constructors & Destructor

        #region Sub/Cross - Overrides

        /// <summary>
        /// Sets the presenter. Most of this is in the base class now /// CreateNewAttribute
        /// </summary>
        /// <value>The presenter.</value>
        [Microsoft.Practices.ObjectBuilder.CreateNew]
        public TableOfContentsReportViewPresenter Presenter
        {
            set
            {
                this._presenter = value;
                this._presenter.View = this;
            }
        }
        #endregion Sub/Cross Overrides

        #region Helper Methods

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        /// <remarks>
        /// This can only be modified with the designer.
        /// </remarks>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // TableOfContentsReportView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Name = "TableOfContentsReportView";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion Designer generated code.

        #endregion Helper Methods
    }
}
