/*
 * Declares contracts for contact lists: creating contacts from view models and returning their
 * IDs, reading single, multiple and group selection, removing, filtering by invitation state and
 * sending invitations. It also declares a disposable contacts source that reports selection
 * changes.
 */
using FTM.UI.Common.TreeVaultInviteGuest.ViewModels;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Data;

namespace FTM.UI.TreeSharingModule
{
    internal interface IAddFromAddressBookDialogViewModel2
    {
        void OnSelectionChanged();
    }

    public interface IContactCreator
    {
        IEnumerable<long> CreateContacts(IList<ContactViewModel> contacts);

        ContactViewModel SelectedItem { get; }

        IEnumerable<ContactViewModel> SelectedItems { get; }

        ContactViewModel GroupSelectedItem { get; }

        CollectionViewGroup SelectedGroup { get; }

        int ContactsInMultipleSelection { get; }

        bool IsMultiSelection { get; }

        bool IsAllSelectedChecked { get; }

        Task<bool> RemoveContacts(IEnumerable<ContactViewModel> contacts);

        void UpdateGroupsCheck();

        void UpdateAllInfo();

        IEnumerable<ContactViewModel> FilterContactsByInvited(IList<ContactViewModel> contacts, bool invited, bool includeNotAdded);

        void SendInvitation(IEnumerable<ContactViewModel> contacts, bool resend);

        /// <summary>
        /// These four flags describe the selection by size, one or several, and by checked state.
        /// </summary>
        bool IsSeveralNonCheckedSelected { get; }

        bool IsSeveralCheckedSelected { get; }

        bool IsSingleNonCheckedSelected { get; }

        bool IsSingleCheckedSelected { get; }

        bool IsSelectedItemsInSingleGroup { get; }

        bool IsAllWithNonCheckedSelectedItemsInSingleGroup { get; }

        event EventHandler OnMultiSelectedChanged;

        void RaisePanelButtonCanExecuteChanged();
    }

    /// <summary>
    /// A source of contacts that notifies property changes and raises SelectionChanged; its owner
    /// must dispose it, and OnActivated is called when it is activated.
    /// </summary>
    public interface IContactsSourceViewModel : INotifyPropertyChanged, IDisposable
    {
        event EventHandler SelectionChanged;

        void OnActivated();
    }
}
