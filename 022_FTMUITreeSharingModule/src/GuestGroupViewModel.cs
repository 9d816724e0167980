/*
 * Presents one guest, made of several contact records grouped under a key, as a single bindable
 * row for a guest list. Update picks one contact as the representative, copies its display values
 * into change-notifying properties, and derives the row's status, main email and invitation flag
 * from all non-hidden contacts. The representative is stored in FirstPersonViewModel, whose setter
 * passes it to the details view model created in the constructor, so that view model must exist
 * before the first Update. IsMatched and the invitation command go through the guest functions
 * supplied at construction.
 */
using FTM.Shared.TreeVault;
using FTM.UI.Common.TreeVaultInviteGuest.ViewModels;
using FTM.UI.TreeSharingModule.Views.ViewGuestDetails;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace FTM.UI.TreeSharingModule
{
	/// <summary>
	/// The view model for the guest view
	/// </summary>
	[DebuggerDisplay("Key:{Key.ToString()} PersonName:{PersonName} PersonMainEmail:{PersonMainEmail}")]
	public class GuestGroupViewModel<T> : Shared.ViewModels.ViewModelBase, IGuestGroupListItem, IGuestPersonListItem
	{
		#region Fields

		/// <summary>
		/// Null until Contacts is set; the getter then yields an empty sequence, never null.
		/// </summary>
		private IEnumerable<ContactItem> _guestContacts;
		private readonly IGuestFunctions _guestFunctions;
		private Func<PersonViewModel, T> _getKeyComparer;
		private string _straightPersonName;

		#endregion Fields

		#region Properties

		public string GuestId { get; private set; }

		public T Key { get; }

		/// <summary>
		/// Gets the guest contacts
		/// </summary>
		public IEnumerable<ContactItem> Contacts
		{
			get => _guestContacts ?? Enumerable.Empty<ContactItem>();
			set
			{
				_guestContacts = value;
				RaisePropertyChanged(nameof(Contacts));
			}
		}

		/// <summary>
		/// DetailsViewModel is created here because the FirstPersonViewModel setter writes to it
		/// without a null check.
		/// </summary>
		public GuestGroupViewModel(T key, IGuestFunctions guestFunctions, Func<PersonViewModel, T> getKeyComparer)
		{
			Key = key;
			_guestFunctions = guestFunctions;
			_getKeyComparer = getKeyComparer;
			DetailsViewModel = new ViewGuestDetailsViewModel(this, guestFunctions);
		}

		/// <summary>
		/// Keeps the previously chosen contact where possible, then refreshes the details view.
		/// </summary>
		public void Update(IEnumerable<PersonViewModel> guestContacts, Func<PersonViewModel, T> getKeyComparer)
		{
			Update(guestContacts, getKeyComparer, false);
			DetailsViewModel?.Refresh();
		}

		public void Update(IEnumerable<PersonViewModel> guestContacts, Func<PersonViewModel, T> getKeyComparer, bool resetFirstPersonViewModel)
		{
			// Keeps the contact chosen by an earlier update unless a reset is asked for or there are
			// no contacts; otherwise starts from the first contact.
			var candidate = (resetFirstPersonViewModel || !guestContacts.Any() ? null : FirstPersonViewModel) ?? guestContacts.FirstOrDefault();

			// With no contacts, only FirstPersonViewModel is cleared; the
			// other displayed values are left as they were.
			if (candidate == null)
			{
				FirstPersonViewModel = candidate;
				return;
			}

			foreach (var personViewModel in guestContacts)
			{
				// Gives every contact in the group the candidate's preferred email contact id, so
				// they all agree on which record is preferred.
				personViewModel.PrefferedEmailContact = candidate.PrefferedEmailContact;
			}

			if (candidate.PrefferedEmailContact != null)
			{
				// Chooses the contact whose record id equals the preferred id; if none matches,
				// the first contact is used.
				candidate = guestContacts.FirstOrDefault(x => x.ContactRecordId == candidate.PrefferedEmailContact) ?? guestContacts.First();
			}
			else
			{
				candidate = guestContacts.First();
			}

			PersonName = candidate.PersonName;
			PersonSex = candidate.PersonSex;
			PersonBirthdate = candidate.PersonBirthdate;
			PersonAge = candidate.PersonAge;
			PersonAgeString = candidate.PersonAgeString;
			PersonPicture = candidate.PersonPicture;
			PersonPictureWithDefault = candidate.PersonPictureWithDefault;
			IsAlive = candidate.IsAlive;
			IsOwner = candidate.IsOwner;
			HaveEmail = !string.IsNullOrEmpty(candidate.PersonEmail);
			PersonID = candidate.PersonId;
			GuestId = candidate.GuestId;
			FTMPersonName = candidate.FTMPersonName;

			var contacts = new List<ContactItem>();
			var restMatchedContacts = false;
			FTM.Shared.TreeVault.ViewerDocument.StatusEnum? restMatchedContactsStatus = null;
			PersonMainEmail = candidate.PersonEmail;
			// Every contact, hidden or not, becomes a ContactItem; only non-hidden ones can set
			// the status and main email. A Matched contact overrides an earlier Pending one, while
			// Pending is taken only when nothing was chosen yet. Example: hidden Matched, visible
			// Pending, visible Matched gives Matched and the third contact's email.
			foreach (var contact in guestContacts)
			{
				contacts.Add(new ContactItem { Id = contact.ContactRecordId, InvitationSource = contact.PersonEmail, IsEditable = contact.IsEditable });
				if (!contact.Hidden)
				{
					if (contact.Status == FTM.Shared.TreeVault.ViewerDocument.StatusEnum.Matched &&
						restMatchedContactsStatus != FTM.Shared.TreeVault.ViewerDocument.StatusEnum.Matched)
					{
						restMatchedContactsStatus = FTM.Shared.TreeVault.ViewerDocument.StatusEnum.Matched;
						PersonMainEmail = contact.PersonEmail;
						restMatchedContacts = true;
					}
					if ((contact.Status == FTM.Shared.TreeVault.ViewerDocument.StatusEnum.Pending) &&
					    restMatchedContactsStatus == null)
					{
						restMatchedContactsStatus = FTM.Shared.TreeVault.ViewerDocument.StatusEnum.Pending;
						PersonMainEmail = contact.PersonEmail;
						restMatchedContacts = true;
					}
				}
			}

			Contacts = contacts;
			// Any non-hidden Matched or Pending contact counts as a sent invitation; otherwise the
			// candidate's own values are used.
			InvitationSent = restMatchedContacts ? true : candidate.InvitationSent;
			Status = restMatchedContactsStatus ?? candidate.Status;
			StatusMessage = Status.GetStatusMessage(InvitationSent);

			// Set after all other properties, so the details view receives the candidate once the
			// row is fully updated.
			FirstPersonViewModel = candidate;
			// IsMatched is computed from FirstPersonViewModel and has no setter, so its change is
			// raised here by hand.
			RaisePropertyChanged(nameof(IsMatched));
		}

		/// <summary>
		/// Gets the guest status
		/// </summary>
		public FTM.Shared.TreeVault.ViewerDocument.StatusEnum Status
		{
			get { return Get<FTM.Shared.TreeVault.ViewerDocument.StatusEnum>(); }
			private set { Set(value); }
		}

		/// <summary>
		/// Gets the status message associated with the status
		/// </summary>
		public string StatusMessage
		{
			get { return Get<string>(); }
			set { Set(value); }
		}

		public bool IsBusy
		{
			get => Get<bool>();
			set => Set(value);
		}

		/// <summary>
		/// Gets if the guest is alive
		/// </summary>
		public bool IsAlive
		{
			get { return Get<bool>(); }
			private set { Set(value); }
		}

		/// <summary>
		/// Gets if the guest is the owner
		/// </summary>
		public bool IsOwner
		{
			get { return Get<bool>(); }
			private set { Set(value); }
		}

		public bool IsMatched
		{
			get
			{
				if (_guestFunctions == null)
					return false;

				var personId = FirstPersonViewModel?.PersonId;
				// With no representative or no person id, 0 is passed; the long id is narrowed to
				// int before the conversion.
				return _guestFunctions.IsPersonInTree((TaldaTor.Shared.Interfaces.PersonID)(int)personId.GetValueOrDefault());
			}
		}

		public string StraightPersonName => _straightPersonName;

		/// <summary>
		/// Gets the guest name string
		/// </summary>
		public string PersonName
		{
			get { return Get<string>(); }
			private set
			{
				if (Set(value))
				{
					// Recomputed only when the name actually changes; the converter is called with
					// the FL form and invariant culture, and its result backs the sortable
					// StraightPersonName.
					_straightPersonName = GuestNameFormConverter.Instance.Convert(value, typeof(string), GuestNameFormConverter.FL, CultureInfo.InvariantCulture)?.ToString();
					RaisePropertyChanged(nameof(StraightPersonName));
				}
			}
		}

		public TaldaTor.Shared.Interfaces.IPersonName FTMPersonName { get; set; }

		/// <summary>
		/// Gets the guest email address
		/// </summary>
		public string PersonMainEmail
		{
			get { return Get<string>(); }
			private set { Set(value); }
		}

		/// <summary>
		/// Gets the guest sex
		/// </summary>
		public TaldaTor.Shared.Interfaces.Sex PersonSex
		{
			get { return Get<TaldaTor.Shared.Interfaces.Sex>(); }
			private set { Set(value); }
		}

		/// <summary>
		/// Gets the date of birth
		/// </summary>
		public TaldaTor.Shared.Interfaces.IDate PersonBirthdate
		{
			get { return Get<TaldaTor.Shared.Interfaces.IDate>(); }
			private set { Set(value); }
		}

		/// <summary>
		/// Gets the guest age
		/// </summary>
		public int PersonAge
		{
			get { return Get<int>(); }
			private set { Set(value); }
		}

		/// <summary>
		/// Sort key for the status column: the owner first via int.MinValue, then Unknown without
		/// invitation 0, Unknown with invitation 1, Matched 2, Pending 3; any other status yields
		/// -1.
		/// </summary>
		public int StatusSortOrder
		{
			get
			{
				if (IsOwner)
					return int.MinValue;

				switch (Status)
				{
					case FTM.Shared.TreeVault.ViewerDocument.StatusEnum.Unknown:
						if (InvitationSent == false)
							return 0;
						else if (InvitationSent == true)
							return 1;
						break;
					
					case FTM.Shared.TreeVault.ViewerDocument.StatusEnum.Matched:
						return 2;
					
					case FTM.Shared.TreeVault.ViewerDocument.StatusEnum.Pending:
						return 3;
				}

				return -1;
			}
		}
		/// <summary>
		/// Gets the guest's id
		/// </summary>
		public long? PersonID
		{
			get { return Get<long?>(); }
			private set { Set(value); }
		}
		
		/// <summary>
		/// Gets the guest age string
		/// </summary>
		public string PersonAgeString
		{
			get { return Get<string>(); }
			private set { Set(value); }
		}

		/// <summary>
		/// Gets the image for the image
		/// </summary>
		public BitmapSource PersonPicture
		{
			get { return Get<BitmapSource>(); }
			// Also raises a change for PersonPictureWithDefault, even though Update sets that
			// value separately.
			private set { Set(value); RaisePropertyChanged(nameof(PersonPictureWithDefault)); }
		}

		/// <summary>
		/// Gets the image for the image
		/// </summary>
		public BitmapSource PersonPictureWithDefault
		{
			get { return Get<BitmapSource>(); }
			private set { Set(value); }
		}

		/// <summary>
		/// Gets the notes
		/// </summary>
		public string Notes
		{
			get { return Get<string>(); }
			private set { Set(value); }
		}

		/// <summary>
		/// Gets if the invitation was sent
		/// </summary>
		public bool InvitationSent
		{
			get { return Get<bool>(); }
			private set { Set(value); RaisePropertyChanged(nameof(InvitationSentOrNoEmail)); }
		}

		/// <summary>
		/// Gets if the guest has an email address.
		/// </summary>
		public bool HaveEmail
		{
			get { return Get<bool>(); }
			private set { Set(value); RaisePropertyChanged(nameof(InvitationSentOrNoEmail)); }
		}

		/// <summary>
		/// True when the invitation was sent or there is no email to send to; for example HaveEmail
		/// false gives true whatever InvitationSent is. Both setters raise its change.
		/// </summary>
		public bool InvitationSentOrNoEmail => InvitationSent || !HaveEmail;

		public PersonViewModel FirstPersonViewModel
		{
			get => Get<PersonViewModel>();
			private set
			{
				if (Set(value))
				{
					DetailsViewModel.GuestInfo = value;
				}
			}
		}

		public ViewGuestDetailsViewModel DetailsViewModel
		{
			get => Get<ViewGuestDetailsViewModel>();
			private set => Set(value);
		}


		/// <summary>
		/// Returns the command held in the property store, or builds one with CreateCommand when
		/// none is held.
		/// </summary>
		public ICommand SendInvitationCommand =>
			Get<ICommand>() ?? CreateCommand<GuestGroupViewModel<T>>(SendInvitationCommandExecute);

		/// <summary>
		/// The command parameter is ignored; the invitation is composed for FirstPersonViewModel,
		/// and nothing happens without one. Exceptions from ProceedToCompose are caught and not
		/// rethrown.
		/// </summary>
		private void SendInvitationCommandExecute(GuestGroupViewModel<T> model)
		{
			if (FirstPersonViewModel == null)
			{
				return;
			}
			try
			{
				_guestFunctions.ProceedToCompose(FirstPersonViewModel);
			}
			catch (Exception)
			{
			}
		}

		#endregion Properties
	}
}
