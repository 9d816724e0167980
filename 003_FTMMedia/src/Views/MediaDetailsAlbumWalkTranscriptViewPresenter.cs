namespace FTM.Media.Views
{
    using System;
    using System.Linq;

    using FTM.Shared;
    using FTM.Shared.AlbumWalk.Interfaces;
    using FTM.UI.Common;

    using Microsoft.Practices.CompositeUI;
    using Microsoft.Practices.CompositeUI.EventBroker;
    using Microsoft.Practices.SmartClient.Library;

    using TaldaTor.Shared.Interfaces;

    /// <summary>
    /// Supplies the tap file whose transcript the view shows, looked up in the pool by the selected
    /// media.
    /// </summary>
    public class MediaDetailsAlbumWalkTranscriptViewPresenter : Presenter<IMediaDetailsAlbumWalkTranscriptView>
    {
        /// <summary>
        /// Gets or sets the <see cref="IAlbumWalkTapFilePool"/> service.
        /// </summary>
        /// <value>The <see cref="IAlbumWalkTapFilePool"/>service</value>
        [ServiceDependency]
        public IAlbumWalkTapFilePool AlbumWalkTapFilePool { get; set; }

        /// <summary>
        /// Gets the <see cref="IMedia"/>.
        /// </summary>
        internal IMedia Media { get; set; }

        /// <summary>
        /// Gets the <see cref="IAlbumWalkTapFile"/>.
        /// </summary>
        internal IAlbumWalkTapFile TapFile => this.AlbumWalkTapFilePool[this.Media];

        /// <inheritdoc />
        public override void OnBuiltUp(String id)
        {
            // The handler attached here is removed in OnTearingDown, so the work item keeps no
            // reference to a torn-down presenter.
            this.WorkItem.Activated += this.WorkItem_Activated;
            base.OnBuiltUp(id);
        }

        /// <inheritdoc />
        public override void OnTearingDown()
        {
            base.WorkItem.Activated -= this.WorkItem_Activated;

            base.OnTearingDown();
        }

        /// <summary>
        /// Signals that program settings changed.
        /// </summary>
        /// <param name="sender">Event source.</param>
        /// <param name="args">Event arguments.</param>
        [EventSubscription("ProgramSettingsChanged", ThreadOption.UserInterface)]
        public void OnProgramSettingsChanged(object sender, EventArgs<ProgramSettingsInfoChanged.SettingsChanged> args)
        {
            // The flags are passed through unchanged; the view decides which ones matter.
            this.View.PreferencesChanged(args.Data);
        }

        /// <summary>
        /// Signals that <see cref="IMedia"/> has been selected.
        /// </summary>
        /// <param name="sender">Source of the event.</param>
        /// <param name="args">Event information.</param>
        [EventSubscription("MediaSelected", ThreadOption.UserInterface)]
        public void OnMediaSelectedChanged(object sender, MediaEventArgs args)
        {
            // Only the first picture item of the selection is considered.
            var media = args?.Media?.FirstOrDefault(b => b.FileType == FileTypeEnum.Picture);

            // A picture that is not a tap file leaves Media as it was. Setting Media here does not
            // refresh the view; only the view's own setters do that.
            if(ImageUtils.IsTap(media?.Filename))
            {
                this.Media = media;
            }
        }

        /// <summary>
        /// Handler for <see cref="WorkItem"/> activated events.
        /// </summary>
        /// <param name="sender">Event Source.</param>
        /// <param name="args">Event information.</param>
        private void WorkItem_Activated(Object sender, EventArgs args)
        {
        }

    }
}
