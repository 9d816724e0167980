using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FTM.Shared;
using FTM.UI.Common;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;

namespace FTM.UI.PublishModule {
    [ToolboxItem(false), SmartPart]
    public partial class PublishDetailsPreviewContainerView : UserControl, IPublishDetailsPreviewContainerView {

        private PublishDetailsPreviewContainerViewPresenter _presenter;

        #region Constructors

        /// <summary>
        /// Colours are applied after InitializeComponent so that the current look-and-feel settings
        /// override the values set by the designer.
        /// </summary>
        public PublishDetailsPreviewContainerView() {
            InitializeComponent();
            SetDisplayColors();
        }

        #endregion Constructors

        #region Interface Methods

        /// <summary>
        /// The underlying hot plug presenter can propogate an event to this view because of the hookup done in the shared class 
        /// to the ProgramSettingsInfoChagned event.  It the proper event has fired, the settings will be checked for appropriate 
        /// display color changes.
        /// </summary>
        void IPublishDetailsPreviewContainerView.PreferencesChanged(ProgramSettingsInfoChanged.SettingsChanged info) {
            // Only a change flagged as LookAndFeel repaints the colours. Other settings changes
            // are ignored.
            if ((info & ProgramSettingsInfoChanged.SettingsChanged.LookAndFeel) != 0) {
                SetDisplayColors();
            }
        }


        private void SetDisplayColors() {
            BackColor = Settings.Default.ControlLightColor;
            captionPanel1.BackColor = Settings.Default.ControlColor;
            captionPanel1.BorderColor = Settings.Default.GrayTextColor;
            captionPanel1.CaptionGradientBegin = Settings.Default.ControlDarkColor;
            captionPanel1.CaptionGradientEnd = Settings.Default.ControlDarkDarkColor;
        }

        #endregion Interface Methods

        #region Object Creation

        /// <summary>
        /// CreateNew has the container build the presenter and inject it here. The presenter gets
        /// its view back at the same moment, so it should not use View before this setter runs.
        /// </summary>
        [CreateNew]
        public PublishDetailsPreviewContainerViewPresenter Presenter {
            set {
                this._presenter = value;
                this._presenter.View = (IPublishDetailsPreviewContainerView)this;
            }
        }

        #endregion Object Creation

        #region Interface Methods

        /// <summary>
        /// This method will clear caption area text
        /// </summary>
        void IPublishDetailsPreviewContainerView.ClearCaption() {
            this.captionPanel1.CaptionText = "";
        }

        /// <summary>
        /// This method will set the preview control on the view
        /// </summary>
        /// <param name="previewControl">the preview control to set</param>
        /// <param name="reportType">the type of report of the preview display</param>
        void IPublishDetailsPreviewContainerView.SetPreviewControl(UserControl previewControl, string reportType) {
            // The old preview is removed but not disposed here. When passed null, the pane is left
            // empty and the caption keeps its previous text.
            panelPreviewControl.Controls.Clear();
            if (previewControl != null) {
                previewControl.Dock = DockStyle.Fill;
                previewControl.Location = new Point(0, 0);
                panelPreviewControl.Controls.Add(previewControl);
                captionPanel1.CaptionText = reportType + " " + GlobalStrings.PublishPreview;
            }
        }

        /// <summary>
        /// This method will set the focus on this view
        /// </summary>
        void IPublishDetailsPreviewContainerView.ReceiveFocus() {
            // Focus moves to the first tab stop after the caption panel, including nested
            // controls, and wraps around if needed.
            this.SelectNextControl(captionPanel1, true, true, true, true);
        }

        /// <summary>
        /// This method will show preview area
        /// </summary>
        void IPublishDetailsPreviewContainerView.ShowPreview() {
            panelPreviewControl.Visible = true;
        }

        /// <summary>
        /// This method will hide preview area
        /// </summary>
        void IPublishDetailsPreviewContainerView.HidePreview() {
            panelPreviewControl.Visible = false;
        }

        #endregion Interface Methods

        #region Overriden Methods

        protected override void OnLoad(EventArgs e) {
            base.OnLoad(e);
        }


        protected override void Dispose(bool disposing) {
            if (disposing) {
                // The injected presenter is disposed together with this view.
                if (_presenter != null) {
                    _presenter.Dispose();
                }

                if (components != null) {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        #endregion Overriden Methods
    }
}
