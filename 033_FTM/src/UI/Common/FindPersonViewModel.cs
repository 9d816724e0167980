/*
 * Carries the find-person dialog's inputs and its result. The resolver and sort provider are fixed
 * at construction, while the other inputs are set once by the controller. SelectedPerson is the
 * only property that raises a change notification, so the dialog and the controller both see the
 * user's current pick.
 */
using System;
using System.Collections.Generic;
using TaldaTor.Shared.Interfaces;
using FTM.Data;
using FTM.Shared.ViewModels;

namespace FTM.UI.Common
{
    public class FindPersonViewModel : ViewModelBase
    {
        private PersonID _selectedPerson;
        private IFtmSortedPersonProvider _sortedPersonProvider;

        public FindPersonViewModel(Func<PersonID, IPerson> resolver, IFtmSortedPersonProvider sortProvider)
        {
            PersonResolver = resolver;
            SortedPersonProvider = sortProvider;
        }

        public FTM.Shared.Controls.FindPersonDialog.BookmarkedPeopleProvider BookmarkedPeopleProvider { get; set; }

        public String FindText { get; set; }

        public PersonID HomePerson { get; set; }

        public FTM.Shared.PersonList Mru { get; set; }

        public IList<int> ExcludedIds { get; set; }

        public Func<PersonID, IPerson> PersonResolver { get; private set; }
        public IFtmSortedPersonProvider SortedPersonProvider { get; private set; }

        public PersonID SelectedPerson
        {
            get { return _selectedPerson; }
            // The notification lets bound views follow the selection as it changes.
            set { _selectedPerson = value; RaisePropertyChanged("SelectedPerson"); }
        }

        public bool IsMatchingMode { get; set; }
        public bool IsMatchButtonEnable { get; set; }
    }
}
