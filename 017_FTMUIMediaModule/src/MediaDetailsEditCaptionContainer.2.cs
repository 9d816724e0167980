/*
 * Hosts a captioned panel that holds the media edit view, and recolours it from the program's
 * display settings. The constructor builds the panel and colours it from Settings. When the
 * presenter is injected it is linked back to this control. On Load the control asks the presenter
 * for the edit view and places it inside the panel, below the caption. Display-setting changes
 * reach the control through the presenter's event subscription and trigger a recolour.
 */
#region

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;
using Microsoft.Practices.SmartClient.Library;
using FTM.Shared;
using FTM.UI.Common;

#endregion



namespace FTM.UI.MediaModule
{
    [ToolboxItem(false)]
    [SmartPart]
    public class MediaDetailsEditCaptionContainer :
        UserControl, IMediaDetailsEditCaptionContainer
    {
        private MediaDetailsEditMediaView _editMediaView;
        private MediaDetailsEditCaptionContainerPresenter _presenter;
        private IContainer components;
        private CaptionPanel ArtifactsEditCaptionContainer;

        public MediaDetailsEditCaptionContainer()
        {
            InitializeComponent();
            SetDisplayColors();
        }

        #region IMediaDetailsEditCaptionContainer Members

        void IMediaDetailsEditCaptionContainer.PreferencesChanged(
            ProgramSettingsInfoChanged.SettingsChanged info)
        {
            // The flags can combine several changes, so only the Display bit is tested; changes
            // without it leave the colours alone.
            if ((info & ProgramSettingsInfoChanged.SettingsChanged.Display) == ProgramSettingsInfoChanged.SettingsChanged.Display)
            {
                SetDisplayColors();
            }
        }
        #endregion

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
            // The presenter caches one edit view, so repeated calls return the same view; a null
            // result leaves the panel empty.
            _editMediaView = _presenter.CreateEditMediaView();
            if (_editMediaView != null)
            {
                ArtifactsEditCaptionContainer.Controls.Add(_editMediaView);
                // The Y offset of 27 matches the CaptionHeight set in InitializeComponent, so the
                // view starts just below the caption bar.
                _editMediaView.Location = new Point(0, 27);
            }
        }

        /// <summary>
        /// This setter has to run before Load, because AddEditArtifactView reads _presenter.
        /// </summary>
        [CreateNew]
        public MediaDetailsEditCaptionContainerPresenter Presenter
        {
            set
            {
                _presenter = value;
                _presenter.View = this;
            }
        }

        private void ArtifactDetailsEditCaptionContainer_Load(object sender, EventArgs e)
        {
            AddEditArtifactView();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Disposing the presenter here ends its lifetime together with this control.
                if (_presenter != null) _presenter.Dispose();

                if (components != null) { components.Dispose(); }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(MediaDetailsEditCaptionContainer));
            ArtifactsEditCaptionContainer = new CaptionPanel();
            SuspendLayout();
            // 
            // ArtifactsEditCaptionContainer
            // 
            ArtifactsEditCaptionContainer.BackColor = Color.FromArgb(242, 245, 249);
            ArtifactsEditCaptionContainer.BorderColor = Color.FromArgb(158, 178, 201);
            ArtifactsEditCaptionContainer.BorderRoundedBottom = false;
            ArtifactsEditCaptionContainer.BorderRoundedTop = true;
            ArtifactsEditCaptionContainer.CaptionFont = null;
            ArtifactsEditCaptionContainer.CaptionGradientBegin = Color.FromArgb(158, 178, 201);
            ArtifactsEditCaptionContainer.CaptionGradientEnd = Color.FromArgb(96, 116, 160);
            ArtifactsEditCaptionContainer.CaptionGradientPaint = false;
            ArtifactsEditCaptionContainer.CaptionHeight = 27;
            resources.ApplyResources(ArtifactsEditCaptionContainer, "ArtifactsEditCaptionContainer");
            ArtifactsEditCaptionContainer.CaptionTextWidth = -1;
            ArtifactsEditCaptionContainer.CaptionVisible = true;
            ArtifactsEditCaptionContainer.Name = "ArtifactsEditCaptionContainer";
            ArtifactsEditCaptionContainer.PanelGradientPaint = false;
            // 
            // MediaDetailsEditCaptionContainer
            // 
            AutoScaleMode = AutoScaleMode.Inherit;
            Controls.Add(ArtifactsEditCaptionContainer);
            Name = "MediaDetailsEditCaptionContainer";
            resources.ApplyResources(this, "$this");
            Load += new EventHandler(ArtifactDetailsEditCaptionContainer_Load);
            ResumeLayout(false);
        }
    }
}
