/*
 * Handler signature for gadget-unloaded events, carrying GadgetsUnloadedEventArgs.
 */
namespace FTM.UI.PublishModule.Views
{
    public delegate void GadgetsUnloadedEventHandler(object sender, GadgetsUnloadedEventArgs args);
}
