namespace FTM.UI.PublishModule.Views
{
    using DevExpress.XtraReports.UI;
    using FTM.Charting.Shared.Models;
    using FTM.Shared;
    using FTM.UI.Extra;
    using FTM.UI.PublishModule.Models.Reports;
    using FTM.UI.PublishModule.Reports;
    using TaldaTor.Shared.Interfaces;
    using Microsoft.Practices.CompositeUI.SmartParts;
    using System.Windows.Forms;
    using FTM.Media.Views;
    using FTM.UI.Common;

    /// <summary>
    /// Report View for TextItem Report
    /// </summary>
    /// <remarks>Hand modified, do not regenerate, breaks Story option panel</remarks>
    [SmartPart]
    public class TextItemReportView : BasePublishDetailsEditReportView
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        #region Constructors & Destructor

        /// <summary>
        /// Default Constructor
        /// </summary>
        public TextItemReportView()
        {
            this.bInitializing = true;
            this.InitializeComponent();



            ToolStripProfessionalRenderer toolStripRender = new ToolStripProfessionalRenderer(new BottomViewProfessionalColorTable());
            toolStripRender.RoundedEdges = false;
            // Restart button not needed
            this.btnRestart.Visible = false;

            this.bInitializing = false;
        }
        #endregion Constructors & Destructor


        #region Methods
        /// <summary>
        /// Method refeshes the UI View based on a change in the prefrence settings
        /// </summary>
        /// <param name="settings">changed user settings</param>

        public override void PreferencesChanged(ProgramSettingsInfoChanged.SettingsChanged settings)
        {
            if (_presenter != null)
            {
                if (((TextItemReportViewPresenter)this._presenter).IsReadOnly())
                {
                    this.Enabled = false;
                }
                else
                {
                    this.Enabled = true;
                }
            }
        }
        #endregion Methods

        #region Sub/Cross - Overrides

        /// <summary>
        /// Sets the presenter. Most of this is in the base class now /// CreateNewAttribute
        /// </summary>
        /// <value>The presenter.</value>
        [Microsoft.Practices.ObjectBuilder.CreateNew]
        public TextItemReportViewPresenter Presenter
        {
            set
            {
                this._presenter = value;
                this._presenter.View = this;
                this.InitOptionPanel();

                if (_presenter != null)
                {
                    if (((TextItemReportViewPresenter)this._presenter).IsReadOnly())
                    {
                        this.Enabled = false;
                    }
                    else
                    {
                        this.Enabled = true;
                    }
                }
            }
        }
        #endregion

        #region UI Helper methods
        /// <summary>
        /// Initialize the TEXT Story Option Panel.
        /// </summary>
        private void InitOptionPanel()
        {
            StoryOptionsPanel optionsPanel = ((TextItemReportViewPresenter)this._presenter).GetStoryOptionsPanel();
            optionsPanel.Dock = DockStyle.Fill;
            this.Controls.Add(optionsPanel);
        }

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TextItemReportView));
            this.SuspendLayout();
            // 
            // TextItemReportView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Name = "TextItemReportView";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
        }
        #endregion Designer generated code.
        #endregion Helper Methods
    }
}
