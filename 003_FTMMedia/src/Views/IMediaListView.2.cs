/*
 * Contract for a media list view. It holds the container whose media it shows, the selected items
 * and collection, the thumbnail size and view modes, and boolean switches for editing, deleting,
 * dragging, dropping, menus and tooltips. It also offers commands for ordering, sorting, adding,
 * linking, unlinking, opening and refreshing items. InitializeView is the only asynchronous member
 * and takes the sorted list plus the selected items.
 */
using System.Collections.Generic;
using TaldaTor.Shared.Interfaces;
using FTM.Data.Sort;
using FTM.Media.Views.Internal;
using System.Threading.Tasks;

namespace FTM.Media.Views
{
	public interface IMediaListView
	{
		IMediaContainer MediaContainer { get; set; }
        IList<IMedia> SelectedItems { get; set; }
        IMediaCollection MediaCollection { get;  }

		MediaSize ImageSize { get; set; }
		bool SelectFirstItem { get; set; }
		bool ShowDetailsView { get; set; }

		// behavior properties
		bool AllowEdit { get; set; }
		bool AllowDelete { get; set; }
        bool AllowViewDetails { get; set; }
		bool AllowDragIn { get; set; }
		bool AllowDragOut { get; set; }
		bool AllowDragMove { get; set; }
		bool AllowDragBetween { get; set; }
		bool AllowDrop { get; set; }
		bool ShowContextMenu { get; set; }
		bool ShowToolTips { get; set; }
		bool PublishEvents { get; set; }
		bool MultipleSelect { get; set; }
		bool ShowUsageInsteadOfUnlink { get; set; }
        bool IgnoreSavedMediaSize { get; set; }

        // methods
        Task InitializeView(IFtmMediaSortedList collection, IList<IMedia> selected);
		void InitializeToolTips(int delay, int duration);
        void ChangeThumbSize(MediaSize size);
        /// <summary>
        /// UpdateMedia is overloaded for one item with a refresh flag or for a whole list;
        /// UpdateMediaView takes an integer ID instead.
        /// </summary>
        void UpdateMedia(IMedia media, bool refresh);
        void UpdateMediaView(int mediaId);
        void UpdateMedia(IList<IMedia> mediaList);
        void MoveItemsUp();
        void MoveItemsDown();
        void MoveItemsFirst();
        void MoveItemsLast();
        void RemoveItems();
        void SortItems(SortOrder order);
        void AddMedia();
        void LinkMedia();
        void ScanMedia();
        void ShowDetails();
        void OpenMedia();
        void UnlinkMedia();
        void ShowUsage();
        void RefreshView();
        void ShowBusy(bool isShow);
    }
}
