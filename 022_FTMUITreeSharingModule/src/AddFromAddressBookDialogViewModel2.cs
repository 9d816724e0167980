/*
 * Shows address book contacts in a two-list picker, leaving out anyone already a guest, and saves
 * the chosen list as guests. The constructor wires a Contacter, the picker and an
 * ImportedContactCollection, loads the default contacts, then builds the source lists. Each
 * ContactsChanged event rebuilds those lists from scratch. Each provider flag on the Contacter
 * adds or releases that provider's contacts in the collection. The Contacter's processing events
 * switch the picker's busy state. The add and cancel commands each end by raising CloseRequest.
 */
using TaldaTor.Shared.Interfaces;
using Microsoft.Practices.CompositeUI;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using FTM.Shared;
using FTM.Shared.ViewModels;
using FTM.UI.Common;
using FTM.UI.Common.TreeVaultInviteGuest.ViewModels;
using FTM.UI.Common.Services;
using TaldaTor.Shared.Contacts;

namespace FTM.UI.TreeSharingModule;

public class AddFromAddressBookDialogViewModel2 : ViewModelBase, IAddFromAddressBookDialogViewModel2, IDialogViewModel
{
    #region Fields

    private readonly WorkItem _workItem;

    /// <summary>
    /// Its provider flags decide which sources ContactsCollection holds, and its processing events
    /// drive FromListToListViewModel.IsBusy.
    /// </summary>
    private readonly Contacter _contacter;
    /// <summary>
    /// Resolved once by a hard cast, which throws if the registered service is not an
    /// ITreeVaultSharingService. FilterNotAddedContacts reads Guests from it while the constructor
    /// runs.
    /// </summary>
    private readonly ITreeVaultSharingService _treeVaultSharingService;
    #endregion Fields

    #region Bindable Properties

    public ImportedContactCollection ContactsCollection { get; }

    /// <summary>
    /// Holds the AllContacts list plus one list per non-empty group name. The whole dictionary is
    /// replaced on every rebuild rather than edited in place.
    /// </summary>
    public Dictionary<string, ObservableCollection<ContactViewModel>> ContactsSources
    {
        get => Get<Dictionary<string, ObservableCollection<ContactViewModel>>>();
        set => Set(value);
    }

    public FromListToListViewModel<ContactViewModel> FromListToListViewModel { get; private set; }

    #endregion Bindable Properties

    #region Commands

    private RelayCommand _openAddressBookCommand;
    public RelayCommand OpenAddressBookCommand
    {
        get { return _openAddressBookCommand ?? (_openAddressBookCommand = new RelayCommand(OpenAddressBookExecute, OpenAddressBookCanExecute)); }
    }

    /// <summary>
    /// Opens the first selected entry of the From list in its own source. Any exception is caught
    /// and dropped, so the command never fails outward.
    /// </summary>
    private void OpenAddressBookExecute()
    {
        try
        {
            var selectedContact = FromListToListViewModel.From.FirstOrDefault(x => x.IsSelected);
            if (selectedContact != null && _workItem?.Services.Get<ITreeVaultSharingBaseService>() is ITreeVaultSharingService service)
            {
                service.OpenAddressBook(selectedContact.Source, selectedContact.ContactUID);
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Re-evaluated only when OnSelectionChanged is called.
    /// </summary>
    private bool OpenAddressBookCanExecute()
    {
        return FromListToListViewModel.From.Any(x => x.IsSelected);
    }


    private RelayCommand _addGuestsCommand;
    public RelayCommand AddGuestsCommand
    {
        get { return _addGuestsCommand ?? (_addGuestsCommand = new RelayCommand(AddGuestsExecute, AddGuestsCanExecute)); }
    }

    /// <summary>
    /// A non-empty To list is saved with the flag true and the dialog closes with true. An empty
    /// list closes with false. If the service is absent, the save is skipped by the
    /// null-conditional, but the result is still true.
    /// </summary>
    private void AddGuestsExecute()
    {
        bool? result = null;
        if (FromListToListViewModel.To.Count() > 0)
        {
            ((ITreeVaultSharingService)_workItem?.Services.Get<ITreeVaultSharingBaseService>())?.SaveGuests(FromListToListViewModel.To, true);
            result = true;
        }
        else
        {
            result = false;
        }
        CloseRequest?.Invoke(this, result);
    }

    /// <summary>
    /// Always enabled, so clicking with an empty To list simply closes the dialog with false.
    /// </summary>
    private bool AddGuestsCanExecute()
    {
        return true;
    }

    private RelayCommand _cancelCommand;
    public RelayCommand CancelCommand
    {
        get { return _cancelCommand ?? (_cancelCommand = new RelayCommand(CancelExecute)); }
    }

    /// <summary>
    /// Moves every chosen contact back out of the To list before closing with false.
    /// </summary>
    private void CancelExecute()
    {
        if (FromListToListViewModel.To.Count() > 0)
        {
            FromListToListViewModel.ExcludeAllCommand.Execute(null);
        }
        CloseRequest?.Invoke(this, false);
    }

    private RelayCommand _helpCommand;
    public RelayCommand HelpCommand
    {
        get { return _helpCommand ?? (_helpCommand = new RelayCommand(HelpExecute)); }
    }

    private void HelpExecute()
    {
    }

    #endregion Commands

    #region Constructor

    public AddFromAddressBookDialogViewModel2(WorkItem workItem)
    {
        _workItem = workItem;
        _treeVaultSharingService = (ITreeVaultSharingService)_workItem?.Services.Get<ITreeVaultSharingBaseService>();

        _contacter = new Contacter(workItem);
        _contacter.PropertyChanged += contacter_PropertyChanged;
        _contacter.StartProcessing += _contacter_StartProcessing;
        _contacter.StopProcessing += _contacter_StopProcessing;

        // The search text is x and the candidate contact is y. Null text matches everything.
        // Otherwise a case-insensitive substring of the display name or the address must match, so
        // "smi" matches a display name of "John Smith". A missing name or address yields a null
        // comparison, which counts as false.
        FromListToListViewModel = new FromListToListViewModel<ContactViewModel>
        {
            SearchProcessFunc = (x, y) => x == null || ((y.Contact?.Name?.DisplayName?.IndexOf(x, StringComparison.OrdinalIgnoreCase) >= 0) || (y.Address?.IndexOf(x, StringComparison.OrdinalIgnoreCase) >= 0)),
        };

        // The collection is subscribed before LoadDefaultContacts, so any ContactsChanged raised
        // during loading rebuilds the lists. The explicit FillContactsSources call covers the case
        // where none is raised.
        ContactsCollection = new ImportedContactCollection(_workItem, _contacter, ContactGrouping.Source);
        ContactsCollection.GetSourceCollection();
        ContactsCollection.ContactsChanged += _importedContactCollection_ContactsChanged;
        ContactsCollection.LoadDefaultContacts();

        FillContactsSources();
    }

    #endregion Constructor

    #region Methods

    /// <summary>
    /// Lets the view report picker selection changes, because the open command depends on the From
    /// list's IsSelected flags.
    /// </summary>
    public void OnSelectionChanged()
    {
        _openAddressBookCommand.RaiseCanExecuteChanged();
    }

    public void OnActivated()
    {
    }
    public void Dispose()
    {
        
    }

    private void _contacter_StopProcessing()
    {
        FromListToListViewModel.IsBusy = false;
    }

    private void _contacter_StartProcessing()
    {
        FromListToListViewModel.IsBusy = true;
    }
    /// <summary>
    /// OrderBy on IsGroup puts single contacts (false) before groups (true). A group gets its own
    /// list only if its name is non-empty, not already a key, and it has members left after
    /// filtering. For example, a group of two where one member is already a guest yields a one-item
    /// list, and if both are guests the group is dropped.
    /// </summary>
    private void FillContactsSources()
    {
        var contactSourceFC = new ObservableCollection<ContactViewModel>();
        Dictionary<string, ObservableCollection<ContactViewModel>> contactsSources = new Dictionary<string, ObservableCollection<ContactViewModel>> { { GlobalStrings.AllContacts, contactSourceFC } };

        var filteredContacts = FilterNotAddedContacts(ContactsCollection.Items).OrderBy(x => x.IsGroup);
        foreach (var item in filteredContacts)
        {
            if (item.IsGroup)
            {
                if (!string.IsNullOrEmpty(item.GroupName) && !contactsSources.ContainsKey(item.GroupName))
                {
                    var newGroupContacts = filteredContacts.Where(x => item.ContactGroup.GroupContacts.Contains(x.Contact));
                    if (newGroupContacts.Count() > 0)
                    {
                        contactsSources.Add(item.GroupName, new System.Collections.ObjectModel.ObservableCollection<ContactViewModel>(newGroupContacts));
                    }
                }
            }
            else
            {
                // Only non-group entries go into the AllContacts list; groups appear solely as
                // their own keys.
                contactsSources[GlobalStrings.AllContacts].Add(item);
            }
        }
        // Setting the whole dictionary raises one change notification. The From list is then
        // pointed back at AllContacts on every rebuild.
        ContactsSources = contactsSources;

        FromListToListViewModel.From = ContactsSources[GlobalStrings.AllContacts];
    }

    /// <summary>
    /// Keeps groups, plus contacts that have a ContactUID and either an address or a display name.
    /// Entries are keyed by provider ID, provider and address, and the keys of existing guests are
    /// then removed. Group keys carry an empty email while guest keys always have one, so groups
    /// are never removed here.
    /// </summary>
    public IEnumerable<ContactViewModel> FilterNotAddedContacts(IEnumerable<ContactViewModel> contacts)
    {
        Dictionary<string, ContactViewModel> filteredDictionary = new Dictionary<string, ContactViewModel>();
        // Guests with no email are skipped, because their keys could not match any contact key
        // that has an address.
        List<string> treeVaultGuests = _treeVaultSharingService.Guests.Where(x => !string.IsNullOrEmpty(x.PersonEmail)).Select(x => CreateContactKey(x.ProviderId, x.Provider, x.PersonEmail)).ToList();
        foreach (var contact in contacts.Where(x => (x.IsGroup || (!string.IsNullOrEmpty(x.ContactUID) && ((!string.IsNullOrEmpty(x.Address) || !String.IsNullOrEmpty(x.Contact?.Name?.DisplayName)))))))
        {
            string key = CreateContactKey(contact);
            // A later entry with the same key overwrites an earlier one, which removes duplicates
            // across sources.
            filteredDictionary[key] = contact;
        }

        // The keys are copied with ToList first, because removing from the dictionary while
        // enumerating its Keys would throw.
        foreach (var key in filteredDictionary.Keys.Intersect(treeVaultGuests).ToList())
        {
            filteredDictionary.Remove(key);
        }
        return filteredDictionary.Values;
    }
    #endregion Methods

    #region EventHandlers
    /// <summary>
    /// Raised whenever the collection's contents change, including provider add and release calls
    /// from the handler below.
    /// </summary>
    private void _importedContactCollection_ContactsChanged(object sender, EventArgs e)
    {
        FillContactsSources();
    }
    /// <summary>
    /// When a provider flag turns true, that provider's contacts are added; when it turns false,
    /// they are released. Other property names are ignored.
    /// </summary>
    private void contacter_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        switch (e.PropertyName)
        {
            case nameof(Contacter.HasGoogleContacts):
                if(_contacter.HasGoogleContacts)
                {
                    ContactsCollection.AddGoogleContacts();
                }
                else
                {
                    ContactsCollection.ReleaseGoogleContacts();
                }
                break;

            case nameof(Contacter.HasOutlookContacts):
                if (_contacter.HasOutlookContacts)
                {
                    ContactsCollection.AddOutlookContacts();
                }
                else
                {
                    ContactsCollection.ReleaseOutlookContacts();
                }
                break;

            case nameof(Contacter.HasWindowsContacts):
                if (_contacter.HasWindowsContacts)
                {
                    ContactsCollection.AddWindowsContacts();
                }
                else
                {
                    ContactsCollection.ReleaseWindowsContacts();
                }
                break;

            case nameof(Contacter.HasWindowsPeople):
                if (_contacter.HasWindowsPeople)
                {
                    ContactsCollection.AddWindowsPeopleContacts();
                }
                else
                {
                    ContactsCollection.ReleaseWindowsPeopleContacts();
                }
                break;
        }
    }

    /// <summary>
    /// Groups are keyed by their ContactGroup's provider ID and provider with no email. Single
    /// contacts use their Contact's provider ID and provider plus Address, matching the guest keys
    /// in FilterNotAddedContacts.
    /// </summary>
    private static string CreateContactKey(ContactViewModel contactViewModel)
    {
        string key = string.Empty;
        if (contactViewModel.IsGroup)
        {
            key = CreateContactKey(contactViewModel.ContactGroup.ProviderID, contactViewModel.ContactGroup.Provider);
        }
        else
        {
            key = CreateContactKey(contactViewModel.Contact.ProviderID, contactViewModel.Contact.Provider, contactViewModel.Address);
        }

        return key;
    }

    /// <summary>
    /// Builds "providerID_provider_email" from the provider enum's text form, so a group key ends
    /// with a trailing underscore.
    /// </summary>
    private static string CreateContactKey(string providerID, ContactProvider provider, string email = "")
    {
        return $"{providerID}_{provider}_{email}";
    }
    #endregion EventHandlers

    #region IDialogViewModel

    public IntPtr OwnerHandle { get; set; }
    public IntPtr Handle { get; set; }
    /// <summary>
    /// Raised by the add and cancel commands with the dialog result.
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
