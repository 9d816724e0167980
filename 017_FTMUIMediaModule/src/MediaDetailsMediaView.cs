/*
 * Hosts a MediaViewer inside a WinForms user control and forwards display and focus requests from
 * its presenter to the viewer. When the presenter is assigned, the viewer's player view model is
 * stored in the root work item's state so it can be fetched by key. Requests to show or hide a WPF
 * element are published globally as darkroom open and close events.
 */
using System;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;
using FTM.Media;
using FTM.Media.Views;
using FTM.Shared;
using TaldaTor.Shared.Interfaces;
using System.Windows;

namespace FTM.UI.MediaModule
{
    [SmartPart, System.ComponentModel.ToolboxItem(false)]
    public class MediaDetailsMediaView : System.Windows.Forms.UserControl, IMediaDetailsMediaView, IMediaViewerHost, IElementHostContainer
    {
        private MediaDetailsMediaViewPresenter _presenter;

        [CreateNew]
        public MediaDetailsMediaViewPresenter Presenter
        {
            set
            {
                this._presenter = value;
                _presenter.View = this;

                // Grabs a reference of viewer,
                // and associates the viewer's IAwPlayerVM with the root workitem
                _presenter.WorkItem.RootWorkItem.State["IAwPlayerVM"] = (mediaViewer.AlphaMediaPlayer).Tag as IAwPlayerVM;
            }
        }

        public MediaDetailsMediaView()
        {
            InitializeComponent();

            // The viewer gets the application's main form as its parent window and this control as
            // its dark-room container.
            mediaViewer.SetParentWindow(FTM.Shared.FTMApplicationContext.Instance.MainForm);
            mediaViewer.DarkRoomPanelContainer = this;
        }

        void IMediaDetailsMediaView.DisplayImageCaption(IMedia media)
        {
            mediaViewer.DisplayImageCaption(media);
        }

        void IMediaDetailsMediaView.DisplayMediaObject(IMedia media)
        {
            mediaViewer.DisplayMediaObject(media, false);
        }

        void IMediaDetailsMediaView.ReceiveFocus()
        {
            mediaViewer.Focus();
        }

        [EventPublication("MediaDarkroomOpen", PublicationScope.Global)]
        public event System.EventHandler<EventArgs<UIElement>> MediaDarkroomOpen = delegate { };

        [EventPublication("MediaDarkroomClose", PublicationScope.Global)]
        public event EventHandler MediaDarkroomClose = delegate { };

        public void ShowElementHost(UIElement child)
        {
            // Wraps the WPF element in the event args so subscribers receive it.
            MediaDarkroomOpen(this, new EventArgs<UIElement>(child));
        }

        public void HideElementHost()
        {
            MediaDarkroomClose(this, new EventArgs());
        }

        #region Component Designer generated code
        private System.ComponentModel.IContainer components;
        private MediaViewer mediaViewer;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (mediaViewer != null)
                {
                    // This control is detached before the viewer is disposed, and the field is
                    // then nulled so a second Dispose skips this block.
                    mediaViewer.DarkRoomPanelContainer = null;
                    mediaViewer.Dispose();
                    mediaViewer = null;
                }

                if (_presenter != null)
                {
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MediaDetailsMediaView));
            this.mediaViewer = new MediaViewer();
            this.SuspendLayout();
            // 
            // mediaViewer
            // 
            this.mediaViewer.BackColor = System.Drawing.Color.FromArgb(242, 245, 249);
            resources.ApplyResources(this.mediaViewer, "mediaViewer");
            this.mediaViewer.Name = "mediaViewer";
            // 
            // MediaDetailsMediaView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.mediaViewer);
            this.Name = "MediaDetailsMediaView";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
        }
        #endregion

        public MediaViewerHostResponse ApproveChanges(IMedia media, FTM.Shared.Commands.FTMCommand applyChangesCommand)
        {
            // Returns Successful for any media and command passed in.
            return MediaViewerHostResponse.Successful;
        }
    }
}
