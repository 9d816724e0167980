/*
 * Handler signature for gadget-unloading events, carrying GadgetsUnloadingEventArgs.
 */
namespace FTM.UI.PublishModule.Views
{
    public delegate void GadgetsUnloadingEventHandler(object sender, GadgetsUnloadingEventArgs args);
}
