/*
 * Handler signature for gadget-loading events, carrying GadgetsLoadingEventArgs.
 */
namespace FTM.UI.PublishModule.Views
{
    public delegate void GadgetsLoadingEventHandler(object sender, GadgetsLoadingEventArgs args);
}
