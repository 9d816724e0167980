/*
 * Presents historical facts through a FactServiceAgent and keeps a lazily loaded, sorted cache of
 * them. Events loads the cache on first read and reapplies the last sort column and direction.
 * RefreshEventList discards the cache and forces that reload. Add, edit and delete each call the
 * agent and then SaveDocument before the cache is adjusted. Index arguments refer to positions in
 * the cached, sorted list.
 */
using System.Collections.Generic;
using Microsoft.Practices.SmartClient;
using Microsoft.Practices.SmartClient.Library;
using TaldaTor.Shared.Interfaces;
using System.Linq;
using TaldaTor.Shared;

namespace FTM.UI.Common
{
    public class ManageHistoricalFactsDialogPresenter : Presenter<IManageHistoricalFactsDialog>
    {
        private FactServiceAgent fsa = new FactServiceAgent();
        private List<IFact> _events;
        /// <summary>
        /// A value of 0, or any value other than 1 to 3, leaves the list in title order.
        /// </summary>
        private int _columnSort;
        private bool _sortOrder = false;

        public List<IFact> Events
        {
            get
            {
                if (_events == null)
                {
                    _events = new List<IFact>(GetHistoricalEvents());
                    SortList(_columnSort, _sortOrder);
                }

                return _events;
            }
        }

        public void RefreshEventList()
        {
            _events = null;
            // Reading Count only triggers the Events getter, which reloads and re-sorts.
            int x = this.Events.Count;
        }

        public IEnumerable<IFact> GetHistoricalEvents()
        {
            return fsa.GetHistoricalFacts();
        }

        internal List<EventCategory> GetCategories()
        {
            return fsa.GetCategories().ToList();
        }

        internal void DeleteEvent(int eventIndex)
        {
            // This reads _events directly, so Events must have been loaded first. Removing a
            // single entry keeps the remaining order, so no re-sort follows.
            HistoricalFact hf = (HistoricalFact)_events[eventIndex];
            fsa.DeleteEvent(hf.Title);
            fsa.SaveDocument();
            _events.RemoveAt(eventIndex);
        }

        internal int AddEvent(IFact fact)
        {
            fsa.AddEvent((HistoricalFact)fact);
            fsa.SaveDocument();
            RefreshEventList();
            // After the reload and re-sort, this returns the new position of fact, or -1 when no
            // item in the reloaded list equals it.
            return _events.IndexOf(fact);
        }

        internal void UpdateEvent(int index, IFact fact)
        {
            // index is read against the displayed cached list, and the old title names the event
            // to edit; the list is reloaded and re-sorted afterwards.
            string oldTitle = ((HistoricalFact)Events[index]).Title;
            fsa.EditEvent(oldTitle, (HistoricalFact)fact);
            fsa.SaveDocument();
            _events[index] = fact;
            RefreshEventList();
        }

        internal void SortList(int column, bool reverse)
        {

            // The title sort sets the base order. Columns 1, 2 and 3 then re-sort by category,
            // date and place.
            _events.Sort(new HistEventTitleComparer());
            switch (column)
            {
                case 1: //category
                    _events.Sort(new HistEventCategoryComparer());
                    break;
                case 2: //date
                    _events.Sort(new FactDateComparer());
                    break;
                case 3: //place
                    _events.Sort(new FactPlaceComparer());
                    break;
            }
            // Reversal flips the whole result, and storing column and direction lets every reload
            // repeat the same ordering.
            if (reverse)
                _events.Reverse();
            _columnSort = column;
            _sortOrder = reverse;
        }

        internal AddEditHistoricalFact GetAddEditFactForm()
        {
            return new AddEditHistoricalFact(fsa);
        }

        internal void DeleteCustomEvents()
        {
            fsa.RevertToDefaultEventsAndCategories();
        }


        /// <summary>
        /// Orders facts by category with a culture-aware string comparison and breaks ties by
        /// FactDateComparer, so facts in the same category come out by date.
        /// </summary>
        public class HistEventCategoryComparer : IComparer<TaldaTor.Shared.Interfaces.IFact>
        {

            public int Compare(TaldaTor.Shared.Interfaces.IFact x, TaldaTor.Shared.Interfaces.IFact y)
            {
                HistoricalFact X = x as HistoricalFact;
                HistoricalFact Y = y as HistoricalFact;

                int cat = string.Compare(X.Category, Y.Category);
                return (cat == 0) ? new FactDateComparer().Compare(x, y) : cat;

            }
        }

        public class HistEventTitleComparer : IComparer<TaldaTor.Shared.Interfaces.IFact>
        {

            public int Compare(TaldaTor.Shared.Interfaces.IFact x, TaldaTor.Shared.Interfaces.IFact y)
            {
                HistoricalFact X = x as HistoricalFact;
                HistoricalFact Y = y as HistoricalFact;

                // string.Compare is culture-aware and sorts a null title before any non-null
                // title.
                return string.Compare(X.Title, Y.Title);
            }
        }
    }
}
