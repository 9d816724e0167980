using System;
using System.Linq;
using System.Windows.Input;
using FTM.Shared;
using FTM.Shared.ViewModels;
using FTM.UI.Common.Services;
using FTM.UI.Common.TreeVaultInviteGuest.ViewModels;
using Microsoft.Practices.CompositeUI;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.TreeSharingModule
{
    /// <summary>
    /// The guest typed in by hand (a new one) or edited: name, e-mail address and phone numbers
    /// (comma separated), saved as the tree's guest through the sharing service on OK. The e-mail
    /// of a guest already invited stays as it is.
    /// </summary>
    public class EditGuestDialogViewModel : ViewModelBase, IDialogViewModel
    {
        private readonly WorkItem _workItem;
        private readonly PersonViewModel _guest;

        public EditGuestDialogViewModel(WorkItem workItem)
            : this(workItem, null, false)
        {
        }

        public EditGuestDialogViewModel(WorkItem workItem, PersonViewModel guest, bool invitationSend)
        {
            _workItem = workItem;
            _guest = guest;
            IsNew = guest == null;
            IsEmailEditable = !invitationSend;
            Name = guest?.PersonName;
            Email = guest?.PersonEmail;
            Phones = guest?.PersonPhone;
        }

        public bool IsNew { get; }

        public bool IsEmailEditable { get; }

        public string Name { get => Get<string>(); set { if (Set(value)) RaisePropertyChanged(nameof(CanSave)); } }

        public string Email { get => Get<string>(); set { if (Set(value)) RaisePropertyChanged(nameof(CanSave)); } }

        public string Phones { get => Get<string>(); set { if (Set(value)) RaisePropertyChanged(nameof(CanSave)); } }

        /// <summary>
        /// A guest needs a name or an address, an address with '@', and phone numbers the
        /// program's phone check (when one is registered) accepts.
        /// </summary>
        public bool CanSave
        {
            get
            {
                if (string.IsNullOrWhiteSpace(Name) && string.IsNullOrWhiteSpace(Email))
                    return false;
                if (!string.IsNullOrWhiteSpace(Email) && !Email.Contains("@"))
                    return false;
                var validator = _workItem?.Services.Get<IEditGuestDialogPhoneValidator>();
                return validator == null || SplitPhones().All(validator.IsValidPhone);
            }
        }

        public ICommand OkCommand => Get<ICommand>() ?? CreateCommand(Save, () => CanSave);

        public ICommand CancelCommand => Get<ICommand>() ?? CreateCommand(() => CloseRequest?.Invoke(this, false));

        private string[] SplitPhones() =>
            (Phones ?? string.Empty).Split(',').Select(p => p.Trim()).Where(p => p.Length > 0).Distinct().ToArray();

        /// <summary>
        /// Saves the guest and closes the dialog; without a sharing service nothing is saved.
        /// </summary>
        public void Save()
        {
            var service = _workItem?.Services.Get<ITreeVaultSharingBaseService>() as ITreeVaultSharingService;
            if (service == null || !CanSave)
            {
                return;
            }
            var guest = _guest ?? new PersonViewModel();
            guest.PersonName = Name?.Trim();
            string email = IsEmailEditable ? Email?.Trim() : guest.PersonEmail;
            bool newContact = IsNew || !string.Equals(email, guest.PersonEmail, StringComparison.OrdinalIgnoreCase);
            if (IsNew)
            {
                guest.PersonEmail = email;
            }
            service.SaveGuest(guest, email, SplitPhones(), newContact);
            CloseRequest?.Invoke(this, true);
        }

        #region IDialogViewModel

        public IntPtr OwnerHandle { get; set; }

        public IntPtr Handle { get; set; }

        public event EventHandler<bool?> CloseRequest;

        public event EventHandler<Action> InvokeInUIThreadRequest;

        public void OnDialogShown()
        {
        }

        public void OnDialogClosed()
        {
        }

        #endregion
    }
}
