/*
 * Backs the invitation compose dialog. It sends sender and guest details as JSON to a script host
 * and sends the invitation built from what that host returns. The host is reached through a weakly
 * held invoker that the view registers, and each script call first checks that the invoker is
 * still alive. Choosing a guest pushes fresh compose data. The guest is chosen from root work item
 * state at construction, or rebound when the sharing service's guest list changes. The send and
 * preview commands depend on IsBusy, on CanSend (set by the host through isReadyToSendInvitation)
 * and on the antenna tree issue flag.
 */
using Microsoft.Practices.CompositeUI;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using FTM.Data;
using FTM.Data.DB;
using FTM.UI.Common;
using FTM.UI.Common.Services;
using FTM.UI.Common.TreeVaultInviteGuest.ViewModels;
using FTM.UI.TreeSharingModule.AntennaTreeIssue;
using Microsoft.Practices.CompositeUI.Services;
using Microsoft.Practices.SmartClient.Library;
using Sync.JALTALOR.SSO.Client;
using Sync.SMK.SSO.Client;
using Sync.SMK.SydeNor.Model;
using FTM.Shared;
using FTM.Shared.Interfaces;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;

namespace FTM.UI.TreeSharingModule
{
    public class ComposeDialogViewModel
        : TreeVaultTreeSharingViewModel
        , IDialogViewModel
        ,IComposeCallback
        , IInvokeScriptHost
        , IDisposable
    {
        private readonly WorkItem _workItem;
        private DataManager _dataManager;
        private ITreeVaultSharingService _treeVaultSharingService;

        /// <summary>
        /// The inviter. Its names and preferred note fill the sender fields of the compose data,
        /// and kinship to the guest is computed from it.
        /// </summary>
        private IPerson _senderPerson;
        

        public AntennaTreeIssueViewModel AntennaTreeIssue
        {
            get => Get<AntennaTreeIssueViewModel>();
            private set => Set(value);
        }

        private IPerson SenderPerson
        {
            get => _senderPerson;
            set
            {
                _senderPerson = value;
            }
        }
        /// <summary>
        /// The setter stores the guest and then starts an unawaited push of compose data. Setting
        /// null still pushes data, with empty guest fields.
        /// </summary>
        public PersonViewModel SelectedGuest
        {
            get => Get<PersonViewModel>();
            set
            {
                Set(value);
                SetComposeDataAsync();
            }
        }

        /// <summary>
        /// A one-shot 200 ms timer, created on the first getComposeData call. Each later call
        /// restarts it, so a burst of calls ends in a single delayed push.
        /// </summary>
        private Timer _aferGetComposeDataTimer;

        /// <summary>
        /// Both commands' can-execute checks read this flag, so each change re-raises both.
        /// </summary>
        public bool IsBusy
        {
            get => Get<bool>();
            private set
            {
                Set(value);
                SendCommand.RaiseCanExecuteChanged();
                TogglePreviewCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Set to false in Initialize and afterwards only by isReadyToSendInvitation.
        /// </summary>
        public bool CanSend
        {
            get => Get<bool>();
            private set
            {
                Set(value);
                SendCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// TogglePreviewButtonTitle is derived from this value, so a change notifies it too.
        /// </summary>
        private bool Preview
        {
            get => Get<bool>();
            set { 
                Set(value);
                RaisePropertyChanged(nameof(TogglePreviewButtonTitle));
            }
        }

        /// <summary>
        /// While previewing, the button offers to return to Compose; otherwise it offers
        /// PublishPreview.
        /// </summary>
        public string TogglePreviewButtonTitle => Preview ? GlobalStrings.Compose : GlobalStrings.PublishPreview;
        public string ComposeEndpoint { get; }

        public RelayCommand SendCommand => Get<RelayCommand>() ?? CreateCommand(SendExecute, SendCanExecute);

        /// <summary>
        /// Does nothing without a selected guest. A privatized file shows a warning and stops
        /// before any script call. Otherwise the script's send data is read, turned into a
        /// PersonalizedInvitation and sent, and only a send that completes without throwing
        /// requests the dialog to close with true.
        /// </summary>
        private async void SendExecute()
        {
            if (SelectedGuest == null)
                return;

            try
            {
                if (_dataManager?.Settings.FilePrivitized ?? false)
                {
                    var windowHandle = FTMApplicationContext.Instance.MainForm.Handle;
                    _workItem.Services.Get<IFTMMessageBoxService>().ShowSharingPrivitizedWarning(windowHandle);
                    return;
                }

                ICanInvokeScript scriptInvoker = null;
                if (_scriptInvokerRef?.TryGetTarget(out scriptInvoker) == true
                    && scriptInvoker != null)
                {
                    // The guest is captured so that the finally block clears the busy flag on the
                    // same guest even if SelectedGuest is replaced during the awaits.
                    var personToInvite = SelectedGuest;
                    try
                    {
                        IsBusy = true;
                        personToInvite.IsBusy = true;
                        SendCommand.RaiseCanExecuteChanged();
                        var jsonData = SendData.FromJson(await scriptInvoker.InvokeScriptAsync("getSendData"));
                        var data = new PersonalizedInvitation(jsonData.Email, jsonData.GuestName, jsonData.Title, jsonData.Template, jsonData.Signature);
                        await _treeVaultSharingService.SendInvitation(data);

                        CloseRequest?.Invoke(this, true);
                    }
                    finally
                    {
                        // Runs on failure as well, so the dialog is never left busy after an
                        // attempt.
                        IsBusy = false;
                        personToInvite.IsBusy = false;
                        // Re-raises CanSend so that bound views read it again once sending ends.
                        RaisePropertyChanged(nameof(CanSend));
                        SendCommand.RaiseCanExecuteChanged();
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// All four checks must pass. For example, with CanSend true, not busy and no tree issue,
        /// the result is still false once the invoker has been collected.
        /// </summary>
        private bool SendCanExecute()
        {
            if (!CanSend)
                return false;

            if (IsBusy)
                return false;

            if (AntennaTreeIssue?.HasAntennaTreeIssue ?? false)
                return false;            

            return _scriptInvokerRef != null && _scriptInvokerRef.TryGetTarget(out var scriptInvoker);
        }

        public RelayCommand TogglePreviewCommand => Get<RelayCommand>() ?? CreateCommand(TogglePreviewExecute, TogglePreviewCanExecute);

        /// <summary>
        /// The script receives the current Preview value, and Preview flips only after that call
        /// succeeds, so a failed call leaves the button title unchanged. IsBusy is cleared in
        /// finally, and that covers the early return when no invoker exists.
        /// </summary>
        private async void TogglePreviewExecute()
        {
            try
            {
                IsBusy = true;
                ICanInvokeScript scriptInvoker = null;
                if (_scriptInvokerRef?.TryGetTarget(out scriptInvoker) != true
                    || scriptInvoker == null)
                    return;

                await scriptInvoker.InvokeScriptAsync("setComposePreviewModal", Preview);
                Preview = !Preview;
            }
            catch
            {
            }
            finally
            {
                IsBusy = false;
            }
        }

        private bool TogglePreviewCanExecute()
        {
            if (IsBusy)
                return false;

            if (AntennaTreeIssue?.HasAntennaTreeIssue ?? false)
                return false;

            return true;
        }        
        
        /// <summary>
        /// The sharing service must be resolved before Initialize, which reads YourselfPersonId.
        /// The explicit cast requires the registered base service to also implement
        /// ITreeVaultSharingService.
        /// </summary>
        public ComposeDialogViewModel(WorkItem wi)
            : base(wi)
        {
            _workItem = wi;
            _dataManager = _workItem.Services.Get<IDataService>() as DataManager;

            // Script requests raised on this view model are forwarded to whichever invoker is
            // currently registered.
            this.InvokeScriptReqested += ComposeDialogViewModel_InvokeScriptReqested;
            _treeVaultSharingService = (ITreeVaultSharingService)_workItem?.Services.Get<ITreeVaultSharingBaseService>();
            _treeVaultSharingService.GuestCollectionChanged += _treeVaultSharingService_GuestCollectionChanged;
            _treeVaultSharingService.YourselfPersonIdChanged += _treeVaultSharingService_YourselfPersonIdChanged;

            this.AntennaTreeIssue = new ComposeAntennaTreeIssueViewModel(_workItem, true, true);
            this.AntennaTreeIssue.HasAntennaTreeIssueChanged += AntennaTreeIssue_HasAntennaTreeIssueChanged;
            // Resolves the compose web app location against the configured base path, giving the
            // absolute address the view loads.
            ComposeEndpoint = new Uri(new Uri(HttpConfiguration.Default.BasePath), TaldaTor.Shared.LocationConfiguration.LocationProvider.Current.TreeVaultComposeEmailWebApp).AbsoluteUri;

            // Runs last because it sets SelectedGuest, which builds compose data from the services
            // and the antenna state set up above.
            Initialize();
        }

        /// <summary>
        /// Unhooks the service events so the long-lived service stops calling into this instance,
        /// and disposes the antenna child.
        /// </summary>
        public void Dispose()
        {
            if(this.AntennaTreeIssue != null)
            {
                this.AntennaTreeIssue.HasAntennaTreeIssueChanged -= AntennaTreeIssue_HasAntennaTreeIssueChanged;
                this.AntennaTreeIssue.Dispose();
                this.AntennaTreeIssue = null;
            }

            if (_treeVaultSharingService != null)
            {
                _treeVaultSharingService.YourselfPersonIdChanged -= _treeVaultSharingService_YourselfPersonIdChanged;
                _treeVaultSharingService.GuestCollectionChanged -= _treeVaultSharingService_GuestCollectionChanged;                
            }
        }

        /// <summary>
        /// The string from InvokeScripAsync is discarded; only the forwarding matters.
        /// </summary>
        private async void ComposeDialogViewModel_InvokeScriptReqested(object sender, InvokeScriptEventArgs e)
        {
            await InvokeScripAsync(e.ScriptName, e.Arguments);
        }

        public event EventHandler<bool?> CloseRequest;
        public event EventHandler<Action> InvokeInUIThreadRequest;

        

        /// <summary>
        /// Starts busy with sending disabled; the host's isReadyToSendInvitation call later clears
        /// both. The guest comes from the root state entry, taken either as a single guest or as
        /// the first of a non-empty sequence, and otherwise is null. Each branch assigns
        /// SelectedGuest, so compose data is pushed once in every case.
        /// </summary>
        private void Initialize()
        {
            IsBusy = true;
            CanSend = false;
            UpdateSenderPerson(_treeVaultSharingService.YourselfPersonId);

            if (_workItem.RootWorkItem.State["SelectedGuestToCompose"] is PersonViewModel guestToCompose)
            {
                this.SelectedGuest = guestToCompose;
                return;
            }
            else if (_workItem.RootWorkItem.State["SelectedGuestToCompose"] is IEnumerable<PersonViewModel> guestsToCompose
                    && guestsToCompose.Any())
            {
                this.SelectedGuest = guestsToCompose.First();
                return;
            }

            this.SelectedGuest = null;
        }

        /// <summary>
        /// With no selection, the first guest that has an email and no invitation sent is chosen.
        /// Otherwise the guest with the same GuestId is taken from the new list, so the selection
        /// points at the fresh view model. When nothing matches, the current selection stays.
        /// </summary>
        private void _treeVaultSharingService_GuestCollectionChanged(object sender, EventArgs e)
        {
            PersonViewModel newGuest = null;
            if(this.SelectedGuest == null)
            {
                //Select the person in status invitation not sent
                newGuest = this._treeVaultSharingService.Guests
                    .FirstOrDefault(g => IsAcceptedForCompose(g));
            }
            else
            {
                //Select the person with the same Id
                newGuest = this._treeVaultSharingService.Guests
                    .FirstOrDefault(g => g.GuestId == this.SelectedGuest.GuestId);
            }

            if(newGuest != null)
            {
                this.SelectedGuest = newGuest;
            }
        }

        private void _treeVaultSharingService_YourselfPersonIdChanged()
        {
            CheckUpdateYourSelf();
        }

        /// <summary>
        /// A null guest, or one whose email is empty or whitespace, is rejected.
        /// </summary>
        private static bool IsAcceptedForCompose(PersonViewModel guest)
        {
            return !string.IsNullOrWhiteSpace(guest?.PersonEmail) && !guest.InvitationSent;
        }

        /// <summary>
        /// Compares case-insensitively and returns false when there is no tree info or no owner
        /// email.
        /// </summary>
        private bool IsTreeOwnerEmail(string email)
        {
            string ownerEmail = _treeVaultSharingService?.TreeInfo?.OwnerEmail;
            return ownerEmail != null && ownerEmail.Equals(email, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Compose data is pushed again, through the UI-thread request, only when the sender really
        /// changed.
        /// </summary>
        private void CheckUpdateYourSelf()
        {
            var updated = UpdateSenderPerson(_treeVaultSharingService.YourselfPersonId);            
            if (!updated)
                return;

            InvokeInUIThreadRequest?.Invoke(this, SetComposeDataAsync);
        }

        /// <summary>
        /// IDs of zero or below map to no sender. For example, going from no sender to ID 0 gives
        /// null to null, so the reference check returns false.
        /// </summary>
        private bool UpdateSenderPerson(int senderPersonId)
        {
            var newSenderPerson = senderPersonId > 0
                    ? _dataManager?.People.Get(senderPersonId)
                    : null;



            if (Object.ReferenceEquals(SenderPerson, newSenderPerson))
                return false;


            var oldSenderPersonId = SenderPerson?.ID;            
            var newSenderPersonId = newSenderPerson?.ID;
            // A different instance with the same ID counts as no change, and the existing instance
            // is kept.
            if (oldSenderPersonId == newSenderPersonId)
                return false;

            this.SenderPerson = newSenderPerson;
            return true;
        }

        /// <summary>
        /// Opens the find-person dialog as a child of the active work item, seeded with the current
        /// person, and returns whatever person the controller holds after Run. Any exception yields
        /// null.
        /// </summary>
        private IPerson ChangePerson(IPerson currentPerson, string dialogTitle = null)
        {
            try
            {
                var controlledWorkItem = (_workItem.Services.Get<IWorkItemActivationService>(true) as WorkItemActivationService)
                    .ActiveWorkItem.WorkItems.AddNew<ControlledWorkItem<FindPersonDialogController>>();
                controlledWorkItem.Controller.Person = currentPerson;
                if(!string.IsNullOrEmpty(dialogTitle))
                {
                    controlledWorkItem.Controller.Title = dialogTitle;
                }
                controlledWorkItem.Run();
                return controlledWorkItem.Controller.Person;
            }
            catch(Exception)
            {

            }
            return null;
        }

        /// <summary>
        /// A System.Timers.Timer without a synchronizing object raises Elapsed on a pool thread, so
        /// the push is handed to the UI thread through the request event.
        /// </summary>
        private void _aferGetComposeDataTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            InvokeInUIThreadRequest?.Invoke(this, SetComposeDataAsync);
        }

        /// <summary>
        /// The data is built before the invoker check. With no live invoker the method returns
        /// without calling the script, and errors from the call end here.
        /// </summary>
        private async void SetComposeDataAsync()
        {
            try
            {
                var composeData = MakeComposeDataWithoutImage();
                ICanInvokeScript scriptInvoker = null;
                if (_scriptInvokerRef?.TryGetTarget(out scriptInvoker) != true)
                    return;

                await scriptInvoker?.InvokeScriptAsync("setComposeData", composeData.ToJson());
            }
            catch
            {
            }
        }
        /// <summary>
        /// Guest fields come from SelectedGuest and sender fields from SenderPerson, and kinship is
        /// filled only when both people exist. The remaining positions are passed as null.
        /// </summary>
        private FTMComposeData MakeComposeDataWithoutImage()
        {
            MatchContact.MatchName matchName = null;
            string senderToGuest = string.Empty;
            string guestToSender = string.Empty;
            var emailContacts = new List<string>();

            if (SelectedGuest != null)
            {
                try
                {
                    // If the name cannot be parsed, an empty MatchName is used so that the guest
                    // name fields become null.
                    matchName = new MatchContact.MatchName(SelectedGuest.PersonName ?? string.Empty);
                }
                catch
                {
                    matchName = new MatchContact.MatchName();
                }

                var person = SelectedGuest.Person;
                if(person != null && SenderPerson != null)
                {
                    var kinship = _dataManager.KinshipManager?
                        .CalculateKinship(SenderPerson.ID, person.ID);

                    // Kinship is taken in both directions, but only when the forward result has a
                    // role that is neither empty nor "I"; otherwise both relation strings stay
                    // empty.
                    if (kinship != null && kinship.Role != "" && kinship.Role != "I")
                    {
                        senderToGuest = kinship.ToString();
                        guestToSender = _dataManager.KinshipManager.CalculateKinship(person.ID, SenderPerson.ID).ToString();
                    }
                }

                var dataManager = _workItem.Services.Get<IDataService>() as DataManager;
                if (dataManager?.NextDB?.DbContactManager != null)
                {
                    // The preferred email defaults to the guest's PersonEmail. It is replaced by
                    // the contact's InvitationSource when a positive preferred contact id resolves
                    // to a contact.
                    string prefferedEmail = SelectedGuest.PersonEmail;
                    if (SelectedGuest.PrefferedEmailContact > 0)
                    {
                        var contact = dataManager.NextDB.DbContactManager
                            .GetDataObject((int)SelectedGuest.PrefferedEmailContact.Value) as IDbContact;
                        if (contact != null)
                        {
                            prefferedEmail = contact.InvitationSource;
                        }
                    }

                    // The preferred email comes first, followed by email sources and then
                    // contact-email sources, each filtered by exact string match against the
                    // preferred one. For example, preferred a, sources [a,b] and [b,c] give
                    // [a,b,b,c].
                    if (!string.IsNullOrWhiteSpace(prefferedEmail))
                    {
                        emailContacts.Add(prefferedEmail);
                        emailContacts.AddRange(dataManager.NextDB.DbContactManager
                            .GetInvitationSourcesByGroupAndStatus(SelectedGuest.GuestId, null, InvitationSourcesType.Email)
                            .Where(x => !x.Equals(prefferedEmail)));
                        emailContacts.AddRange(dataManager.NextDB.DbContactManager
                            .GetInvitationSourcesByGroupAndStatus(SelectedGuest.GuestId, null, InvitationSourcesType.ContactEmail)
                            .Where(x => !x.Equals(prefferedEmail)));
                    }
                }
            }

            string senderGivenName = null;
            string senderFamilyName = null;
            string senderSuffix = null;
            string aboutMe = null;
            if (SenderPerson != null)
            {
                senderGivenName = SenderPerson.Name.GivenName;
                senderFamilyName = SenderPerson.Name.FamilyName;
                senderSuffix = SenderPerson.Name.NameSuffix;
                // Uses the text of the first preferred note fact, if there is one.
                aboutMe = SenderPerson.Facts.FindAll(FactTypeID.Note)?.Where(x => x.IsPreferred)?.FirstOrDefault()?.Text;
            }
            else
            {
                // Without a sender, the tree owner's name fills the given name, or an empty string
                // when no tree info exists.
                senderGivenName = _treeVaultSharingService?.TreeInfo?.Owner ?? string.Empty;
            }

            // The owner email stands in for about-me text when no note was found.
            if (string.IsNullOrEmpty(aboutMe))
                aboutMe = _treeVaultSharingService?.TreeInfo?.OwnerEmail;

            // The email list is passed as null rather than as an empty array when no addresses
            // were gathered.
            return new FTMComposeData(
                senderGivenName,
                senderFamilyName,
                senderSuffix,
                aboutMe,
                null,
                matchName?.GivenName,
                matchName?.FamilyName,
                matchName?.Suffix,
                null,
                null,
                senderToGuest,
                guestToSender,
                emailContacts.Any() ? emailContacts.ToArray() : null,
                null
                );
        }
        /// <summary>
        /// Picks one of three formats. Format 1 is used when the guest has a valid person, with
        /// kinship from guest to home person. Format 2 is used when the guest has none, with
        /// kinship from owner to home person and the owner's name. Format 3, with only the home
        /// person's name, covers every other case, including an empty or "I" role.
        /// </summary>
        private string GetGuestTreeImageSignature(IPerson ownerPerson, PersonViewModel guest)
        {
            var me = _dataManager.HomePerson;
            string yourName = _dataManager.People.Get(me).Name.ToString(); ;
            if (guest != null && ownerPerson != null)
            {
                if (ownerPerson.ID.IsValid)
                {
                    if (guest.Person != null && guest.Person.ID.IsValid)
                    {
                        IKinship kinship = _dataManager.KinshipManager?.CalculateKinship(guest.Person.ID, me);
                        if (kinship != null && kinship.Role != "" && kinship.Role != "I")
                        {
                            return string.Format(GlobalStrings.ConnectWorkspace_TreeImageSignatureFormat1,
                                kinship.ToString(),
                                yourName);
                        }
                    }
                    else
                    {
                        IKinship kinship = _dataManager.KinshipManager?.CalculateKinship(ownerPerson.ID, me);
                        if (kinship != null && kinship.Role != "" && kinship.Role != "I")
                        {
                            return string.Format(GlobalStrings.ConnectWorkspace_TreeImageSignatureFormat2,
                                yourName,
                                kinship.ToString(),
                                ownerPerson.Name.ToString());
                        }
                    }
                }
            }

            return string.Format(GlobalStrings.ConnectWorkspace_TreeImageSignatureFormat3, yourName);
        }

        /// <summary>
        /// Ensures a sender, asking through ChooseYourself when none is set, and stores its ID on
        /// the service. The match dialog then opens on the UI thread only for a selected guest
        /// without a linked person of positive ID.
        /// </summary>
        [Obsolete()]
        public void getDefineRelationDialog()
        {
            try
            {
                IPerson senderPerson = SenderPerson;
                if (SenderPerson == null)
                {
                    senderPerson = ChooseYourself();
                    if (senderPerson == null)
                        return;
                }

                _treeVaultSharingService.YourselfPersonId = (int) senderPerson.ID;
                if (SelectedGuest == null)
                    return;

                if (SelectedGuest.Person != null && (int)SelectedGuest.Person.ID > 0)
                    return;

                InvokeInUIThreadRequest?.Invoke(this, () =>
                {
                    var dialogViewModel = new MatchDialogViewModel(_workItem)
                    {
                        OwnerHandle = FTMApplicationContext.Instance.MainForm.Handle,
                    };
                    var dialog = new MatchDialog
                    {
                        DataContext = dialogViewModel
                    };
                    dialog.ShowDialog();
                });
            }
            catch
            {
            }
        }

        public string getChooseMediaDialog()
        {
            return null;
        }        

        /// <summary>
        /// Cancelling the chooser leaves YourselfPersonId unchanged.
        /// </summary>
        [Obsolete()]
        public void openIndexPeopleDialog()
        {
            try
            {                
                var person = ChooseYourself();
                if (person == null)
                    return;

                _treeVaultSharingService.YourselfPersonId = (int)person.ID;
            }
            catch
            {
            }
        }

        [Obsolete()]
        public void getChangePersonDialog()
        {
            openIndexPeopleDialog();
        }
        /// <summary>
        /// Besides setting CanSend, this ends the busy state that Initialize starts.
        /// </summary>
        public void isReadyToSendInvitation(bool ready)
        {
            CanSend = ready;
            if (IsBusy)
                IsBusy = false;
        }
        public void composeDataDidInit(String composeData, String ctx) {
        }
        public void composeDataDidChange(String composeData, String ctx)
        {
        }

        public bool isValidEmailForInvitation(String emailAddress)
        {
            return false;
        }

        /// <summary>
        /// Returns the current compose data and re-arms the timer, so about 200 ms after the last
        /// call the same data is pushed again through setComposeData. Disabling the timer first
        /// restarts the countdown.
        /// </summary>
        public String getComposeData() {

            if (_aferGetComposeDataTimer != null)
            {
                _aferGetComposeDataTimer.Enabled = false;
            }

            var composeData = MakeComposeDataWithoutImage();

            if (_aferGetComposeDataTimer == null)
            {
                _aferGetComposeDataTimer = new Timer();
                _aferGetComposeDataTimer.AutoReset = false;
                _aferGetComposeDataTimer.Interval = 200;
                _aferGetComposeDataTimer.Elapsed += _aferGetComposeDataTimer_Elapsed;
            }
            _aferGetComposeDataTimer.Enabled = true;


            return composeData.ToJson();
        }

        string IComposeCallback.GetAppVersion() => base.GetAppVersion();

        /// <summary>
        /// The result is non-null only if the UI-thread handler runs the action before Invoke
        /// returns. Otherwise null is returned and callers treat it as a cancelled choice.
        /// </summary>
        IPerson ChooseYourself()
        {
            IPerson senderPerson = null;
            InvokeInUIThreadRequest?.Invoke(this, () =>
            {
                senderPerson = ChangePerson(SenderPerson, GlobalStrings.ChooseYourselfInTheTree);
            });
            return senderPerson;
        }

        /// <summary>
        /// Both commands check the tree issue flag, so both are re-evaluated.
        /// </summary>
        private void AntennaTreeIssue_HasAntennaTreeIssueChanged(bool obj)
        {
            SendCommand.RaiseCanExecuteChanged();
            TogglePreviewCommand.RaiseCanExecuteChanged();
        }

        #region IDialogViewModel Implementation

        public void OnDialogShown()
        {

        }

        public void OnDialogClosed()
        {
        }

        public IntPtr OwnerHandle { get; set; }
        public IntPtr Handle { get; set; }

        #endregion IDialogViewModel Implementation

        #region IInvokeScriptHost

        /// <summary>
        /// Held weakly so this view model does not keep the view's script invoker alive.
        /// </summary>
        private WeakReference<ICanInvokeScript> _scriptInvokerRef;

        /// <summary>
        /// Passing null clears the registration.
        /// </summary>
        public void RegisterScriptInvoker(ICanInvokeScript invoker)
        {
            if (invoker == null)
            {
                _scriptInvokerRef = null;
                return;
            }

            _scriptInvokerRef = new WeakReference<ICanInvokeScript>(invoker);
        }

        /// <summary>
        /// Clears only when the stored target is this same invoker, so an old view unregistering
        /// after a new one registered leaves the new one in place.
        /// </summary>
        public void UnregisterScriptInvoker(ICanInvokeScript invoker)
        {
            ICanInvokeScript oldInvoker = null;
            if (_scriptInvokerRef?.TryGetTarget(out oldInvoker) == true
                && oldInvoker == invoker)
            {
                _scriptInvokerRef = null;
            }
        }

        /// <summary>
        /// Always returns null; the script's result is awaited but not passed on.
        /// </summary>
        private async Task<string> InvokeScripAsync(string name, object[] args)
        {
            ICanInvokeScript scriptInvoker = null;
            if (_scriptInvokerRef?.TryGetTarget(out scriptInvoker) == true
                && scriptInvoker != null)
                await scriptInvoker.InvokeScriptAsync(name, args);

            return null;
        }

        #endregion IInvokeScriptHost
    }
}
