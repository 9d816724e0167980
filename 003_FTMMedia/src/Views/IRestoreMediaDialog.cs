/*
 * Dialog listing missing media items, whose entries are updated or removed during a search that
 * can be cancelled.
 */
namespace FTM.Media.Views
{
	public interface IRestoreMediaDialog
	{
		MissingMediaItemCollection ItemCollection { get; set; }
		bool SearchCancelled { get;  }
		void UpdateItemStatus(MissingMediaItem mediaItem);
		void RemoveItem(MissingMediaItem mediaItem);
	}
}
