/*
 * Gives the tree sharing views one object for guest actions and lookups. Counts, phone sources,
 * relationship text and write status come from the data service of the root work item, and other
 * screens are opened by running named work item commands. Actions that need a guest or a set of
 * record ids put it in the root work item state under a key, run the command, and clear the key in
 * a finally block, so the value is present only while the command runs. Stopping sharing and
 * removing a guest first ask for confirmation, then pass the invitation sources of the guest's
 * contacts to the sharing service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using FTM.Data;
using FTM.Data.Commands.CommandCreators;
using FTM.Data.Commands.Guests;
using FTM.Data.DB;
using FTM.Shared;
using FTM.UI.Common;
using FTM.UI.Common.Services;
using FTM.UI.Common.TreeVaultInviteGuest.ViewModels;
using FTM.UI.TreeSharingModule.Views.ViewGuestDetails;
using Microsoft.Practices.CompositeUI;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using Sync.SMK;

namespace FTM.UI.TreeSharingModule
{
    public class GuestFunctions : IGuestFunctions
    {
        /// <summary>
        /// Some methods read services from this work item and others from its root, so both must be
        /// wired for every method to work.
        /// </summary>
        private readonly WorkItem _workItem;
        /// <summary>
        /// Optional callbacks; when null, GuestInfoChanged and SelectTreeOwner do nothing.
        /// </summary>
        private readonly Action<ViewGuestDetailsViewModel, GuestInfoChangedEventArgs> _guestInfoChanged;
        private readonly Action _selectTreeOwner;

        public GuestFunctions(
            WorkItem workItem,
            Action<ViewGuestDetailsViewModel, GuestInfoChangedEventArgs> guestInfoChanged = null,
            Action selectTreeOwner = null)
        {
            _workItem = workItem ?? throw new ArgumentNullException("GuestFunctions - argument workItem can't be null");
            _guestInfoChanged = guestInfoChanged;
            _selectTreeOwner = selectTreeOwner;
        }

        public void MatchPerson(PersonViewModel person)
        {
            if (person == null)
            {
                return;
            }

            // A failing match command is swallowed here, while the finally block still clears the
            // state key.
            try
            {
                _workItem.RootWorkItem.State["SelectedGuestToCompose"] = person;
                _workItem.Commands["TreeSharing_Match"].Execute();
            }
            catch  
            {
            }
            finally
            {
                _workItem.RootWorkItem.State["SelectedGuestToCompose"] = null;
            }
        }

        public int GetNotesCount(PersonID personID)
        {
            // Yields 0 when the data service is not a DataManager or has no sticky note manager.
            return (_workItem.RootWorkItem.Services.Get<IDataService>() as DataManager)?.StickyNoteManager?.CountStickyNotesByPersonId((int)personID) ?? 0;
        }

        public int GetGuestNotesCount(PersonViewModel personViewModel)
        {
            // Guest notes are counted by creator email, so a guest with no email, or a null guest,
            // counts 0.
            if (string.IsNullOrEmpty(personViewModel?.PersonEmail))
            {
                return 0;
            }

            var stickyNoteManager = (_workItem.RootWorkItem.Services.Get<IDataService>() as DataManager)?.StickyNoteManager;

            if (stickyNoteManager == null)
            {
                return 0;
            }

            return stickyNoteManager.CountStickyNotesByCreatorEmail(personViewModel.PersonEmail);
        }

        public int GetDeletedGuestNotesCount(PersonViewModel personViewModel)
        {
            if (string.IsNullOrEmpty(personViewModel?.PersonEmail))
            {
                return 0;
            }

            var stickyNoteManager = (_workItem.RootWorkItem.Services.Get<IDataService>() as DataManager)?.StickyNoteManager;

            if (stickyNoteManager == null)
            {
                return 0;
            }

            return stickyNoteManager.GetDeletedNotesCountByCreator(personViewModel.PersonEmail);
        }

        public ICollection<string> GetPhonesByGuestId(string guestId)
        {
            var dataManager = _workItem.RootWorkItem.Services.Get<IDataService>() as DataManager;

            // Asks only for TEXT invitation sources of the guest, passing null for the status; the
            // empty set fallback means the result is never null.
            return dataManager?.NextDB?.DbContactManager?.GetInvitationSourcesByGroupAndStatus(guestId, null, InvitationSourcesType.TEXT) ??
                   new HashSet<string>();
        }

        /// <summary>
        /// Only YourselfPerson is compared: the result is true only when that person is valid,
        /// exists in People and equals the argument. Any exception gives false.
        /// </summary>
        public bool IsYourSelfOrHomePerson(PersonID person)
        {
            try
            {
                if (_workItem.RootWorkItem.Services.Get<IDataService>() is DataManager dataManager)
                {
                    var yourself = dataManager.YourselfPerson;

                    if (yourself.IsValid && dataManager.People.Get(yourself) != null)
                    {
                        return person == yourself;
                    }
                }
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Returns the display text of the yourself person, or an empty string when it is missing,
        /// invalid or an exception occurs.
        /// </summary>
        public string GetYourSelfName()
        {
            try
            {
                if (_workItem.RootWorkItem.Services.Get<IDataService>() is DataManager dataManager)
                {
                    var yourself = dataManager.YourselfPerson;

                    if (yourself.IsValid && dataManager.People.Get(yourself) is IPerson personYourself)
                    {
                        return personYourself.ToString();
                    }
                }
            }
            catch
            {
            }

            return string.Empty;
        }

        public string GetPersonRelation(PersonID personID)
        {
            try
            {
                if (_workItem.RootWorkItem.Services.Get<IDataService>() is DataManager dataManager)
                {
                    // find yourself or home person
                    var yourselfOrHome = dataManager.YourselfPerson;
                    // With no yourself person set, kinship is measured from the home person
                    // instead.
                    if (yourselfOrHome == PersonID.None)
                    {
                        yourselfOrHome = dataManager.HomePerson;
                    }

                    IPerson yourselfPerson = yourselfOrHome.IsValid ? dataManager.People.Get(yourselfOrHome) : null;

                    if (yourselfPerson == null)
                    {
                        return string.Empty;
                    }

                    // and find related person
                    IPerson relatedPerson = dataManager.People.Get(personID);

                    if (relatedPerson == null)
                    {
                        return string.Empty;
                    }

                    IKinship kinship = dataManager.Kinship.CalculateKinship(yourselfPerson.ID, relatedPerson.ID);

                    // An empty role or the role "I" yields no text.
                    if (kinship != null && kinship.Role != string.Empty && kinship.Role != "I")
                    {
                        PersonViewModel ownerAsGuest = GetTreeOwnerAsGuest();
                        string treeOwnerFirstName = yourselfPerson.Name.ToString("FmL");

                        // The tree owner's guest record, when it has a name, supplies the name
                        // shown instead of the tree person's name.
                        if (ownerAsGuest?.FTMPersonName != null)
                        {
                            treeOwnerFirstName = ownerAsGuest.FTMPersonName.ToString("FmL");
                        }

                        // The format gets three arguments: the kinship text in proper case (the
                        // "SRN" form when the kinship supports IFormattableEx), a space, and the
                        // owner's name.
                        return string.Format(GlobalStrings.FamilyMemberRelationship, kinship is IFormattableEx kinshipEx ? kinshipEx.ToString("SRN").ToProper() : kinship.ToString().ToProper(), " ", treeOwnerFirstName);
                    }
                }
            }
            catch
            {
            }
            return string.Empty;
        }
        /// <summary>
        /// Does nothing when the person is not found; otherwise it switches to the People view and
        /// then fires PersonSelected globally with the person and false. If the topic is not
        /// registered the view still switches.
        /// </summary>
        public void GoToPerson(PersonID personID)
        {
            IPerson person = _workItem.RootWorkItem.Services.Get<IDataService>()?.People.Get(personID);
            if (person == null)
            {
                return;
            }

            _workItem.RootWorkItem.Commands["People_View"].Execute();

            _workItem.RootWorkItem.EventTopics.Get("PersonSelected")?.
                Fire(
                    this,
                    new FTM.Shared.EventArgs<Tuple<IPerson, bool>>(Tuple.Create(person, false)),
                    _workItem, Microsoft.Practices.CompositeUI.EventBroker.PublicationScope.Global);
        }

        /// <summary>
        /// Confirms with the person's name, or the email when the name is empty, then stops sharing
        /// for the guest's contacts. Any exception is swallowed.
        /// </summary>
        public async void StopShareByEmail(PersonViewModel personViewModel, string personName)
        {
            var confirmAction = _workItem.Services.Get<IFTMMessageBoxService>();
            var handle = FTMApplicationContext.Instance.MainForm.Handle;
            var shareService = _workItem?.Services.Get<ITreeVaultSharingBaseService>() as ITreeVaultSharingService;
            // Without the full sharing service the method returns before any dialog is shown.
            if (shareService == null)
            {
                return;
            }

            try
            {
                if (confirmAction.ShowStopSharingForPersonEmailSharingTreeDialog(string.IsNullOrEmpty(personName)
                        ?personViewModel.PersonEmail: personName, handle))
                {
                    var dbContactManager = (_workItem.Services.Get<IDataService>() as DataManager)?.NextDB?.DbContactManager;
                    // After confirmation, a guest without a contact detail record (id 0 or less)
                    // is left as it is.
                    if (dbContactManager == null || personViewModel.ContactDetailRecordId <= 0)
                    {
                        return;
                    }

                    var contacts = dbContactManager?.GetContactsByContactDetailId(personViewModel.ContactDetailRecordId);

                    var ids = new List<long>();
                    var myList = new List<string>();
                    foreach (var contact in contacts)
                    {
                        // Only contacts whose invitation went out (status other than NOTSENT) and
                        // that have a source are passed to StopSharing.
                        if (contact.Status != InvitationStatus.NOTSENT &&
                            !string.IsNullOrEmpty(contact.InvitationSource))
                        {
                            myList.Add(contact.InvitationSource);
                        }

                        ids.Add(contact.ID);
                    }
                    await shareService.StopSharing(myList.ToArray());
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Same confirmation and contact walk as StopShareByEmail, followed by removal of the
        /// guest's contacts. Any exception is swallowed.
        /// </summary>
        public async void RemoveGuestWithStopSharing(PersonViewModel personViewModel)
        {
            try
            {
                var shareService = _workItem?.Services.Get<ITreeVaultSharingBaseService>() as ITreeVaultSharingService;
                if (shareService == null)
                {
                    return;
                }

                var confirmAction = _workItem.Services.Get<IFTMMessageBoxService>();
                var handle = FTMApplicationContext.Instance.MainForm.Handle;

                if (confirmAction.ShowDeleteForPersonSharingTreeDialog(personViewModel.FTMPersonName?.ToString() ?? personViewModel.PersonName, personViewModel.Status, handle))
                {
                    var dbContactManager = (_workItem.Services.Get<IDataService>() as DataManager)?.NextDB?.DbContactManager;
                    if (dbContactManager == null || personViewModel.ContactDetailRecordId <= 0)
                    {
                        return;
                    }

                    var contacts = dbContactManager?.GetContactsByContactDetailId(personViewModel.ContactDetailRecordId);

                    var ids = new List<long>();
                    var myList = new List<string>();
                    foreach (var contact in contacts)
                    {
                        if (contact.Status != InvitationStatus.NOTSENT &&
                            !string.IsNullOrEmpty(contact.InvitationSource))
                        {
                            myList.Add(contact.InvitationSource);
                        }

                        ids.Add(contact.ID);
                    }
                    // stop share before removing contact
                    await shareService.StopSharing(myList.ToArray());
                    // The delete command is labelled with the guest's name, or the email when the
                    // name is empty.
                    var message = string.IsNullOrEmpty(personViewModel.PersonName) ? personViewModel.PersonEmail : personViewModel.PersonName;
                    using (var command = GuestsCommandCreator.Create<CommandDeleteGuest>(message))
                    {
                        // The ids cover every contact of the record, not-sent ones included,
                        // although sharing was stopped only for sent ones.
                        shareService.RemoveGuests(ids);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Refreshes the guest through the sharing service only when the guest is linked to a
        /// person present in the tree database and the full sharing service is available.
        /// </summary>
        public void UpdatePersonFromTree(PersonViewModel personViewModel)
        {
            if (personViewModel?.PersonId == null)
            {
                return;
            }

            // PersonId.Value is narrowed to int before the tree lookup.
            if (!IsPersonInTree((PersonID)(int)personViewModel.PersonId.Value))
            {
                return;
            }

            var service = _workItem?.Services.Get<ITreeVaultSharingBaseService>() as ITreeVaultSharingService;
            if (service == null)
            {
                return;
            }

            // check if founded in tree guest is person(update his details from ftm data)
            var person = (_workItem.RootWorkItem.Services.Get<IDataService>() as DataManager)?.NextDB
                ?.DbPersonManager?.Get((int)personViewModel.PersonId.Value);
            if (person == null)
            {
                return;
            }

            service.UpdateGuest(personViewModel);
        }
        public void ProceedToManage(IEnumerable<long> contactDetailRecordIDs)
        {
            // A null or empty set of ids runs nothing. Any() reads the sequence once, and it is
            // stored as given, so a lazy query is read again by whatever consumes the state.
            if (contactDetailRecordIDs == null || !contactDetailRecordIDs.Any())
            {
                return;
            }

            try
            {
                // No catch here: a command failure reaches the caller, but the finally block still
                // clears the key.
                _workItem.RootWorkItem.State["SelectedContactDetailRecordIDs"] = contactDetailRecordIDs;
                _workItem.Commands["TreeSharing_Guests"].Execute();
            }
            finally
            {
                _workItem.RootWorkItem.State["SelectedContactDetailRecordIDs"] = null;
            }
        }

        public void ProceedToCompose(PersonViewModel person)
        {
            if (person == null)
            {
                return;
            }

            try
            {
                // Uses the same key as MatchPerson and ShowStickyNotes, but runs the invitation
                // command.
                _workItem.RootWorkItem.State["SelectedGuestToCompose"] = person;
                _workItem.Commands["TreeSharing_Invitation"].Execute();
            }
            finally
            {
                _workItem.RootWorkItem.State["SelectedGuestToCompose"] = null;
            }
        }

        public void ProceedToCompose(IEnumerable<PersonViewModel> guests)
        {
            if (guests == null)
            {
                return;
            }

            try
            {
                // The same key can hold either a single guest or a sequence of guests, depending
                // on the overload used.
                _workItem.RootWorkItem.State["SelectedGuestToCompose"] = guests;
                _workItem.Commands["TreeSharing_Invitation"].Execute();
            }
            finally
            {
                _workItem.RootWorkItem.State["SelectedGuestToCompose"] = null;
            }
        }

        public void ProceedToCompose(IEnumerable<string> emailsToCompose)
        {
            if (emailsToCompose == null)
            {
                return;
            }

            // If the sharing service is missing, the lookup returns null and the guest overload
            // then runs nothing.
            ProceedToCompose(FindGuestsByEmails(emailsToCompose));
        }

        /// <summary>
        /// Emails match exactly, as the HashSet uses the default case-sensitive string comparer;
        /// duplicates in the input collapse and guests with no email are skipped. The result is
        /// materialized with ToList.
        /// </summary>
        private IEnumerable<PersonViewModel> FindGuestsByEmails(IEnumerable<string> emails)
        {
            var service = _workItem?.Services.Get<ITreeVaultSharingBaseService>() as ITreeVaultSharingService;
            if (service == null)
            {
                return null;
            }

            var guestEmails = new HashSet<string>(emails);

            return
                service.Guests.Where(g => !string.IsNullOrEmpty(g.PersonEmail) && guestEmails.Contains(g.PersonEmail))
                    .ToList();
        }

        /// <summary>
        /// Shows the edit dialog modally with the main form as owner, so the call returns only
        /// after it closes.
        /// </summary>
        public void EditPerson(PersonViewModel personViewModel, bool invitationSend = false)
        {
            var viewModel = new EditGuestDialogViewModel(_workItem, personViewModel, invitationSend)
            {
                OwnerHandle = FTMApplicationContext.Instance.MainForm.Handle
            };
            var dialog = new EditGuestDialog() { DataContext = viewModel };
            dialog.ShowDialog();
        }

        public bool IsPersonInTree(PersonID? personID)
        {
            // A null or non-positive id is false without a database lookup: for id 0, (int?)0 > 0
            // is false.
            if ((int?)personID > 0)
            {
                if ((_workItem.RootWorkItem.Services.Get<IDataService>() as DataManager)?.NextDB?.DbPersonManager?.Get((int)personID.Value) != null)
                {
                    return true;
                }
            }

            return false;
        }
        public void ShowStickyNotes(PersonViewModel person)
        {
            if (person == null)
            {
                return;
            }

            try
            {
                _workItem.RootWorkItem.State["SelectedGuestToCompose"] = person;
                // The command comes from the root work item here, unlike the other Proceed
                // methods, which use this work item's commands.
                _workItem.RootWorkItem.Commands["TreeSharing_StickyNotes"].Execute();
            }
            finally
            {
                _workItem.RootWorkItem.State["SelectedGuestToCompose"] = null;
            }
        }

        public DateTime? GetLastSNCreateDate(PersonViewModel person)
        {
            // Yields null when no sticky note manager is available.
            var stickyNoteManager = (_workItem.RootWorkItem.Services.Get<IDataService>() as DataManager)?.StickyNoteManager;
            if (stickyNoteManager != null)
            {
                return stickyNoteManager.GetLastSNCreationDate(person.PersonEmail);
            }

            return null;
        }


        public bool IsLoggedIn()
        {
            // False when no cloud sync service is registered.
            bool result = _workItem.RootWorkItem.Services.Get<ICloudSyncService>()?.IsLoggedIn ?? false;

            return result;
        }

        public bool ContainsGuest(string email)
        {
            var service = _workItem?.Services.Get<ITreeVaultSharingBaseService>() as ITreeVaultSharingService;

            // False when the sharing service is absent or not the full sharing service.
            return (service as ITreeVaultSharingBaseService)?.ContainsGuest(email) ?? false;
        }

        public bool IsDatabaseWritable()
        {
            try
            {
                var dataManager = _workItem.RootWorkItem.Services.Get<IDataService>() as DataManager;

                // Comparing with false makes a missing DataManager count as not writable: a null
                // IsDisposed or IsReadOnly is not equal to false.
                return dataManager?.IsDisposed == false && dataManager?.IsReadOnly == false;
            }
            catch
            {
            }

            return false;
        }

        public void GuestInfoChanged(ViewGuestDetailsViewModel viewGuestDetailsViewModel,
            GuestInfoChangedEventArgs guestInfoChangedEventArgs)
        {
            _guestInfoChanged?.Invoke(viewGuestDetailsViewModel, guestInfoChangedEventArgs);
        }

        public void SelectTreeOwner()
        {
            _selectTreeOwner?.Invoke();
        }

        public PersonViewModel GetTreeOwnerAsGuest()
        {
            // Null when the full sharing service is not available.
            var service = _workItem?.Services.Get<ITreeVaultSharingBaseService>() as ITreeVaultSharingService;
            if (service != null)
            {
                return service?.GetTreeOwnerAsGuest();
            }
            return null;
        }
    }
}
