/*
 * Lets a layout be notified when its columns change.
 */
namespace FTM.UI.PublishModule.Views.Dialogs
{
    public interface IStandardPedigreeLayout
    {
        void NotifyColumnChange();
    }
}
