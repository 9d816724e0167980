using System;
using System.Collections.Generic;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PlaceModule
{
    /// <summary>
    /// Used to pass the selected people/facts when an event is fired
    /// </summary>
    public class SelectedPersonFactEventArgs : EventArgs
    {
        /// <summary>
        /// Stays null unless the raiser fills it; each person appears once as a key.
        /// </summary>
        public SortedList<IPerson, List<IFact>> PersonFacts = null;
    }
}
