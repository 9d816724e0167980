/*
 * Media list view. The host sets the container, selection, thumbnail size and many Allow and Show
 * switches, then calls InitializeView with a sorted collection and the initial selection. After
 * that it drives item updates, reordering, sorting, a busy indicator and commands such as add,
 * link, scan, open, unlink and usage. UpdateMedia is overloaded for one item with a refresh flag
 * or for a list, and UpdateMediaView takes an id.
 */
using FTM.Data.Sort;
using FTM.Media.Views.Internal;
using TaldaTor.Shared.Interfaces;
using System.Collections.Generic;
using SysIo = System.IO;
using System.Threading.Tasks;

namespace FTM.Media.Views
{
	public interface IMediaListView
	{
		IMediaContainer MediaContainer { get; set; }
		IList<IMedia> SelectedItems { get; set; }
		IMediaCollection MediaCollection { get; }

		MediaSize ImageSize { get; set; }
		bool SelectFirstItem { get; set; }
		bool ShowDetailsView { get; set; }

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

		/// <summary>
		/// The only asynchronous member of this view. All other members are synchronous.
		/// </summary>
		Task InitializeView(IFtmMediaSortedList collection, IList<IMedia> selected);
		void InitializeToolTips(int delay, int duration);

		void ChangeThumbSize(MediaSize size);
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
