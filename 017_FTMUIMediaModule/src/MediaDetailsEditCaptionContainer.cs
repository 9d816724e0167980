/*
 * Wraps the media edit view in a captioned panel and recolors that panel from the program's color
 * settings. The presenter, injected through the Presenter setter, supplies the edit view, which is
 * added to the panel when the control loads. Settings changes arrive from the presenter through
 * PreferencesChanged.
 */
using System;
using FTM.Shared;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;

namespace FTM.UI.MediaModule
{
    [SmartPart, System.ComponentModel.ToolboxItem(false)]
    public class MediaDetailsEditCaptionContainer : System.Windows.Forms.UserControl, IMediaDetailsEditCaptionContainer
    {
        private MediaDetailsEditMediaView _editMediaView;
        private MediaDetailsEditCaptionContainerPresenter _presenter;

        public MediaDetailsEditCaptionContainer()
        {
            InitializeComponent();
            SetDisplayColors();
        }

        void IMediaDetailsEditCaptionContainer.PreferencesChanged(FTM.UI.Common.ProgramSettingsInfoChanged.SettingsChanged info)
        {
            // Repaints only when the ColorScheme flag is among the changed settings.
            if ((info & FTM.UI.Common.ProgramSettingsInfoChanged.SettingsChanged.ColorScheme) ==
                FTM.UI.Common.ProgramSettingsInfoChanged.SettingsChanged.ColorScheme)
            {
                SetDisplayColors();
            }
        }

        /// <summary>
        /// Maps the settings colors onto the control and its caption panel; both the constructor
        /// and PreferencesChanged call it.
        /// </summary>
        private void SetDisplayColors()
        {
            BackColor = Settings.Default.ControlLightColor;
            ArtifactsEditCaptionContainer.BackColor = Settings.Default.ControlColor;
            ArtifactsEditCaptionContainer.BorderColor = Settings.Default.GrayTextColor;
            ArtifactsEditCaptionContainer.CaptionGradientBegin = Settings.Default.ControlDarkColor;
            ArtifactsEditCaptionContainer.CaptionGradientEnd = Settings.Default.ControlDarkDarkColor;
        }

        private void AddEditArtifactView()
        {
            // The presenter caches the view, so repeated calls return the same instance; a null
            // result adds nothing.
            _editMediaView = _presenter.CreateEditMediaView();
            if (_editMediaView != null)
            {
                ArtifactsEditCaptionContainer.Controls.Add(_editMediaView);
                // A y of 27 matches the panel's CaptionHeight of 27, which places the view just
                // under the caption bar.
                _editMediaView.Location = new System.Drawing.Point(0, 27);
            }
        }

        [CreateNew]
        public MediaDetailsEditCaptionContainerPresenter Presenter
        {
            set
            {
                _presenter = value;
                _presenter.View = this;
            }
        }

        /// <summary>
        /// Runs on Load, so the Presenter must already be set, because AddEditArtifactView uses it.
        /// </summary>
        private void ArtifactDetailsEditCaptionContainer_Load(object sender, EventArgs e)
        {
            AddEditArtifactView();
        }

        #region Component Designer generated code
        private System.ComponentModel.IContainer components;
        private FTM.UI.Common.CaptionPanel ArtifactsEditCaptionContainer;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_presenter != null)
                {
                    // The presenter is disposed together with the control.
                    _presenter.Dispose();
                }

                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MediaDetailsEditCaptionContainer));
            this.ArtifactsEditCaptionContainer = new FTM.UI.Common.CaptionPanel();
            this.SuspendLayout();
            // 
            // ArtifactsEditCaptionContainer
            // 
            this.ArtifactsEditCaptionContainer.BackColor = System.Drawing.Color.FromArgb(242, 245, 249);
            this.ArtifactsEditCaptionContainer.BorderColor = System.Drawing.Color.FromArgb(158, 178, 201);
            this.ArtifactsEditCaptionContainer.BorderRoundedBottom = false;
            this.ArtifactsEditCaptionContainer.BorderRoundedTop = true;
            this.ArtifactsEditCaptionContainer.CaptionFont = null;
            this.ArtifactsEditCaptionContainer.CaptionGradientBegin = System.Drawing.Color.FromArgb(158, 178, 201);
            this.ArtifactsEditCaptionContainer.CaptionGradientEnd = System.Drawing.Color.FromArgb(96, 116, 160);
            this.ArtifactsEditCaptionContainer.CaptionGradientPaint = false;
            this.ArtifactsEditCaptionContainer.CaptionHeight = 27;
            resources.ApplyResources(this.ArtifactsEditCaptionContainer, "ArtifactsEditCaptionContainer");
            this.ArtifactsEditCaptionContainer.CaptionTextWidth = -1;
            this.ArtifactsEditCaptionContainer.CaptionVisible = true;
            this.ArtifactsEditCaptionContainer.Name = "ArtifactsEditCaptionContainer";
            this.ArtifactsEditCaptionContainer.PanelGradientPaint = false;
            // 
            // MediaDetailsEditCaptionContainer
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.ArtifactsEditCaptionContainer);
            this.Name = "MediaDetailsEditCaptionContainer";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.ArtifactDetailsEditCaptionContainer_Load);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
