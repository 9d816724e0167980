/*
 * Sets whether each media command on the root work item is enabled or unavailable, based on the
 * media view's selection and read-only state. ChangeStatus works out each command's status from
 * its flags, the data service's citations, the album stored in root state and the clipboard. In
 * read-only mode it hands off to UpdateStatus, which gives one status to a fixed list of commands.
 * MediaViewDetails is set last in both paths, so its selection rule overrides that shared status.
 */
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.ObjectBuilder;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.Media
{
    public static class MediaCommands
    {
        static MediaCommands()
        {

        }
        /// <summary>
        /// Call this after any change to the selection, the media content or read-only mode.
        /// Statuses are written straight into the shared root work item, so the most recent call
        /// decides them for the whole shell.
        /// </summary>
        public static void ChangeStatus(WorkItem workItem, bool readOnly, bool hasMedia, bool hasSelected,bool hasMulitpleSelected, bool hasMissingMedia, bool hasImages = false, bool hasSelectedAwalk= false, bool enableImportAWalk = true, bool hasTaps = false, bool hasFolderSelected = false)
        {
            if (!readOnly)
            {
                IDataService dataService = workItem.Services.Get<IDataService>();
                // Linking to a source needs at least one citation, and a null collection counts
                // the same as an empty one.
                bool hasCitations = dataService.Citations != null && dataService.Citations.Count > 0;
                // Play depends on the album stored under the SelectedAlbum key of root state, not
                // on the selection flags, so a missing or non-IMedia value leaves it unavailable.
                bool hasAblumSelected = workItem.RootWorkItem.State["SelectedAlbum"] is IMedia;
                // An album-walk selection cannot be opened, but it can still be deleted,
                // categorized or linked to a person.
                workItem.RootWorkItem.Commands["MediaOpenMedia"].Status = (hasSelected && !hasSelectedAwalk) ? CommandStatus.Enabled : CommandStatus.Unavailable;
                workItem.RootWorkItem.Commands["MediaDeleteMedia"].Status = hasSelected ? CommandStatus.Enabled : CommandStatus.Unavailable;
                workItem.RootWorkItem.Commands["MediaPlayMedia"].Status = (hasAblumSelected) ? CommandStatus.Enabled : CommandStatus.Unavailable;
                workItem.RootWorkItem.Commands["MediaCategorizeMedia"].Status = (hasSelected) ? CommandStatus.Enabled : CommandStatus.Unavailable;
                workItem.RootWorkItem.Commands["MediaFindMissingMedia"].Status = (!readOnly && hasMedia) ? CommandStatus.Enabled : CommandStatus.Unavailable;
                // Rename needs exactly one selected item whose file is present. For example, one
                // selected missing item gives hasSelected true, hasMulitpleSelected false and
                // hasMissingMedia true, so Rename is unavailable.
                workItem.RootWorkItem.Commands["MediaRenameFile"].Status = (hasSelected && !hasMulitpleSelected && !hasMissingMedia) ? CommandStatus.Enabled : CommandStatus.Unavailable;
                workItem.RootWorkItem.Commands["MediaPrintMenu"].Status = (hasSelected) ? CommandStatus.Enabled : CommandStatus.Unavailable;
                // Printing one media item excludes both multiple selections and album walks, while
                // the print report below excludes only multiple selections.
                workItem.RootWorkItem.Commands["MediaPrintMedia"].Status = (hasSelected && !hasMulitpleSelected && !hasSelectedAwalk) ? CommandStatus.Enabled : CommandStatus.Unavailable;
                workItem.RootWorkItem.Commands["MediaPrintMediaReport"].Status = (hasSelected && !hasMulitpleSelected) ? CommandStatus.Enabled : CommandStatus.Unavailable;
                workItem.RootWorkItem.Commands["MediaLinkToPerson"].Status = (hasSelected) ? CommandStatus.Enabled : CommandStatus.Unavailable;
                // A slide show needs some media with at least one image or tap item, and the
                // selection does not matter.
                workItem.RootWorkItem.Commands["MediaCreateSlideShow"].Status = (!readOnly && hasMedia && (hasImages || hasTaps)) ? CommandStatus.Enabled : CommandStatus.Unavailable;

                workItem.RootWorkItem.Commands["MediaLinkToSource"].Status = (hasSelected && hasCitations) ? CommandStatus.Enabled : CommandStatus.Unavailable;
                workItem.RootWorkItem.Commands["MediaRefreshThumbnail"].Status = (hasSelected && !hasMulitpleSelected) ? CommandStatus.Enabled : CommandStatus.Unavailable;
                // Paste reflects the clipboard contents at the moment of this call, so its status
                // only changes when this method runs again.
                workItem.RootWorkItem.Commands["MediaPasteMedia"].Status = (!readOnly && FTM.Media.Views.Helpers.ClipboardHelper.HasData) ? CommandStatus.Enabled : CommandStatus.Unavailable;
                workItem.RootWorkItem.Commands["MediaCopyMedia"].Status = (!readOnly && hasSelected) ? CommandStatus.Enabled : CommandStatus.Unavailable;
                // The thumbnail size commands do not depend on the selection, so in this branch
                // they are always enabled.
                workItem.RootWorkItem.Commands["MediaThumbnailIcon"].Status = (!readOnly) ? CommandStatus.Enabled : CommandStatus.Unavailable;
                workItem.RootWorkItem.Commands["MediaThumbnailSmall"].Status = (!readOnly) ? CommandStatus.Enabled : CommandStatus.Unavailable;
                workItem.RootWorkItem.Commands["MediaThumbnailMedium"].Status = (!readOnly) ? CommandStatus.Enabled : CommandStatus.Unavailable;
                workItem.RootWorkItem.Commands["MediaThumbnailLarge"].Status = (!readOnly) ? CommandStatus.Enabled : CommandStatus.Unavailable;
                workItem.RootWorkItem.Commands["MediaThumbnailExtraLarge"].Status = (!readOnly) ? CommandStatus.Enabled : CommandStatus.Unavailable;
                // These commands are enabled whenever the view is editable, whatever is selected.
                workItem.RootWorkItem.Commands["MediaNewMedia"].Status = CommandStatus.Enabled;
                workItem.RootWorkItem.Commands["MediaScanImage"].Status = CommandStatus.Enabled;
                workItem.RootWorkItem.Commands["LaunchStoryDialog"].Status = CommandStatus.Enabled;
                workItem.RootWorkItem.Commands["MediaPickMedia"].Status = CommandStatus.Enabled;
                workItem.RootWorkItem.Commands["MediaPrivatizeMedia"].Status = CommandStatus.Enabled;
                // OpenAlbumWalkGallery is forced unavailable here and is not in UpdateStatus's
                // list, so read-only mode leaves its status as it was.
                workItem.RootWorkItem.Commands["OpenAlbumWalkGallery"].Status = CommandStatus.Unavailable;
            }
            else
            {
                // Read-only mode gives every command in UpdateStatus's list the same unavailable
                // status instead of applying the per-command rules.
                UpdateStatus(workItem, CommandStatus.Unavailable);
            }

            // This runs after both branches and overrides UpdateStatus in read-only mode. With
            // readOnly true, hasSelected true and hasMulitpleSelected false, View Details ends
            // Enabled while the rest stay Unavailable.
            workItem.RootWorkItem.Commands["MediaViewDetails"].Status = (hasSelected && !hasMulitpleSelected) ? CommandStatus.Enabled : CommandStatus.Unavailable;
        }

        /// <summary>
        /// Gives one status to a fixed set of media commands. ChangeStatus uses it for read-only
        /// mode, and since it is public it can also enable or disable the whole set directly.
        /// </summary>
        public static void UpdateStatus(WorkItem workItem, CommandStatus commandStatus)
        {
            workItem.RootWorkItem.Commands["MediaNewMedia"].Status = commandStatus;
            workItem.RootWorkItem.Commands["MediaOpenMedia"].Status = commandStatus;
            workItem.RootWorkItem.Commands["MediaPickMedia"].Status = commandStatus;
            workItem.RootWorkItem.Commands["MediaPlayMedia"].Status = commandStatus;
            workItem.RootWorkItem.Commands["MediaDeleteMedia"].Status = commandStatus;
            workItem.RootWorkItem.Commands["MediaCategorizeMedia"].Status = commandStatus;
            workItem.RootWorkItem.Commands["MediaFindMissingMedia"].Status = commandStatus;
            workItem.RootWorkItem.Commands["MediaRenameFile"].Status = commandStatus;
            workItem.RootWorkItem.Commands["MediaPrintMenu"].Status = commandStatus;
            workItem.RootWorkItem.Commands["MediaPrintMedia"].Status = commandStatus;
            workItem.RootWorkItem.Commands["MediaPrintMediaReport"].Status = commandStatus;
            workItem.RootWorkItem.Commands["MediaRefreshThumbnail"].Status = commandStatus;
            workItem.RootWorkItem.Commands["MediaScanImage"].Status = commandStatus;
            workItem.RootWorkItem.Commands["MediaCreateSlideShow"].Status = commandStatus;
            workItem.RootWorkItem.Commands["MediaThumbnailIcon"].Status = commandStatus;
            workItem.RootWorkItem.Commands["MediaThumbnailSmall"].Status = commandStatus;
            workItem.RootWorkItem.Commands["MediaThumbnailMedium"].Status = commandStatus;
            workItem.RootWorkItem.Commands["MediaThumbnailLarge"].Status = commandStatus;
            workItem.RootWorkItem.Commands["MediaThumbnailExtraLarge"].Status = commandStatus;
            workItem.RootWorkItem.Commands["MediaLinkToPerson"].Status = commandStatus;
            workItem.RootWorkItem.Commands["MediaLinkToSource"].Status = commandStatus;
            workItem.RootWorkItem.Commands["MediaPasteMedia"].Status = commandStatus;
            workItem.RootWorkItem.Commands["MediaCopyMedia"].Status = commandStatus;
            workItem.RootWorkItem.Commands["MediaViewDetails"].Status = commandStatus;
            workItem.RootWorkItem.Commands["LaunchStoryDialog"].Status = commandStatus;
            workItem.RootWorkItem.Commands["MediaPrivatizeMedia"].Status = commandStatus;
            // MediaFindMedia appears only in this list, so ChangeStatus's editable path never
            // changes its status.
            workItem.RootWorkItem.Commands["MediaFindMedia"].Status = commandStatus;
        }
    }
}
