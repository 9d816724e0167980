/*
 * Holds the state shared by the find-person controller and its dialog: the bookmark and
 * recently-used lists, search text, home person, excluded IDs, and the resolver and sorted
 * provider fixed at construction. Only SelectedPerson raises PropertyChanged, so bindings see
 * selection changes but not changes to the other properties.
 */
namespace FTM.UI.Common
{
    using FTM.Data;
    using FTM.Shared;
    using TaldaTor.Shared;
    using TaldaTor.Shared.Interfaces;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows.Forms;

    public class FindPersonViewModel : INotifyPropertyChanged
    {
        private PersonID _selectedPerson;
        private IFtmSortedPersonProvider _sortedPersonProvider;

        public event PropertyChangedEventHandler PropertyChanged;

        public FindPersonViewModel(Func<PersonID, IPerson> resolver, IFtmSortedPersonProvider sortProvider)
        {
            this.PersonResolver = resolver;
            this.SortedPersonProvider = sortProvider;
        }

        public PersonList Bookmarks { get; set; }
        public string FindText { get; set; }
        public PersonID HomePerson { get; set; }
        public PersonList Mru { get; set; }

        public IList<int> ExcludedIds { get; set; }

        public Func<PersonID, IPerson> PersonResolver { get; private set; }

        public IFtmSortedPersonProvider SortedPersonProvider { get; private set; }

        public PersonID SelectedPerson
        {
            get
            {
                return _selectedPerson;
            }
            set
            {
                // The field is set before the event fires, so handlers reading SelectedPerson see
                // the new value; the event fires even when the value is unchanged.
                _selectedPerson = value;
                OnPropertyChanged("SelectedPerson");
            }
        }

        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
