/*
 * Wraps a ComputerAddressBookViewModel in a dialog that adds the selected address book entries to
 * a guest list. Tab index 0 works on group selections and tab index 1 works on contact selections.
 * The constructor builds the wrapped view model and listens to its property changes. Each change
 * in tab, selection or detail recomputes the button title and the add command's enabled state.
 * Executing the add command hands the real work to commands on ContactDetailViewModel objects made
 * by the wrapped view model, then raises CloseRequest.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using TaldaTor.Shared.Contacts;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using Microsoft.Practices.CompositeUI;
using FTM.Shared;
using FTM.Shared.ViewModels;
using FTM.UI.Common;
using FTM.UI.Common.Services;
using FTM.Data.NextDB.Managers;
using FTM.Data;
using System.Collections.Generic;
using FTM.UI.Common.TreeVaultInviteGuest.ViewModels;

namespace FTM.UI.TreeSharingModule;

public class AddFromAddressBookDialogViewModel : ViewModelBase, IDialogViewModel
{
    #region Fields

    private readonly WorkItem _workItem;

    private RelayCommand _addRemoveGuestCommand;
    private RelayCommand _openAddressBookCommand;

    #endregion Fields

    #region Bindable Properties
    public IDbContactDetailManager ContactDetailManager
    {
        get
        {
            // Returns null, not an exception, when the data service is not a DataManager or when
            // it has no NextDB.
            return (_workItem.Services.Get<IDataService>() as DataManager)?.NextDB?.DbContactDetailManager;
        }
    }
    #endregion Bindable Properties

    #region Commands
    public RelayCommand AddRemoveGuestCommand
    {
        // Created once and cached. The property-changed handler calls RaiseCanExecuteChanged on
        // this same instance, so the bound button stays in sync.
        get { return _addRemoveGuestCommand ?? (_addRemoveGuestCommand = new RelayCommand(AddRemoveGuestExecute, AddRemoveGuestCanExecute)); }
    }

    private void AddRemoveGuestExecute()
    {
        bool? result = null;
        if (ComputerAddressBookViewModel.SelectedTabIndex == 0)
        {
            // A null GroupSelectedItems becomes an empty list, so the Any checks below never see
            // null.
            var selectedItems = ComputerAddressBookViewModel.GroupSelectedItems?.Select(ComputerAddressBookViewModel.CreateContactDetailViewModel)?.ToList() ?? new List<ContactDetailViewModel>();

            // With no explicit selection the whole selected group is used. Each unchecked
            // ContactViewModel in it is added through its own detail view model, and items of
            // other types are skipped.
            if (!selectedItems.Any() && ComputerAddressBookViewModel.SelectedGroup?.Items?.Any() == true)
            {
                foreach (var item in ComputerAddressBookViewModel.SelectedGroup.Items)
                {
                    if (item is ContactViewModel contact && !contact.IsChecked)
                    {
                        ComputerAddressBookViewModel.CreateContactDetailViewModel(contact).AddGroupToGuestListCommand.Execute(null);
                    }
                }
            }

            else if (selectedItems.Any())
            {
                // Only unchecked selections are passed to CreateContacts. Every selected detail is
                // then refreshed, including ones that were already checked.
                var selectedGroupItems = ComputerAddressBookViewModel.GroupSelectedItems.Where(x => !x.IsChecked).ToList();

                ComputerAddressBookViewModel.CreateContacts(selectedGroupItems);

                foreach (var item in selectedItems)
                {
                    item.UpdateContactDetail();
                }
            }
            // Tab 0 closes with true even when no branch above ran because there was nothing to
            // add.
            result = true;
        }
        else if (ComputerAddressBookViewModel.SelectedTabIndex == 1)
        {
            var selectedItems = ComputerAddressBookViewModel.SelectedItems?.Select(ComputerAddressBookViewModel.CreateContactDetailViewModel)?.ToList() ?? new List<ContactDetailViewModel>();

            if (selectedItems.Any())
            {
                // Here the filter is on IsCheckedContact of the detail view model, while the
                // can-execute check uses IsChecked on the raw selected items.
                var selectedContactItems = selectedItems.Where(a => !a.IsCheckedContact);
                foreach (var item in selectedContactItems)
                {
                    item.AddContactToGuestListCommand.Execute(null);
                }
            }
            result = true;
        }
        else
        {
            // Any tab index other than 0 or 1 closes the dialog with false.
            result = false;
        }

        CloseRequest?.Invoke(this, result);
    }

    /// <summary>
    /// Mirrors the execute logic. On tab 0 with a selection, at least one selected item must be
    /// unchecked. For example, if two items are selected and both are checked, this returns false
    /// even if the group still has unchecked contacts. Without a selection, the selected group must
    /// contain an unchecked ContactViewModel. Tab 1 also requires a ContactDetail.
    /// </summary>
    private bool AddRemoveGuestCanExecute()
    {
        if (ComputerAddressBookViewModel.SelectedTabIndex == 0)
        {
            if ((ComputerAddressBookViewModel.GroupSelectedItems?.Count ?? 0) > 0)
            {
                if (ComputerAddressBookViewModel.GroupSelectedItems?.Any(x => !x.IsChecked) ?? false)
                    return true;
            }
            else
            {
                if (ComputerAddressBookViewModel.SelectedGroup?.Items?.Any() ?? false)
                {
                    foreach (var item in ComputerAddressBookViewModel.SelectedGroup.Items)
                    {
                        if (item is ContactViewModel contact && !contact.IsChecked)
                            return true;
                    }
                }
            }
        }
        else if (ComputerAddressBookViewModel.SelectedTabIndex == 1)
        {
            if (ComputerAddressBookViewModel.ContactDetail != null)
            {
                return ComputerAddressBookViewModel.SelectedItems?.Any(x => !x.IsChecked) == true;
            }
        }

        return false;
    }

    public RelayCommand OpenAddressBookCommand
    {
        get { return _openAddressBookCommand ?? (_openAddressBookCommand = new RelayCommand(OpenAddressBookExecute, OpenAddressBookCanExecute)); }
    }

    /// <summary>
    /// Forwards to the detail view model of the active tab and does nothing when that detail is
    /// null.
    /// </summary>
    private void OpenAddressBookExecute()
    {
        if (ComputerAddressBookViewModel.SelectedTabIndex == 0 && ComputerAddressBookViewModel.GroupContactDetail != null)
        {
            ComputerAddressBookViewModel.GroupContactDetail.OpenAddressBookCommand.Execute(null);
        }
        else if (ComputerAddressBookViewModel.SelectedTabIndex == 1 && ComputerAddressBookViewModel.ContactDetail != null)
        {
            ComputerAddressBookViewModel.ContactDetail.OpenAddressBookCommand.Execute(null);
        }
    }

    /// <summary>
    /// Reports whatever the active tab's detail command reports. With no detail, or on another tab,
    /// it is false.
    /// </summary>
    private bool OpenAddressBookCanExecute()
    {
        if (ComputerAddressBookViewModel.SelectedTabIndex == 0)
        {
            return ComputerAddressBookViewModel.GroupContactDetail?.OpenAddressBookCommand.CanExecute(null) == true;
        }
        else if (ComputerAddressBookViewModel.SelectedTabIndex == 1 && ComputerAddressBookViewModel.ContactDetail != null)
        {
            return ComputerAddressBookViewModel.ContactDetail.OpenAddressBookCommand.CanExecute(null) == true;
        }
        return false;
    }

    #endregion Commands

    #region Constructor

    public AddFromAddressBookDialogViewModel(WorkItem workItem)
    {
        _workItem = workItem;
        RaisePropertyChanged(nameof(AddGuestButtonTitle));
        // Subscribing right after construction means every later tab or selection change reaches
        // the handler below.
        ComputerAddressBookViewModel = new ComputerAddressBookViewModel(_workItem, new GuestFunctions(workItem, null, null), false);
        ComputerAddressBookViewModel.PropertyChanged += ComputerAddressBookViewModel_PropertyChanged;
    }

    /// <summary>
    /// Only the listed properties affect the title or the add command; other notifications are
    /// ignored.
    /// </summary>
    private void ComputerAddressBookViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        switch (e.PropertyName)
        {
            case nameof(ComputerAddressBookViewModel.SelectedTabIndex):
            case nameof(ComputerAddressBookViewModel.ContactDetail):
            case nameof(ComputerAddressBookViewModel.SelectedItems):
            case nameof(ComputerAddressBookViewModel.GroupContactDetail):
            case nameof(ComputerAddressBookViewModel.GroupSelectedItems):
            case nameof(ComputerAddressBookViewModel.GroupSelectedItem):
            case nameof(ComputerAddressBookViewModel.SelectedItem):
                RaisePropertyChanged(nameof(AddGuestButtonTitle));
                AddRemoveGuestCommand.RaiseCanExecuteChanged();
                break;
        }
    }

    /// <summary>
    /// On tab 0 a count of 0 with a selected group gives the group text, 3 gives the plural text,
    /// and 1 (or 0 with no group) gives the singular text. On tab 1 a null SelectedItems makes the
    /// lifted comparison false, so it falls to the singular text. Any other tab gives the plain Add
    /// text.
    /// </summary>
    public string AddGuestButtonTitle
    {
        get
        {
            if (ComputerAddressBookViewModel.SelectedTabIndex == 0)
            {
                var count = ComputerAddressBookViewModel.GroupSelectedItems?.Count ?? 0;
                if (count == 0 && ComputerAddressBookViewModel.SelectedGroup != null)
                {
                    return GlobalStrings.AddGroupToGuestList;
                }
                else if (count > 1)
                {
                    return GlobalStrings.AddContactsToGuestList;
                }
                return GlobalStrings.AddContactToGuestList;
            }
            else if (ComputerAddressBookViewModel.SelectedTabIndex == 1)
            {
                if (ComputerAddressBookViewModel.SelectedItems?.Count > 1)
                {
                    return GlobalStrings.AddContactsToGuestList;
                }
                return GlobalStrings.AddContactToGuestList;
            }
            return GlobalStrings.Add;
        }
    }

    #endregion Constructor

    /// <summary>
    /// Assigned only in the constructor; all commands and the title read it and never replace it.
    /// </summary>
    public ComputerAddressBookViewModel ComputerAddressBookViewModel { get; }

    #region IDialogViewModel

    public IntPtr OwnerHandle { get; set; }
    public IntPtr Handle { get; set; }
    /// <summary>
    /// Raised with true or false by the add command so the hosting dialog can close.
    /// </summary>
    public event EventHandler<bool?> CloseRequest;
    public event EventHandler<Action> InvokeInUIThreadRequest;
    public void OnDialogClosed()
    {
    }

    public void OnDialogShown()
    {
    }

    #endregion IDialogViewModel
}
