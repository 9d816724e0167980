/*
 * Handler signature for gadget-loaded events, carrying GadgetsLoadedEventArgs.
 */
namespace FTM.UI.PublishModule.Views
{
    public delegate void GadgetsLoadedEventHandler(object sender, GadgetsLoadedEventArgs args);
}
