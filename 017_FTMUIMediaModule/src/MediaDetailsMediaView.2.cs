/*
 * Wraps a MediaViewer for the media details area and relays its requests to the rest of the
 * program. The presenter calls in through the IMediaDetailsMediaView methods to show a caption,
 * show a media object or take focus, and each call is passed straight to the viewer. This control
 * registers itself as the viewer's darkroom panel container. The viewer's requests to show or hide
 * a hosted element therefore come back here and are republished as the MediaDarkroomOpen and
 * MediaDarkroomClose events.
 */
#region

using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;
using Microsoft.Practices.CompositeUI.EventBroker;
using FTM.Media;
using FTM.Media.Views;
using FTM.Shared;
using FTM.Shared.Commands;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

#endregion

namespace FTM.UI.MediaModule
{
    [SmartPart]
    [ToolboxItem(false)]
    public class MediaDetailsMediaView : UserControl, IMediaDetailsMediaView, IMediaViewerHost, IElementHostContainer
    {
        private MediaDetailsMediaViewPresenter presenter;
        private IContainer components;
        private MediaViewer mediaViewer;

        public MediaDetailsMediaView()
        {
            InitializeComponent();

            // This has to follow InitializeComponent, which creates mediaViewer.
            mediaViewer.DarkRoomPanelContainer = this;
        }

        #region Event Publications

        [EventPublication("MediaDarkroomOpen")]
        public event EventHandler<Shared.EventArgs<UIElement>> MediaDarkroomOpen = delegate { };

        [EventPublication("MediaDarkroomClose")]
        public event EventHandler MediaDarkroomClose = delegate { };

        #endregion

        #region Presenter Implementation

        [CreateNew]
        public MediaDetailsMediaViewPresenter Presenter
        {
            set
            {
                presenter = value;
                presenter.View = this;
            }
        }

        #endregion

        #region IMediaDetailsMediaView Members

        void IMediaDetailsMediaView.DisplayImageCaption(IMedia media)
        {
            mediaViewer.DisplayImageCaption(media);
        }

        void IMediaDetailsMediaView.DisplayMediaObject(IMedia media)
        {
            mediaViewer.DisplayMediaObject(media);
        }

        void IMediaDetailsMediaView.ReceiveFocus()
        {
            mediaViewer.Focus();
        }

        #endregion

        public void ShowElementHost(UIElement child)
        {
            MediaDarkroomOpen(this, new Shared.EventArgs<UIElement>(child));
        }

        public void HideElementHost()
        {
            MediaDarkroomClose(this, new EventArgs());
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (mediaViewer != null)
                {
                    // The control is detached as container before the viewer is disposed. The
                    // field is then set to null, so a repeated Dispose skips this block.
                    mediaViewer.DarkRoomPanelContainer = null;
                    mediaViewer.Dispose();
                    mediaViewer = null;
                }

                if (presenter != null) presenter.Dispose();

                if (components != null) { components.Dispose(); }
            }
            base.Dispose(disposing);
        }

        public MediaViewerHostResponse ApproveChanges(IMedia media, FTMCommand applyChangesCommand)
        {
            // Every change is approved; this host adds no confirmation step before the apply
            // command.
            return MediaViewerHostResponse.Approve;
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(MediaDetailsMediaView));
            mediaViewer = new MediaViewer();
            SuspendLayout();
            // 
            // mediaViewer
            // 
            mediaViewer.BackColor = System.Drawing.Color.FromArgb(242, 245, 249);
            resources.ApplyResources(mediaViewer, "mediaViewer");
            mediaViewer.Name = "mediaViewer";
            // 
            // MediaDetailsMediaView
            // 
            AutoScaleMode = AutoScaleMode.Inherit;
            Controls.Add(mediaViewer);
            Name = "MediaDetailsMediaView";
            resources.ApplyResources(this, "$this");
            ResumeLayout(false);
        }
    }
}
