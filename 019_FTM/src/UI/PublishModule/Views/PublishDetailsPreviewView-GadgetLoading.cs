/*
 * Declares four event-argument types, one for each stage of loading and unloading a preview's
 * gadgets. Each type only calls the base string-dictionary constructor, so handlers read any data
 * from keyed entries and tell the stages apart by the argument type.
 */
using System;

namespace FTM.UI.PublishModule.Views
{
    #region Gadget Loading event argumants
    // GadgetsLoading EventArgs
    public class GadgetsLoadingEventArgs : FTM.Charting.Shared.Containers.EventArgs.StringDictionaryEventArgs
    {
        public GadgetsLoadingEventArgs()
            : base()
        {
        }
    }

    // GadgetsLoaded EventArgs
    public class GadgetsLoadedEventArgs : FTM.Charting.Shared.Containers.EventArgs.StringDictionaryEventArgs
    {
        public GadgetsLoadedEventArgs()
            : base()
        {
        }
    }

    // GadgetsUnloading EventArgs
    public class GadgetsUnloadingEventArgs : FTM.Charting.Shared.Containers.EventArgs.StringDictionaryEventArgs
    {
        public GadgetsUnloadingEventArgs()
            : base()
        {
        }
    }

    // GadgetsUnloaded EventArgs
    public class GadgetsUnloadedEventArgs : FTM.Charting.Shared.Containers.EventArgs.StringDictionaryEventArgs
    {
        public GadgetsUnloadedEventArgs()
            : base()
        {
        }
    }

    #endregion
}
