/*
 * Shows a read-only story transcript for one media item and greys the panel out when there is
 * none. The presenter must be assigned first: its setter links the presenter back to this view and
 * refreshes. Setting MediaItem stores the item on the presenter and refreshes again. UpdateView
 * takes the transcript from the presenter's TapFile. Background colours are applied on load and
 * again when a settings change carries the ThemeColors flag.
 */
namespace FTM.Media.Views
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    using Microsoft.Practices.CompositeUI.EventBroker;
    using Microsoft.Practices.CompositeUI.SmartParts;
    using Microsoft.Practices.ObjectBuilder;

    using TaldaTor.Shared.Interfaces;

    using FTM.Shared;
    using FTM.UI.Common;
    using Settings = FTM.Shared.Settings;

    /// <summary>
    /// ToolboxItem(false) keeps the control out of the designer toolbox, and SmartPart marks it as
    /// a view for the Composite UI Application Block.
    /// </summary>
    [ToolboxItem(false)]
    [SmartPart]
    public class MediaDetailsAlbumWalkTranscriptView : UserControl, IMediaDetailsAlbumWalkTranscriptView
    {
        /// <summary>
        /// Presenter for this view.
        /// </summary>
        private MediaDetailsAlbumWalkTranscriptViewPresenter _viewPresenter;

        /// <summary>
        /// Designer container.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// These controls are built in InitializeComponent: the outer panel holds the transcript
        /// text box and _alignPanel1, and _alignPanel1 holds the caption label.
        /// </summary>
        private Panel _albumWalkSpotTranscriptPanel;
        private TextBox _textBoxTranscript;
        private Panel _alignPanel1;
        private Label _labelTranscript;

        /// <summary>
        /// Occurs when the transcript is changed.
        /// </summary>
        public event EventHandler TextChanged;

        /// <summary>
        /// Gets or sets a value indicating whether theme colors should be used to set the background color.
        /// </summary>
        public bool UseThemeColors { get; set; } = true;

        /// <summary>
        /// Initializes a new instance of <see cref="MediaDetailsAlbumWalkTranscriptView"/>.
        /// </summary>
        public MediaDetailsAlbumWalkTranscriptView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the view's presenter.
        /// </summary>
        [CreateNew]
        public MediaDetailsAlbumWalkTranscriptViewPresenter Presenter
        {
            set
            {
                this._viewPresenter = value;
                // The back-reference lets the presenter forward settings changes to
                // PreferencesChanged.
                this._viewPresenter.View = this;

                // Refreshes straight away so the control state matches whatever media the
                // presenter already holds.
                this.UpdateView();
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="IMedia"/> for this view.
        /// </summary>
        public IMedia MediaItem
        {
            // Both accessors go through _viewPresenter, so the Presenter property has to be set
            // before MediaItem is read or written.
            get => this._viewPresenter.Media;
            set
            {
                this._viewPresenter.Media = value;
                this.UpdateView();
            }
        }

        /// <summary>
        /// Updates the view with the data from the <see cref="IMedia"/>.
        /// </summary>
        private void UpdateView()
        {
            // A missing tap file or a null transcript becomes an empty string. A whitespace-only
            // transcript such as "   " also counts as none, which disables the controls and clears
            // the box.
            var storyTranscript = this._viewPresenter.TapFile?.GetStoryTranscript() ?? string.Empty;
            if (string.IsNullOrWhiteSpace(storyTranscript))
            {
                this.UpdateControlState(false);
                this._textBoxTranscript.Text = string.Empty;
                return;
            }

            this.UpdateControlState(true);
            this._textBoxTranscript.Text = storyTranscript;
        }

        /// <summary>
        /// Apply changes to user settings.
        /// </summary>
        /// <param name="info">Parameters that have been changed.</param>
        public void PreferencesChanged(ProgramSettingsInfoChanged.SettingsChanged info)
        {
            // Only the ThemeColors flag triggers a recolour. A value of ThemeColors combined with
            // other flags still recolours, while other flags on their own are ignored.
            if (((Enum)info).HasFlag(ProgramSettingsInfoChanged.SettingsChanged.ThemeColors))
            {
                this.SetDisplayColors();
            }
        }

        /// <inheritdoc />
        protected override void OnLoad(EventArgs e)
        {
            // Colours are set before base.OnLoad raises the Load event, so Load handlers already
            // see the final background.
            this.SetDisplayColors();
            base.OnLoad(e);
        }

        /// <summary>
        /// Updates enabled state of controls.
        /// </summary>
        /// <param name="enabled">Determines if the controls will be enabled.</param>
        private void UpdateControlState(bool enabled)
        {
            this._albumWalkSpotTranscriptPanel.Enabled = enabled;
            this._textBoxTranscript.Enabled = enabled;
        }

        /// <summary>
        /// Sets this view's visual properties.
        /// </summary>
        private void SetDisplayColors()
        {
            // UseThemeColors is true by default. If it is changed after load, the new colour only
            // shows on the next SetDisplayColors call.
            var backgroundColor = this.UseThemeColors ? Settings.Default.ControlLightColor : Color.White;

            this.BackColor = backgroundColor;
            this._albumWalkSpotTranscriptPanel.BackColor = backgroundColor;
        }

        /// <inheritdoc />
        protected override void Dispose(Boolean disposing)
        {
            // Each owned object is disposed at most once, because its field is set to null
            // afterwards and a repeated Dispose skips it.
            if (disposing)
            {
                if (this._viewPresenter != null)
                {
                    this._viewPresenter.Dispose();
                    this._viewPresenter = null;
                }

                if (this.components != null)
                {
                    this.components.Dispose();
                    this.components = null;
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out the child controls.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(MediaDetailsAlbumWalkTranscriptView));
            this._albumWalkSpotTranscriptPanel = new Panel();
            this._textBoxTranscript = new TextBox();
            this._alignPanel1 = new Panel();
            this._labelTranscript = new Label();
            this._albumWalkSpotTranscriptPanel.SuspendLayout();
            this._alignPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // _albumWalkSpotTranscriptPanel
            // 
            this._albumWalkSpotTranscriptPanel.BackColor = SystemColors.Control;
            this._albumWalkSpotTranscriptPanel.Controls.Add(this._textBoxTranscript);
            this._albumWalkSpotTranscriptPanel.Controls.Add(this._alignPanel1);
            resources.ApplyResources(this._albumWalkSpotTranscriptPanel, "_albumWalkSpotTranscriptPanel");
            this._albumWalkSpotTranscriptPanel.Name = "_albumWalkSpotTranscriptPanel";
            // 
            // _textBoxTranscript
            // 
            resources.ApplyResources(this._textBoxTranscript, "_textBoxTranscript");
            this._textBoxTranscript.HideSelection = false;
            this._textBoxTranscript.Name = "_textBoxTranscript";
            this._textBoxTranscript.ReadOnly = true;
            // 
            // _alignPanel1
            // 
            this._alignPanel1.Controls.Add(this._labelTranscript);
            resources.ApplyResources(this._alignPanel1, "_alignPanel1");
            this._alignPanel1.Name = "_alignPanel1";
            // 
            // _labelTranscript
            // 
            resources.ApplyResources(this._labelTranscript, "_labelTranscript");
            this._labelTranscript.Name = "_labelTranscript";
            // 
            // MediaDetailsAlbumWalkTranscriptView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this._albumWalkSpotTranscriptPanel);
            this.Name = "MediaDetailsAlbumWalkTranscriptView";
            this._albumWalkSpotTranscriptPanel.ResumeLayout(false);
            this._albumWalkSpotTranscriptPanel.PerformLayout();
            this._alignPanel1.ResumeLayout(false);
            this._alignPanel1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
