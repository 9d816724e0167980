/*
 * Runs a modal person picker for a work item. Run fetches the data service and builds a cached
 * person comparer. It prepares the bookmark, recently-used and home-person sources, dropping
 * anyone in ExcludeList. It passes these to a FindPersonViewModel and shows FindPersonDialog with
 * the saved size and optional title. Afterwards it stores the chosen person in Person, or null on
 * cancel, saves a changed size and terminates the work item. Callers set Person, Title,
 * ExcludeList and FindText before Run and read Person afterwards.
 */
namespace FTM.UI.Common
{
    using FTM.Data;
    using FTM.Shared;
    using Microsoft.Practices.SmartClient.Library;
    using TaldaTor.Shared;
    using TaldaTor.Shared.Interfaces;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;

    public class FindPersonDialogController : WorkItemController
    {
        private string _title = "";
        /// <summary>
        /// Serves both as the initial selection given to the dialog and as the result read after
        /// Run; Run overwrites it whichever button closes the dialog.
        /// </summary>
        private IPerson _person;
        private List<IPerson> _excludeList;

        public FindPersonDialogController()
        {
        }

        public IPerson Person
        {
            get
            {
                return _person;
            }
            set
            {
                _person = value;
            }
        }

        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                _title = value;
            }
        }

        public List<IPerson> ExcludeList
        {
            get
            {
                return _excludeList;
            }
            set
            {
                _excludeList = value;
            }
        }

        public string FindText { get; set; }

        public override void Run()
        {
            var data = WorkItem.Services.Get<IDataService>(true);
            var pcomparer = new PersonComparer("R");

            var personDateComparer = new PersonDateComparer(
                FactTypeID.Birth,
                false);

            var cachedComparer = new CachableComparer<IPerson>(
                pcomparer,
                personDateComparer);

            // Compares people by ID, resolving each through data.People.Get and ordering them with
            // the combined comparer; its cache is switched on before the bookmark list is built
            // with it.
            var pidComparer = new PersonIDComparer(data.People.Get, cachedComparer);
            ((ICaching)pidComparer).EnableCache();

            // The cast means Run requires the data service to be a DataManager; when it has no
            // bookmarks, bookmarkList stays null.
            var bookmarks = ((DataManager)data).BookmarkedPeople;
            PersonList bookmarkList = (bookmarks != null) ? new PersonList(bookmarks, pidComparer) : null;

            // Expects the root work item's state to hold the recently-used people under
            // "PersonMru" as an IList<IPerson>; only their IDs are kept.
            var mruList = new PersonList(((IList<IPerson>)WorkItem.RootWorkItem.State["PersonMru"]).Select(p => p.ID));

            PersonID homePersonID = data.HomePerson;

            var excludedIds = new List<int>();
            if (_excludeList != null && _excludeList.Count > 0)
            {
                // we need to filter the bookmarks and mru lists using the same criteria as the main data source
                excludedIds = _excludeList.Select(p => (int)p.ID).ToList();
                // Example: excluding IDs 5 and 9 turns an MRU list of 3, 5, 7 into 3, 7, and a
                // home person of 9 becomes 0 below, so excluded people are neither listed here nor
                // offered as home person.
                bookmarkList = (bookmarkList != null) ? new PersonList(bookmarkList.Where(p => !excludedIds.Contains(p)), null, true) : null;
                mruList = new PersonList(mruList.Where(p => !excludedIds.Contains(p)), null, true);

                if (excludedIds.Contains((int)homePersonID))
                {
                    homePersonID = (PersonID)0;
                }
            }

            var viewModel = new FindPersonViewModel(data.People.Get, data.People as IFtmSortedPersonProvider)
            {
                SelectedPerson = (_person != null) ? _person.ID : (PersonID)0,
                HomePerson = homePersonID,
                Mru = mruList,
                Bookmarks = bookmarkList,
                FindText = FindText,
                ExcludedIds = excludedIds
            };

            using (var form = new FindPersonDialog(viewModel))
            {
                form.Size = Settings.Default.FindPersonDialogSize;

                if (!string.IsNullOrEmpty(this._title))
                {
                    // allow custom title for this use
                    form.Text = this._title;
                }

                // On OK the selected ID is resolved back to an IPerson through the data service;
                // any other result clears Person.
                if (form.ShowDialog() == DialogResult.OK)
                {
                    _person = data.People.Get(viewModel.SelectedPerson);
                }
                else
                {
                    _person = null;
                }

                if (form.Size != Settings.Default.FindPersonDialogSize)
                {
                    Settings.Default.FindPersonDialogSize = form.Size;
                }
            }

            WorkItem.Terminate();
        }
    }
}
