/*
 * Shows a modal find-person dialog and returns the person the user picked, or null if the dialog
 * was not accepted. Run gathers the bookmarked people, the most-recently-used list from the root
 * work item's "PersonMru" state and the home person. It removes any excluded people from those
 * lists and passes them, with the finder settings, to a FindPersonViewModel. After the dialog
 * closes, Run reads the view model's SelectedPerson back into Person, saves a changed dialog size,
 * and terminates the work item. Callers set Person, Title, ExcludeList and the mode flags first,
 * and read Person after Run returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Practices.SmartClient.Library;
using Microsoft.Practices.CompositeUI;
using TaldaTor.Shared.Interfaces;
using FTM.Data;
using System.Windows.Forms;
using TaldaTor.Shared;

namespace FTM.UI.Common
{
    public class FindPersonDialogController : WorkItemController
    {
        /// <summary>
        /// Holds the preselected person going in and the chosen person, or null, after Run.
        /// </summary>
        IPerson _person;
        List<IPerson> _excludeList;
        private string _title = "";

        public FindPersonDialogController()
            : base()
        {
        }
        public IPerson Person
        {
            get { return _person; }
            set { _person = value; }
        }

        public string Title
        {
            get { return _title; }
            set { _title = value; }
        }

        public List<IPerson> ExcludeList
        {
            get { return _excludeList; }
            set { _excludeList = value; }
        }

        public bool IsMatchingMode { get; set; }
        public bool IsMatchButtonEnable { get; set; }
        public String FindText { get; set; }

        public override void Run()
        {
            IDataService dataService = WorkItem.Services.Get<IDataService>(true);
            IList<PersonID> bookmarkedPeople = ((DataManager)dataService).BookmarkedPeople;


            // The "PersonMru" state entry must hold a non-null person list, since Select throws on
            // null.
            FTM.Shared.PersonList mru = new FTM.Shared.PersonList(((IList<IPerson>)WorkItem.RootWorkItem.State["PersonMru"]).Select(p => (PersonID)p.ID));
            PersonID homePerson = dataService.HomePerson;

            List<int> excludedIds = new List<int>();
            // Filtering happens only for a non-empty exclude list; otherwise excludedIds stays an
            // empty list rather than null. For example, excluding IDs 5 and 9 with home person 9
            // drops both IDs from the bookmarks and the MRU list and sets homePerson to 0.
            if (_excludeList != null && _excludeList.Count > 0)
            {
                excludedIds = _excludeList.Select(p => (int)p.ID).ToList();
                bookmarkedPeople = bookmarkedPeople != null ? bookmarkedPeople.Where(p => !excludedIds.Contains(p)).ToList() : null;
                mru = new FTM.Shared.PersonList(mru.Where(p => !excludedIds.Contains(p)), null, true);

                if (excludedIds.Contains(homePerson))
                    homePerson = 0;
            }

            // An ID of 0 stands for no person here, both for HomePerson and for SelectedPerson
            // when no person was passed in. The match button is forced off unless matching mode is
            // on.
            FindPersonViewModel viewModel =
                new FindPersonViewModel(dataService.People.Get, dataService.People as IFtmSortedPersonProvider)
                {
                    SelectedPerson = _person != null ? _person.ID : 0,
                    HomePerson = homePerson,
                    Mru = mru,
                    BookmarkedPeopleProvider = new FTM.Shared.Controls.FindPersonDialog.BookmarkedPeopleProvider(bookmarkedPeople, dataService.People, (dataService.People as FtmPersonManager)?.DbManager),
                    FindText = FindText,
                    ExcludedIds = excludedIds,
                    IsMatchingMode = IsMatchingMode,
                    IsMatchButtonEnable = IsMatchingMode ? IsMatchButtonEnable : false
                };
                
            using (FindPersonDialog dialog =
                    new FindPersonDialog(viewModel))
            {
                dialog.Size = FTM.Shared.Settings.Default.FindPersonDialogSize;
                if (!string.IsNullOrEmpty(_title))
                {
                    dialog.Text = _title;
                }
                // Any result other than OK, including closing the window, clears Person.
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    _person = dataService.People.Get(viewModel.SelectedPerson);
                }
                else
                {
                    _person = null;
                }
                // The setting is written only when the user resized the dialog.
                if (dialog.Size != FTM.Shared.Settings.Default.FindPersonDialogSize)
                {
                    FTM.Shared.Settings.Default.FindPersonDialogSize = dialog.Size;
                }
            }
            WorkItem.Terminate();
        }
    }
}
