/*
 * Hosts one edit control handed over by its presenter inside a caption panel, with a two-button
 * tool strip beside it. The presenter is injected through the Presenter setter, which gives it a
 * back-reference so it can call SetEditControl through the view interface. SetEditControl replaces
 * the panel's content and sets the caption to the report type followed by the shared
 * publish-options text. Colours are taken from the shared settings at construction and applied
 * again when a preferences change carries the TabVisibility flag. Disposing the view also disposes
 * its presenter.
 */
namespace FTM.UI.PublishModule.Views
{
	using System.Windows.Forms;
    using System.ComponentModel;
    using Microsoft.Practices.CompositeUI.SmartParts;
    using FTM.UI.Common;
    using FTM.UI.PublishModule.Properties;
    using FTM.Charting.Shared.Containers;
    using Microsoft.Practices.ObjectBuilder;
    using FTM.UI.PublishModule.Models.ChartOptions;
    using FTM.Charting.Shared.Containers.EventArgs;
    using FTM.Shared;

	/// <summary>
	/// Summary for PublishDetailsEditView.
	/// </summary>
	[ToolboxItem(false) , SmartPart]
    public class PublishDetailsEditView : UserControl, IPublishDetailsEditView
	{

        #region Private Instance Variables
        /// <summary>
        /// Set only through the injected Presenter property, and disposed together with this view.
        /// </summary>
        PublishDetailsEditViewPresenter             _presenter;

        #endregion Private Instance Variables

        #region Protected Controls
        // the caption panel for the edit section
        private System.Windows.Forms.Panel panelEditView;
        private FTM.Shared.Controls.ToolStripEx toolStripExMain;
        private ToolStripButton toolStripButtonChartOptions;
        private ToolStripButton toolStripButtonPersonMediaOptions;
        private CaptionPanel captionPanel1;
        #endregion Protected Controls

        #region Public Accessors
        #endregion Public Accessors

        #region Constructors and Destructor
        public PublishDetailsEditView()
		{
            InitializeComponent();
            // Images are assigned after InitializeComponent so they replace anything the resource
            // file applied to the buttons.
            this.toolStripButtonChartOptions.Image = GlobalResources.publish;
            this.toolStripButtonPersonMediaOptions.Image = GlobalResources.rpane_artifacts;
            this.toolStripExMain.Renderer = new NavStripRenderer();
            // Must run after InitializeComponent: it overwrites the fixed caption-panel colours
            // that the designer code sets.
            SetDisplayColors();
        }
        #endregion Constructors and Destructor

        #region IPublishDetailsEditView Interface Methods
        
        void IPublishDetailsEditView.PreferencesChanged(ProgramSettingsInfoChanged.SettingsChanged info)
		{
			// A bitmask test: the view is recoloured only when the TabVisibility bit is set, even
			// if other bits are set too, and all other change notifications are ignored.
			if((info & ProgramSettingsInfoChanged.SettingsChanged.TabVisibility) != 0)
			{
                this.SetDisplayColors();
			}
		}

        /// <summary>
        /// Reads the current settings on every call, so calling it again picks up a changed palette
        /// without recreating the control.
        /// </summary>
        private void SetDisplayColors()
        {
            BackColor = FTM.Shared.Settings.Default.ControlLightColor;
            captionPanel1.BackColor = FTM.Shared.Settings.Default.ControlLightColor;
            captionPanel1.BorderColor = FTM.Shared.Settings.Default.ControlDarkDarkColor;
            captionPanel1.CaptionGradientBegin = FTM.Shared.Settings.Default.ControlDarkColor;
            captionPanel1.CaptionGradientEnd = FTM.Shared.Settings.Default.ControlDarkDarkColor;
        }

        /// <summary>
        /// ObjectBuilder creates a new presenter for this view, and the setter hands it this view;
        /// assigning null would throw when the View property is set.
        /// </summary>
        [CreateNew]
		public PublishDetailsEditViewPresenter Presenter
		{
			set
			{
                _presenter = value;
				_presenter.View = this;
			}
		}

        // called by the presenter
        void IPublishDetailsEditView.SetEditControl(UserControl editControl, string reportType)
        {
            this.Cursor = Cursors.WaitCursor;
            // The previous edit control is only removed from the panel, not disposed, so whoever
            // created it still owns it.
            this.panelEditView.Controls.Clear();
            // The caption is cleared first, so a null editControl leaves an empty panel with a
            // blank caption.
            this.captionPanel1.CaptionText = "";
            if (editControl != null)
            {
                // Fill docking makes the edit control take up the whole panel, whatever size it
                // was designed at.
                editControl.Dock = System.Windows.Forms.DockStyle.Fill;
                editControl.Location = new System.Drawing.Point(0, 0);
                this.panelEditView.Controls.Add(editControl);
                this.panelEditView.Visible = true;
                editControl.Visible = true;
                // For example, reportType "Descendant" gives the caption "Descendant " followed by
                // the localized PublishOptions text.
                this.SetCaptionText(reportType + " " + FTM.Shared.GlobalStrings.PublishOptions);
            }
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// If setting the caption throws, the old caption is restored and the exception is
        /// swallowed.
        /// </summary>
        public void SetCaptionText(string captionText)
        {
            string oldCaptionText = captionPanel1.CaptionText;
            try
            {
                captionPanel1.CaptionText = captionText;
            }
            catch
            {
                captionPanel1.CaptionText = oldCaptionText;
            }
        }

        void IPublishDetailsEditView.ReceiveFocus()
        {
            // Starts from the caption panel's first child and moves forward through tab stops,
            // including nested controls and wrapping around. The designer adds panelEditView, so
            // Controls[0] is present.
            this.SelectNextControl(this.captionPanel1.Controls[0], true, true, true , true);
        }

        void IPublishDetailsEditView.ShowPreview()
        {
            // Shows only the edit panel; the caption and the tool strip stay as they are.
            this.panelEditView.Visible = true;
        }

        void IPublishDetailsEditView.HidePreview()
        {
            this.panelEditView.Visible = false;
        }
        #endregion IPublishDetailsEditView Interface Methods

        #region Protected and Private Methods

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
		{
			// The presenter and the designer components are released only on an explicit Dispose,
			// never during finalization.
			if( disposing )
			{
				if (this._presenter != null)
					this._presenter.Dispose();
				if (components != null) 
					components.Dispose();
			}
			base.Dispose(disposing);
		}
        #endregion Protected and Private Methods

        #region Event Handlers

        #endregion Event Handlers
        #region Designer generated code
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PublishDetailsEditView));
            this.panelEditView = new System.Windows.Forms.Panel();
            this.toolStripExMain = new FTM.Shared.Controls.ToolStripEx();
            this.toolStripButtonChartOptions = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonPersonMediaOptions = new System.Windows.Forms.ToolStripButton();
            this.captionPanel1 = new FTM.UI.Common.CaptionPanel();
            this.toolStripExMain.SuspendLayout();
            this.captionPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelEditView
            // 
            resources.ApplyResources(this.panelEditView, "panelEditView");
            this.panelEditView.Name = "panelEditView";
            // 
            // toolStripExMain
            // 
            this.toolStripExMain.ClickThrough = false;
            this.toolStripExMain.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripExMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonChartOptions,
            this.toolStripButtonPersonMediaOptions});
            this.toolStripExMain.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Flow;
            resources.ApplyResources(this.toolStripExMain, "toolStripExMain");
            this.toolStripExMain.Name = "toolStripExMain";
            this.toolStripExMain.SuppressHighlighting = true;
            // 
            // toolStripButtonChartOptions
            // 
            this.toolStripButtonChartOptions.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonChartOptions, "toolStripButtonChartOptions");
            this.toolStripButtonChartOptions.Margin = new System.Windows.Forms.Padding(2, 1, 0, 2);
            this.toolStripButtonChartOptions.Name = "toolStripButtonChartOptions";
            this.toolStripButtonChartOptions.Padding = new System.Windows.Forms.Padding(5, 2, 5, 2);
            // 
            // toolStripButtonPersonMediaOptions
            // 
            this.toolStripButtonPersonMediaOptions.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonPersonMediaOptions, "toolStripButtonPersonMediaOptions");
            this.toolStripButtonPersonMediaOptions.Name = "toolStripButtonPersonMediaOptions";
            this.toolStripButtonPersonMediaOptions.Padding = new System.Windows.Forms.Padding(5, 2, 5, 2);
            // 
            // captionPanel1
            // 
            this.captionPanel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(242)))), ((int)(((byte)(245)))), ((int)(((byte)(249)))));
            this.captionPanel1.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(158)))), ((int)(((byte)(178)))), ((int)(((byte)(201)))));
            this.captionPanel1.BorderRoundedBottom = false;
            this.captionPanel1.BorderRoundedTop = true;
            this.captionPanel1.CaptionFont = null;
            this.captionPanel1.CaptionGradientBegin = System.Drawing.Color.FromArgb(((int)(((byte)(158)))), ((int)(((byte)(178)))), ((int)(((byte)(201)))));
            this.captionPanel1.CaptionGradientEnd = System.Drawing.Color.FromArgb(((int)(((byte)(96)))), ((int)(((byte)(116)))), ((int)(((byte)(160)))));
            this.captionPanel1.CaptionGradientPaint = false;
            this.captionPanel1.CaptionHeight = 27;
            this.captionPanel1.CaptionTextWidth = -1;
            this.captionPanel1.CaptionVisible = true;
            this.captionPanel1.Controls.Add(this.panelEditView);
            resources.ApplyResources(this.captionPanel1, "captionPanel1");
            this.captionPanel1.Name = "captionPanel1";
            this.captionPanel1.PanelGradientPaint = false;
            // 
            // PublishDetailsEditView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.toolStripExMain);
            this.Controls.Add(this.captionPanel1);
            this.Name = "PublishDetailsEditView";
            this.toolStripExMain.ResumeLayout(false);
            this.toolStripExMain.PerformLayout();
            this.captionPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion Designer generated code

    }
}
