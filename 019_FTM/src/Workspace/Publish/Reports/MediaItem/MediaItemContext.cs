/*
 * Carries the settings of the single-media report: which media to show, by ID or by object, the
 * image size, and whether links are listed. Every setter returns early when the value is
 * unchanged. The selection setters call InvalidateItems, while ImageSize and ShowLinks call
 * InvalidateLayout. CheckDataChangesImpl tells whether a data change touches the shown media.
 */
using FTM.UI.PublishModule;
using TaldaTor.Shared.Interfaces;

namespace FTM.Workspace.Publish.Reports.MediaItem
{
    public class MediaItemContext : BaseReportContext
    {
        #region ContextProperty SelectedMediaId
        private MediaID _selectedMediaId;
        /// <summary>
        /// Show Report about Media Entity with this Id.
        /// </summary>
        public MediaID SelectedMediaId
        {
            get
            {
                return _selectedMediaId;
            }
            set
            {
                if (_selectedMediaId == value)
                    return;
                _selectedMediaId = value;
                InvalidateItems();
            }
        }
        #endregion

        #region ContextProperty SelectedMedia
        private IMedia _selectedMedia;
        /// <summary>
        /// Show Report about this Media entity.
        /// Only valid when SelectedMediaId is invalid.
        /// </summary>
        public IMedia SelectedMedia
        {
            get
            {
                return _selectedMedia;
            }
            set
            {
                if (_selectedMedia == value)
                    return;
                _selectedMedia = value;
                InvalidateItems();
            }
        }
        #endregion

        #region ContextProperty ImageSize
        private ImageSizeScaling _imageSize;
        /// <summary>
        /// Resolution of images showed in report.
        /// </summary>
        public ImageSizeScaling ImageSize
        {
            get
            {
                return _imageSize;
            }
            set
            {
                if (_imageSize == value)
                    return;
                _imageSize = value;
                InvalidateLayout();
            }
        }
        #endregion

        #region ContextProperty ShowLinks
        private bool _showLinks;
        /// <summary>
        /// Show linked media with all usage informations.
        /// </summary>
        public bool ShowLinks
        {
            get
            {
                return _showLinks;
            }
            set
            {
                if (_showLinks == value)
                    return;
                _showLinks = value;
                InvalidateLayout();
            }
        }
        #endregion

        public MediaItemContext(IDataService ds) : base(ds) { }
        /// <summary>
        /// Returns false at once when the watcher reports no media changes, so the per-ID checks
        /// run only when some media changed.
        /// </summary>
        protected override bool CheckDataChangesImpl(IReportDataChangeWatcher dcw)
        {
            if (!dcw.HasChangedMedia)
                return false;

            // The ID is cast to int for the watcher query, whether or not an entity with that ID
            // exists.
            if (dcw.DidMediaChanged((int)this.SelectedMediaId))
                return true;

            // SelectedMedia is checked only when its ID differs from SelectedMediaId, so the same
            // ID is not queried twice; with a null SelectedMedia only the ID check applies.
            if (this.SelectedMedia != null && this.SelectedMedia.ID != this.SelectedMediaId &&
                dcw.DidMediaChanged((int)this.SelectedMedia.ID))
                return true;

            return false;
        }
    }
}
