/*
 * Delegates for the four gadget lifecycle events (loading, loaded, unloading and unloaded), each
 * with its own event args type.
 */
namespace FTM.UI.PublishModule.Views
{
    public delegate void GadgetsLoadedEventHandler(object sender, GadgetsLoadedEventArgs args);

    public delegate void GadgetsLoadingEventHandler(object sender, GadgetsLoadingEventArgs args);

    public delegate void GadgetsUnloadedEventHandler(object sender, GadgetsUnloadedEventArgs args);

    public delegate void GadgetsUnloadingEventHandler(object sender, GadgetsUnloadingEventArgs args);
}
