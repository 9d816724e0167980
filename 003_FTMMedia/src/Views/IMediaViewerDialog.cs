using System.Collections.Generic;
using TaldaTor.Shared.Interfaces;
using FTM.Shared;

namespace FTM.Media.Views
{
    /// <summary>
    /// defines the interface for a class that derived from a Win32 Dialog and contains an ElementHost w/an embedded
    /// WPF MediaViewer control. This allows us to display and play media objects in a native dialog window either via a 
    /// 'back-door' hit by a control with an appropriate context menu 'Play' item or automatically when double clicking
    /// on an item from List or Tree views.
    /// </summary>
    public interface IMediaViewerDialog 
    {
        /// <summary>
        /// sets whether to display the View Usage button
        /// </summary>
        bool EnableUsage { get; set; }

        /// <summary>
        /// media object to view
        /// </summary>
        IMedia Media { get; set; }

        /// <summary>
        /// updates the viewer control within the dialog
        /// </summary>
        void UpdateView();
    }
}
