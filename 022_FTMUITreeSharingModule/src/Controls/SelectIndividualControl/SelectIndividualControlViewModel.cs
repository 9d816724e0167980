/*
 * Holds the person shown by the select-individual control, its display name and life span, and the
 * recent-person menu entries. The constructor resolves the data manager before it picks the
 * starting person, because the fallback lookups need it, then builds the menu once from the root
 * work item's PersonMru state. The command opens a find-person dialog in a child work item and
 * takes its choice when the ID differs.
 */
using FTM.Data;
using FTM.Shared.ViewModels;
using FTM.UI.Common;
using FTM.UI.Controls;
using FTM.UI.TreeSharingModule.Views.StickyNotesTab.AddFactDialog;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.SmartClient.Library;
using TaldaTor.Shared.Interfaces;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;


namespace FTM.UI.TreeSharingModule.Controls.SelectIndividualControl
{
    public class SelectIndividualControlViewModel : ViewModelBase
    {
        private readonly DataManager _dataManager;

        private readonly WorkItem _workItem;

        public SelectIndividualControlViewModel(WorkItem workItem) {
            _workItem = workItem;
            _dataManager = _workItem.Services.Get<IDataService>() as DataManager;
            Person = GetCurrentPerson();
            UpdatePersonMRUMenu();
        }

        public IPerson Person
        {
            get { return Get<IPerson>(); }
            set {
                // Compares by ID only, so a different object for the same person is not stored;
                // two nulls also count as equal and return early.
                if (Person?.ID == value?.ID)
                    return;
                Set(value);
                // The name and life span are computed from Person, so their bindings are told to
                // read them again.
                RaisePropertyChanged("PersonName");
                RaisePropertyChanged("LifeSpan");
            }
        }

        public ICommand PeopleIndividualCommand
        {
            get { return Get<ICommand>() ?? CreateCommand(PeopleIndividualExecute); }
        }

        private void PeopleIndividualExecute()
        {
            // Falls back to the same lookup the constructor uses when no person is held; if none
            // is found, no dialog opens.
            IPerson person = Person ?? GetCurrentPerson();
            if (person is null)
                return;
            var controller = _workItem.WorkItems.AddNew<ControlledWorkItem<FindPersonDialogController>>();

            controller.Controller.Person = person;

            controller.Run();

            if (controller.Controller.Person != null && person.ID != controller.Controller.Person.ID)
            {
                Person = controller.Controller.Person;
            }
        }

        /// <summary>
        /// Picks the selected person in the root state, else the home person, else the first person
        /// in the database.
        /// </summary>
        private IPerson GetCurrentPerson() {
            IPerson person = null;
            person = (IPerson)_workItem.RootWorkItem.State["SelectedPerson"];
            if (person is null)
            {
                person = _dataManager.People.Get(_dataManager.HomePerson);
            }
            if (person is null)
            {
                var dbPerson = _dataManager.NextDB.DbPersonManager.GetFirstPerson();
                person = _dataManager.People.Get(dbPerson.ID);
            }
            return person;
        }

        public IList<MenuItemViewModel> MRUPersonMenuItems { get; set; }

        public string PersonName
        {
            get { return Person?.Name?.ToString() ?? FTM.Shared.GlobalStrings.PersonNameUnknown; }
        }

        public string LifeSpan
        {
            get
            {
                string lifeSpan = Person?.ToString("ls");
                // A life span L becomes "( L )"; with none the result is empty, not empty
                // brackets.
                if (string.IsNullOrEmpty(lifeSpan))
                    return string.Empty;
                return "( " + lifeSpan + " )";
            }
        }

        private void UpdatePersonMRUMenu()
        {
            MRUPersonMenuItems = new List<MenuItemViewModel>();
            foreach (var person in _workItem.RootWorkItem.State["PersonMru"] as List<IPerson>)
            {
                var mruPerson = person.ToString();
                string lifeSpan = person.ToString("ls");
                // Unlike LifeSpan, the menu header appends " (L)" with no spaces inside the
                // brackets.
                if (!string.IsNullOrEmpty(lifeSpan))
                    mruPerson += $" ({lifeSpan})";

                MenuItemViewModel menuItemViewModel = new()
                {
                    Header = mruPerson,
                    Person = person
                };
                MRUPersonMenuItems.Add(menuItemViewModel);
            }
        }
    }
}
