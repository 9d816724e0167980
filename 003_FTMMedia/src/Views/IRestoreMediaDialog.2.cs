/*
 * Contract for a dialog over a collection of missing media items, updating or removing single
 * items and reporting cancellation.
 */
namespace FTM.Media.Views
{
    public interface IRestoreMediaDialog
    {
        MissingMediaItemCollection ItemCollection { get; set; }
        bool SearchCancelled { get; }
        void UpdateItemStatus(MissingMediaItem mediaItem);
        void RemoveItem(MissingMediaItem mediaItem);
    }
}
