using System;
using System.Drawing;
using System.Windows.Media.Imaging;
using FTM.Shared.TreeVault;
using FTM.Shared.ViewModels;
using TaldaTor.Shared.Contacts;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.Common.TreeVaultInviteGuest.ViewModels
{
    /// <summary>
    /// One guest of the shared tree: the contact detail (e-mail) invited, the tree person it is
    /// matched with, and how far its invitation has come.
    /// </summary>
    public class PersonViewModel : ViewModelBase
    {
        /// <summary>
        /// A guest matched with the tree person given (null: not matched).
        /// </summary>
        public PersonViewModel(IPerson person = null)
        {
            Person = person;
            PersonId = person == null ? (long?)null : (int)person.ID;
        }

        /// <summary>
        /// The guest's id; the records of one guest (one per e-mail) share it.
        /// </summary>
        public string GuestId { get => Get<string>(); set => Set(value); }

        public string PersonName { get => Get<string>(); set => Set(value); }

        public string PersonEmail { get => Get<string>(); set => Set(value); }

        /// <summary>
        /// The tree person the guest is matched with; null while unmatched.
        /// </summary>
        public long? PersonId { get => Get<long?>(); set => Set(value); }

        public IPerson Person { get => Get<IPerson>(); set => Set(value); }

        public bool IsMatched => PersonId != null;

        public Sex PersonSex { get => Get<Sex>(); set => Set(value); }

        public IDate PersonBirthdate { get => Get<IDate>(); set => Set(value); }

        /// <summary>
        /// The birth date as shown; empty without one.
        /// </summary>
        public string FormattedBirthdate => PersonBirthdate?.ToString() ?? string.Empty;

        public bool IsAlive { get => Get<bool>(); set => Set(value); }

        public Image PersonImage { get => Get<Image>(); set => Set(value); }

        /// <summary>
        /// The guest's phone numbers, comma-separated.
        /// </summary>
        public string PersonPhone { get => Get<string>(); set => Set(value); }

        public string Notes { get => Get<string>(); set => Set(value); }

        /// <summary>
        /// The id of the guest's chosen e-mail among its contact's e-mails; null: none chosen.
        /// </summary>
        public long? PrefferedEmailContact { get => Get<long?>(); set => Set(value); }

        /// <summary>
        /// False for an e-mail that came from an address book (it is kept as the book has it).
        /// </summary>
        public bool IsEditable { get => Get<bool>(); set => Set(value); }

        /// <summary>
        /// The tree's owner, shown among the guests.
        /// </summary>
        public bool IsOwner { get => Get<bool>(); set => Set(value); }

        public long ContactRecordId { get => Get<long>(); set => Set(value); }

        public long ContactDetailRecordId { get => Get<long>(); set => Set(value); }

        public ContactProvider Provider { get => Get<ContactProvider>(); set => Set(value); }

        public string ProviderId { get => Get<string>(); set => Set(value); }

        public ViewerDocument.StatusEnum Status { get => Get<ViewerDocument.StatusEnum>(); set => Set(value); }

        public bool InvitationSent { get => Get<bool>(); set => Set(value); }

        /// <summary>
        /// When the guest last viewed the shared tree; null while never.
        /// </summary>
        public DateTime? DocViewedDate { get => Get<DateTime?>(); set => Set(value); }

        public DateTime? AcceptedModifyDate { get => Get<DateTime?>(); set => Set(value); }

        /// <summary>
        /// The guest's name as the tree writes names (given, surname, suffix), for the formats
        /// a person's name takes ("FmL" and the like).
        /// </summary>
        public IPersonName FTMPersonName { get => Get<IPersonName>(); set => Set(value); }

        /// <summary>
        /// Age in whole years (0 when the birth date is unknown), and as shown in the guest list.
        /// </summary>
        public int PersonAge { get => Get<int>(); set => Set(value); }

        public string PersonAgeString { get => Get<string>(); set => Set(value); }

        /// <summary>
        /// The guest's photo, and the same with the default picture in place of a missing one.
        /// </summary>
        public BitmapSource PersonPicture { get => Get<BitmapSource>(); set => Set(value); }

        public BitmapSource PersonPictureWithDefault { get => Get<BitmapSource>(); set => Set(value); }

        /// <summary>
        /// A hidden record of a guest stays in the list but does not decide the guest's status.
        /// </summary>
        public bool Hidden { get => Get<bool>(); set => Set(value); }

        /// <summary>
        /// True while an invitation to this guest is being sent.
        /// </summary>
        public bool IsBusy { get => Get<bool>(); set => Set(value); }

        /// <summary>
        /// The guest's name as the compose views show it.
        /// </summary>
        public string NameText { get => Get<string>(); set => Set(value); }
    }
}
