using System;
using System.Collections.Generic;
using System.Windows.Input;
using FTM.Shared.ViewModels;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.SmartClient.Library;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.TreeSharingModule.Controls.SpouseSelectionControls
{
    /// <summary>
    /// The add-spouse dialog's data: the name typed in and its sex, or the person of the tree
    /// chosen in Find Individual (which then gives the name and sex).
    /// </summary>
    public class AddPersonDialogViewModal : ViewModelBase
    {
        private readonly WorkItem _workItem;

        public AddPersonDialogViewModal(WorkItem workItem)
        {
            _workItem = workItem;
        }

        public string Title
        {
            get => Get<string>();
            set => Set(value);
        }

        public string PersonName
        {
            get => Get<string>();
            set => Set(value);
        }

        public IEnumerable<Sex> Sexes => new[] { Sex.Male, Sex.Female, Sex.Unknown };

        public Sex SelectedSex
        {
            get => Get<Sex>();
            set => Set(value);
        }

        public IPerson SelectedExistedPerson
        {
            get => Get<IPerson>();
            set => Set(value);
        }

        public ICommand ChooseExistingPersonCommand => Get<ICommand>() ?? CreateCommand(ChooseExistingPerson);

        private void ChooseExistingPerson()
        {
            var controlledWorkItem = _workItem.WorkItems.AddNew<ControlledWorkItem<FTM.UI.Common.FindPersonDialogController>>();
            controlledWorkItem.Run();
            IPerson person = controlledWorkItem.Controller.Person;
            if (person != null)
            {
                SelectedExistedPerson = person;
                PersonName = person.Name?.ToString();
                SelectedSex = person.Sex;
            }
        }
    }
}
