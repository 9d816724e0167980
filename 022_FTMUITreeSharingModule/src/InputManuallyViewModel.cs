using FTM.Data.Commands.CommandCreators;
using FTM.Data.Commands.Guests;
using FTM.Data.NextDB.Managers;
using FTM.Data.NextDB.Objects;
using FTM.Shared;
using FTM.Shared.ViewModels;
using FTM.UI.Common;
using FTM.UI.Common.Services;
using FTM.UI.Common.TreeVaultInviteGuest.ViewModels;
using Microsoft.Practices.CompositeUI;
using Microsoft.Win32;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media.Imaging;
using FTM.Shared.Controls.ImageProcessing;
using Image = System.Drawing.Image;

namespace FTM.UI.TreeSharingModule
{
    /// <summary>
    /// Backs the manual guest form. Adding is allowed only when the sharing service was found, the
    /// name is non-blank, and the e-mail is empty or valid and not already an invitation source.
    /// </summary>
    public class InputManuallyViewModel : ViewModelBase, IContactsSourceViewModel
    {
        private ITreeVaultSharingService _treeVaultSharingService;
        private DateAuthority _dateAuthority;
        private IGuestFunctions _guestFunctions;

        private Image _photo;
        bool _isNameValid;
        bool _isEmailValid;

        public event EventHandler SelectionChanged;

        public InputManuallyViewModel(WorkItem workItem, IGuestFunctions gf)
        {
            WorkItem = workItem;
            Gender = Sex.Unknown;
            LanguageDatePicker = XmlLanguage.GetLanguage("en-US");
            _guestFunctions = gf;
            // A null WorkItem leaves the service null, which keeps the add command disabled. The
            // cast throws if the registered service is not an ITreeVaultSharingService.
            _treeVaultSharingService = (ITreeVaultSharingService)WorkItem?.Services.Get<ITreeVaultSharingBaseService>();

            _dateAuthority = new DateAuthority();
            _dateAuthority.ParseFailure += DateAuthority_ParseFailure;

            // Date pickers bound to BlackoutDates block every day after today.
            UpdateCalendarBlackoutDates();
            // An empty e-mail is accepted, so the form starts with the e-mail counted as valid.
            _isEmailValid = UseEmptyEmail;
        }

        private WorkItem WorkItem { get; }
        public IDbContactManager ContactManager => (WorkItem.Services.Get<IDataService>() as DataManager)?.NextDB?.DbContactManager;

        void DateAuthority_ParseFailure(object sender, DateParseEventArgs e)
        {
        }

        public void OnActivated()
        {

        }

        public void Dispose()
        {
            _dateAuthority.ParseFailure -= DateAuthority_ParseFailure;
        }

        public BitmapSource Photo
        {
            get
            {
                // A chosen photo takes precedence. Otherwise a silhouette for the gender is shown,
                // which is why gender changes also raise Photo.
                if (_photo != null)
                {
                    return _photo.ToBitmapSource();
                }
                else
                {
                    switch (Gender)
                    {
                        case Sex.Male:
                            return GlobalResources.silhouette_male.ToBitmapSource();
                        case Sex.Female:
                            return GlobalResources.silhouette_female.ToBitmapSource();
                        default:
                            return GlobalResources.silhouette_unknown_connectWS.ToBitmapSource();
                    }
                }
            }
            set
            {
                // If conversion fails, no photo is kept and no change is raised.
                try
                {
                    _photo = value.BitmapSourceToBitmap();
                    RaisePropertyChanged(nameof(Photo));
                }
                catch
                {
                    _photo = null;
                }
            }
        }

        public string Name
        {
            get => Get<string>();
            set
            {
                // The value is stored before it is checked, so the field keeps what was typed. The
                // ArgumentException carries the message for bindings that validate on exceptions.
                // The finally block refreshes the command either way.
                Set(value);
                _isNameValid = true;
                try
                {
                    if (string.IsNullOrWhiteSpace(value))
                    {
                        _isNameValid = false;
                        throw new ArgumentException(GlobalStrings.InvitationEmailRequiredFieldsError);
                    }
                }
                finally
                {
                    AddToGuestListCommand.RaiseCanExecuteChanged();
                }
            }
        }

        public bool UseEmptyEmail => true;

        public int GenderIndex
        {
            get => (int)Gender;
            set
            {
                // Index 0 maps to Male and 1 to Female. Any other index maps to Unknown.
                switch (value)
                {
                    case 0: // Male
                        Gender = Sex.Male;
                        break;
                    case 1: // Female
                        Gender = Sex.Female;
                        break;
                    default:
                        Gender = Sex.Unknown;
                        break;
                }
                RaisePropertyChanged(nameof(GenderIndex));
                RaisePropertyChanged(nameof(Photo));
            }
        }

        public Sex Gender
        {
            get => Get<Sex>();
            set
            {
                Set(value);
                RaisePropertyChanged(nameof(GenderIndex));
                RaisePropertyChanged(nameof(Photo));
            }
        }

        public DateTime? BirthDate
        {
            get => Get<DateTime?>();
            set
            {
                Set(value);
                if (value.HasValue)
                {
                    // This counts calendar years only. A birth date late last year gives 1 even if
                    // the person is days old. A result of zero or less, meaning born this year or
                    // later, shows no age.
                    var age = DateTime.Now.Year - value.Value.Year;
                    AgeText = age > 0 ? age.ToString() : string.Empty;
                }
                else
                {
                    AgeText = string.Empty;
                }
            }
        }

        public string Email
        {
            get => Get<string>();
            set
            {
                // Whitespace-only input is stored as empty, and empty counts as a valid e-mail.
                if (string.IsNullOrWhiteSpace(value))
                {
                    value = string.Empty;
                }

                Set(value);
                _isEmailValid = true;

                try
                {
                    if (!string.IsNullOrEmpty(value))
                    {
                        if (!Utils.IsValidMail(value))
                        {
                            _isEmailValid = false;
                            throw new ArgumentException(GlobalStrings.IncorrectEmailMessage);
                        }
                        else if(ContactManager.ContainsInvitationSource(value))
                        {
                            _isEmailValid = false;
                            throw new ArgumentException(GlobalStrings.EmailIsAlreadyPresentError);
                        }    
                    }
                }
                finally
                {
                    AddToGuestListCommand.RaiseCanExecuteChanged();
                }
            }
        }

        public string Phone
        {
            get => Get<string>();
            set => Set(value);
        }

        public string Notes
        {
            get => Get<string>();
            set => Set(value);
        }

        public string AgeText
        {
            get => Get<string>();
            set => Set(value);
        }

        public XmlLanguage LanguageDatePicker
        {
            get => Get<XmlLanguage>();
            set => Set(value);
        }

        public CalendarBlackoutDatesCollection BlackoutDates
        {
            get => Get<CalendarBlackoutDatesCollection>();
            set => Set(value);
        }

        private void UpdateCalendarBlackoutDates()
        {
            BlackoutDates = new CalendarBlackoutDatesCollection(new Calendar())
            {
                new CalendarDateRange(DateTime.Now.AddDays(1), DateTime.MaxValue)
            };
        }

        public RelayCommand AddToGuestListCommand => Get<RelayCommand>() ?? CreateCommand(AddToGuestListCommandExecute, AddToGuestListCommandCanExecute);

        private bool AddToGuestListCommandCanExecute() => _treeVaultSharingService != null && _isEmailValid && _isNameValid;

        private void AddToGuestListCommandExecute()
        {
            if(_treeVaultSharingService == null)
            {
                return;
            }

            // With no birth date entered, the date stays null and IsLiving decides from a missing
            // date.
            IDate person_birthdate = null;
            if (BirthDate.HasValue)
            {
                person_birthdate = Date.CreateInstance(SDNDate.Encode(BirthDate.Value));
            }

            var people = new List<PersonViewModel>();
            var mainPerson = new PersonViewModel(null)
            {
                PersonEmail = this.Email,
                PersonName = this.Name,
                PersonBirthdate = person_birthdate,
                PersonSex = this.Gender,
                ContactRecordId = 0,
                ContactDetailRecordId = 0,
                Provider = TaldaTor.Shared.Contacts.ContactProvider.CustomApp,
                ProviderId = Guid.NewGuid().ToString(),
                PersonImage = _photo,
                IsAlive = NextDbPerson.IsLiving(person_birthdate, true),
                Notes = Notes
            };

            people.Add(mainPerson);

            // A phone number becomes a second record. It carries the same ProviderId as the e-mail
            // record, but no e-mail.
            if (!string.IsNullOrEmpty(Phone))
            {
                var phonePerson = new PersonViewModel(null)
                {
                    PersonPhone = Phone,
                    PersonName = mainPerson.PersonName,
                    PersonBirthdate = mainPerson.PersonBirthdate,
                    PersonSex = mainPerson.PersonSex,
                    ContactRecordId = 0,
                    ContactDetailRecordId = 0,
                    Provider = TaldaTor.Shared.Contacts.ContactProvider.CustomApp,
                    ProviderId = mainPerson.ProviderId,
                    PersonImage = _photo,
                    IsAlive = mainPerson.IsAlive,
                    Notes = Notes
                };

                people.Add(phonePerson);
            }

            // Both records are saved inside one guest command scope, named from Name before the
            // reset clears it.
            using (GuestsCommandCreator.Create<CommandAddGuest>(Name))
            {
                _treeVaultSharingService.SaveGuests(people);
            }

            // The form clears only after SaveGuests returns. If SaveGuests throws, the input stays
            // as typed.
            ResetAllFields();
        }

        /// <summary>
        /// Each field is reset in its own try because some setters throw validation exceptions. One
        /// failure must not stop the remaining fields from clearing.
        /// </summary>
        void ResetAllFields()
        {
            try
            {
                // Clearing the name throws and marks it invalid. The add command then stays
                // disabled until a new name is typed.
                Name = string.Empty;
            }
            catch { }

            try
            {
                Gender = Sex.Unknown;
            }
            catch { }

            try
            {
                BirthDate = null;
            }
            catch { }

            try
            {
                Email = null;
            }
            catch { }

            try
            {
                // The field is set directly because the Photo setter expects a bitmap to convert.
                _photo = null;
                RaisePropertyChanged(nameof(Photo));
            }
            catch { }

            try
            {
                Phone = null;
            }
            catch { }

            try
            {
                Notes = null;
            }
            catch { }
        }

        public RelayCommand ChangePhotoCommand => Get<RelayCommand>() ?? CreateCommand(ChangePhotoCommandExecute);

        private void ChangePhotoCommandExecute()
        {
            var dialog = new OpenFileDialog
            {
                Filter = "Image Files (*.png, *.jpg, *.jpeg, *.bmp, *.gif)|*.png;*.jpg;*.jpeg;*.bmp;*.gif|All files (*.*)|*.*",
                CheckFileExists = true,
                CheckPathExists = true,
                InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures),
                RestoreDirectory = true,
                Title = "Select Person Photo"
            };

            if (dialog.ShowDialog() ?? false)
            {
                try
                {
                    // Only a thumbnail of the file is kept. If the file cannot be read, the guest
                    // has no photo.
                    _photo = FTM.Shared.ImageUtils.CreateThumbnail(dialog.FileName) as Image;
                    RaisePropertyChanged(nameof(Photo));
                }
                catch
                {
                    _photo = null;
                }
            }
        }
    }
}
