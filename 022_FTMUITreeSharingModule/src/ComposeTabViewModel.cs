/*
 * Drives a tab for composing and sending tree-sharing invitations. It shows the sharing service's
 * guests through a live-filtered view, builds the salutation and signature from the kinship
 * between the sender ("yourself") person and the selected guest, and loads a mail template into an
 * HTML preview. The constructor subscribes to the service's events. OnActivated reads the guest or
 * guests handed over in root work item state and queues any already-invited ones for reinvite.
 * Sending is gated by CanSend, the IDataErrorInfo results in InvalidProperties, preview readiness,
 * the busy flag and a live script invoker. The final markup is fetched from the browser with
 * "getMarkup" and sent once per address.
 */
using FTM.Data;
using FTM.Shared;
using FTM.Shared.Interfaces;
using FTM.Shared.Services;
using FTM.UI.Common;
using FTM.UI.Common.Services;
using FTM.UI.Common.TreeVaultInviteGuest.ViewModels;
using FTM.UI.TreeSharingModule.AntennaTreeIssue;
using FTM.UI.TreeSharingModule.Properties;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.SmartClient.Library;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using Sync.SMK;
using Sync.SMK.SydeNor.Api;
using Sync.SMK.SydeNor.Client;
using Sync.SMK.SydeNor.Model;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;

namespace FTM.UI.TreeSharingModule
{
    public class ComposeTabViewModel : 
        ViewModelBaseAntennaIssues,
        IInvokeScriptHost,
        ITreeSharingTabViewModel,
        IDataErrorInfo
    {
        /// <summary>
        /// Belongs to the latest template load. LoadHtmlToBrowser cancels it and replaces it, so a
        /// slower earlier load cannot overwrite newer HTML.
        /// </summary>
        private CancellationTokenSource _loadHtmlCts;
        /// <summary>
        /// Holds the browser-side script host registered by the view. Both sending and
        /// SendCanExecute need its target to still be alive.
        /// </summary>
        private WeakReference<ICanInvokeScript> _scriptInvokerRef;

        private DataManager _dataManager;
        private ITreeVaultSharingService _treeVaultSharingService;
        /// <summary>
        /// Guests with InvitationSent already true that were handed over for composing in this
        /// activation. They stay visible and sendable until a successful invitation puts them in
        /// _reinvitedGuests.
        /// </summary>
        private HashSet<PersonViewModel> _guestsToReinvite;
        /// <summary>
        /// Reinvite guests whose address appeared in a successful invitation result. Membership
        /// here makes CanSend false for them again.
        /// </summary>
        private HashSet<PersonViewModel> _reinvitedGuests;

        private bool _includeHeader = true;

        public string HTML
        {
            get => Get<string>();
            set => Set(value);
        }

        public event Action<bool> InvitationSent;

        public bool IsPreviewReady
        {
            get => Get<bool>();
            private set
            {
                Set(value);
                SendCommand.RaiseCanExecuteChanged();
            }
        }


        /// <summary>
        /// This is async void and fire-and-forget. IsPreviewReady is reset first, so Send stays
        /// disabled until the new HTML has arrived. A cancellation means a newer call took over, so
        /// it ends quietly.
        /// </summary>
        private async void LoadHtmlToBrowser()
        {
            _loadHtmlCts?.Cancel();
            _loadHtmlCts = new CancellationTokenSource();

            IsPreviewReady = false;

            try
            {
                HTML = await LoadTemplateAsync(_loadHtmlCts.Token);
                IsPreviewReady = true;
            }
            catch (OperationCanceledException)
            {
                // 무시 (정상 취소)
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Static, so the decoded template is shared by every instance and downloaded at most once
        /// while it is non-empty.
        /// </summary>
        private static string InvitationEmailTemplate { get; set; } = null;

        /// <summary>
        /// Returns the cached template when there is one. Otherwise it checks cancellation, fetches
        /// the Base64 template, and decodes it as UTF-8 into the cache. Fetch or decode errors
        /// propagate to LoadHtmlToBrowser.
        /// </summary>
        private async Task<string> LoadTemplateAsync(CancellationToken ct)
        {
            if (string.IsNullOrEmpty(InvitationEmailTemplate))
            {
                ct.ThrowIfCancellationRequested();
                var docSharingApi = new DocumentSharingApi(null);
                MailTemplateInformation mailTemplateInfo = await docSharingApi.GetSharingMailTemplateAsync(ct);
                byte[] templateBytes = Convert.FromBase64String(mailTemplateInfo.Template);
                InvitationEmailTemplate = Encoding.UTF8.GetString(templateBytes);
            }
            return InvitationEmailTemplate;
        }

        /// <summary>
        /// A null invoker clears the registration, so SendCanExecute's last check fails from then
        /// on.
        /// </summary>
        public void RegisterScriptInvoker(ICanInvokeScript invoker)
        {
            if (invoker == null)
            {
                _scriptInvokerRef = null;
                return;
            }

            // WeakReference로 저장하여 참조 카운트 문제 방지
            _scriptInvokerRef = new WeakReference<ICanInvokeScript>(invoker);
        }

        /// <summary>
        /// Clears only when the registered target is this same instance. A late unregister from an
        /// old view therefore cannot drop a newer view's registration.
        /// </summary>
        public void UnregisterScriptInvoker(ICanInvokeScript invoker)
        {
            if (_scriptInvokerRef != null &&
                _scriptInvokerRef.TryGetTarget(out var currentInvoker) &&
                currentInvoker == invoker)
            {
                _scriptInvokerRef = null;
            }
        }


        /// <summary>
        /// Runs the named script if the invoker is still alive, and returns null in every case,
        /// whatever the script produced.
        /// </summary>
        private async Task<string> InvokeScripAsync(string name, object[] args)
        {
            if (_scriptInvokerRef != null &&
                _scriptInvokerRef.TryGetTarget(out var scriptInvoker) &&
                scriptInvoker != null)
            {
                await scriptInvoker.InvokeScriptAsync(name, args);
            }
            return null;
        }

        public bool IsBusy
        {
            get => Get<bool>();
            private set
            {
                Set(value);
                SendCommand.RaiseCanExecuteChanged();
            }
        }
        /// <summary>
        /// Wraps the service's Guests collection. Which items are shown is decided by
        /// Guests_Filter.
        /// </summary>
        public CollectionViewSource Guests { get; private set; }

        public bool CanSend
        {
            // Example: a guest with InvitationSent true passed in through OnActivated is in
            // _guestsToReinvite, so this is true. After a successful send that reports its
            // address, it joins _reinvitedGuests and this becomes false.
            get => SelectedGuest != null && (!SelectedGuest.InvitationSent || (_guestsToReinvite.Contains(SelectedGuest) && !_reinvitedGuests.Contains(SelectedGuest)));
        }
        public PersonViewModel SelectedGuest
        {
            get
            {
                return Get<PersonViewModel>();
            }
            set
            {
                // The old value is captured so that moving away from an already-invited guest can
                // refresh that guest out of the filtered list.
                var oldSelectedItem = Get<PersonViewModel>();
                // Set returns false when the same guest is assigned again. The notification is
                // still raised so bindings and validation run again.
                if (!Set(value))
                {
                    RaisePropertyChanged("SelectedGuest"); //allow resend
                }
                // Runs even for the same guest, so the salutation and signature are rebuilt every
                // time.
                OnGuestSelected();
                bool wasInvited = oldSelectedItem?.InvitationSent == true;

                // An invited guest passed the filter only because it was SelectedGuest. Refreshing
                // after the selection moves removes it from the view.
                if (wasInvited)
                {
                    Guests?.View.Refresh();
                }
            }
        }

        /// <summary>
        /// Null while no guest is selected. In that state Salutation and Signature read as null.
        /// </summary>
        private InvitationContent Email
        {
            get => Get<InvitationContent>();
            set => Set(value);
        }
        public bool IncludeHeader
        {
            get => _includeHeader;
            set
            {
                _includeHeader = value;
                RaisePropertyChanged(nameof(IncludeHeader));
            }
        }

        /// <summary>
        /// Names of properties whose last validation returned an error. Any entry disables
        /// SendCommand.
        /// </summary>
        private ICollection<string> InvalidProperties { get; } = new HashSet<string>();

        private IPerson _senderPerson;

        /// <summary>
        /// SenderName is derived from this value, so the setter notifies for SenderName.
        /// </summary>
        private IPerson SenderPerson
        {
            get => _senderPerson;
            set
            {
                _senderPerson = value;
                RaisePropertyChanged(nameof(SenderName));
            }
        }
        /// <summary>
        /// Uses the resolved sender's name. Without one it falls back to the tree owner, then to an
        /// empty string.
        /// </summary>
        public string SenderName
        {
            get
            {
                if (SenderPerson != null)
                    return SenderPerson?.Name?.ToString();
                else
                    return _treeVaultSharingService?.TreeInfo?.Owner ?? string.Empty;
            }
        }

        public bool IsYourSelfSet
        {
            // A missing data manager or a zero YourselfPerson both count as not set.
            get => (_dataManager?.YourselfPerson ?? 0) != 0;
        }

        public string PersonalMessage
        {
            get => Get<string>(); set => Set(value);
        }
        public string Subject
        {
            get => Get<string>(); set => Set(value);
        }

        public string Salutation
        {
            // When Email is null the write is dropped, but the notification still fires, so
            // validation then reports the field as empty.
            get => Email?.Salutation; set { if (Email != null) Email.Salutation = value; RaisePropertyChanged(nameof(Salutation)); }
        }
        public string Signature
        {
            get => Email?.Signature; set { if (Email != null) Email.Signature = value; RaisePropertyChanged(nameof(Signature)); }
        }

        /// <summary>
        /// Email.Update changes all three values, so they are announced together.
        /// </summary>
        private void RaiseEmailFieldsChanged()
        {
            RaisePropertyChanged(nameof(SenderName));
            RaisePropertyChanged(nameof(Salutation));
            RaisePropertyChanged(nameof(Signature));
        }

        public ComposeTabViewModel(WorkItem workItem) :
            base(workItem, new ComposeAntennaTreeIssueViewModel(workItem, true, true))
        {
            // ============================================================
            // [1] 서비스 및 데이터 참조 초기화
            // - 트리 데이터와 공유 기능에 접근하기 위한 핵심 서비스, 공유 서비스 획득
            // ============================================================

            _dataManager = _workItem.Services.Get<IDataService>() as DataManager;
            // The explicit cast requires the registered base service to implement
            // ITreeVaultSharingService; otherwise it throws.
            _treeVaultSharingService = (ITreeVaultSharingService)_workItem?.Services.Get<ITreeVaultSharingBaseService>();

            // 이벤트 연결: 서비스가 아직 Initializing 중일 수 있으므로,
            // 이벤트를 먼저 연결한 뒤 현재 상태를 수동으로 동기화합니다.
            _treeVaultSharingService.GuestCollectionChanged += _treeVaultSharingService_GuestCollectionChanged;
            _treeVaultSharingService.YourselfPersonIdChanged += _treeVaultSharingService_YourselfPersonIdChanged;
            _treeVaultSharingService.SharingOperationCompleted += _treeVaultSharingService_SharingOperationCompleted;

            // 이벤트 핸들러 연결 후 현재 YourselfPersonId 값으로 SenderPerson 동기화
            UpdateSenderPerson(_treeVaultSharingService.YourselfPersonId);

            // ============================================================
            // [2] 컬렉션 뷰 설정
            // - 초대 가능한 게스트만 필터링 및 실시간 갱신
            // ============================================================

            _guestsToReinvite = new HashSet<PersonViewModel>();
            _reinvitedGuests = new HashSet<PersonViewModel>();
            // Live filtering reruns Guests_Filter when a guest's InvitationSent or PersonEmail
            // changes. A guest marked as invited therefore drops out without a manual refresh.
            Guests = new CollectionViewSource
            {
                Source = _treeVaultSharingService.Guests,
                IsLiveFilteringRequested = true,
                LiveFilteringProperties = { "InvitationSent", "PersonEmail" } // 필터 조건에 영향을 주는 속성 지정
            };
            Guests.Filter += Guests_Filter;
            // Keeps the issue view model's empty-recipient flag in step with the filtered view.
            if (Guests.View != null) Guests.View.CollectionChanged += Guests_CollectionChanged;

            // Assigned explicitly so that SendCommand's can-execute state is re-queried once
            // construction ends.
            IsBusy = false;
        }

        /// <summary>
        /// Runs on every activation, so reinvite eligibility never carries over from an earlier
        /// activation.
        /// </summary>
        private void ResetResendGuests()
        {
            _guestsToReinvite.Clear();
            _reinvitedGuests.Clear();
        }

        private void Guests_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // A missing view is reported as an empty recipient list.
            if (ComposeAntennaTreeIssue != null)
                ComposeAntennaTreeIssue.SetRecipientListIsEmpty(Guests?.View?.IsEmpty ?? true);
        }

        ComposeAntennaTreeIssueViewModel ComposeAntennaTreeIssue => AntennaTreeIssue as ComposeAntennaTreeIssueViewModel;

        /// <summary>
        /// After a successful invitation, pending reinvite guests are keyed by their exact
        /// PersonEmail string. Those whose key appears in e.Emails are marked as reinvited. The
        /// lookup is case-sensitive.
        /// </summary>
        private void _treeVaultSharingService_SharingOperationCompleted(object sender, TreeSharingOperationCompletedEventArgs e)
        {
            if (e.Operation == TreeSharingOperations.Invitation && e.Success && _guestsToReinvite.Count > 0)
            {
                //복수 초대
                var guestByEmail = new Dictionary<string, PersonViewModel>();
                foreach (var guest in _guestsToReinvite)
                {
                    guestByEmail.Add(guest.PersonEmail, guest);
                }
                foreach (var email in e.Emails)
                {
                    if (guestByEmail.TryGetValue(email, out var guest))
                        _reinvitedGuests.Add(guest);
                }
            }
            // Re-evaluated after every completed operation, whether it succeeded or failed.
            RaisePropertyChanged(nameof(CanSend));
            SendCommand.RaiseCanExecuteChanged();

        }

        private void _treeVaultSharingService_YourselfPersonIdChanged()
        {
            CheckUpdateYourSelf();
        }

        /// <summary>
        /// Ids of zero or less resolve to null. The person is assigned only when both the reference
        /// and the ID differ. A different object with the same ID returns false and keeps the
        /// current instance. The return value tells whether SenderPerson changed.
        /// </summary>
        private bool UpdateSenderPerson(int senderPersonId)
        {
            var sender = senderPersonId > 0 ? _dataManager?.People.Get(senderPersonId) : null;

            // 같은 값이면 변경 없음
            if (SenderPerson == sender) return false;

            // nullable 비교 (int? 비교)
            if (SenderPerson?.ID == sender?.ID) return false;

            // 값이 실제로 변경됨 → 세팅
            SenderPerson = sender;
            return true;
        }

        /// <summary>
        /// Makes a one-time initial selection of the first guest that is uninvited and has an
        /// email. The handler unsubscribes itself once a guest is selected, so later collection
        /// changes never override the user's choice. If no guest qualifies, it keeps listening.
        /// </summary>
        private void _treeVaultSharingService_GuestCollectionChanged(object sender, EventArgs e)
        {
            if (SelectedGuest == null)
            {
                // 루트 트리가 초기화되고 난 이후에만 첫 번째 초대없은 게스트를 찾을 수 있음.
                SelectedGuest = _treeVaultSharingService.Guests.FirstOrDefault(g => IsAcceptedForCompose(g));
            }

            if (SelectedGuest != null)
                _treeVaultSharingService.GuestCollectionChanged -= _treeVaultSharingService_GuestCollectionChanged;
        }

        /// <summary>
        /// 일반 이메일 초대 대상(미초대 + 이메일 존재)인지 판별 — 초기 선택 검사
        /// </summary>
        private static bool IsAcceptedForCompose(PersonViewModel guest)
        {
            // A whitespace-only email counts as missing.
            return !string.IsNullOrWhiteSpace(guest?.PersonEmail) && !guest.InvitationSent;
        }

        /// <summary>
        /// Compared without regard to case. Returns false when the owner's email is unknown.
        /// </summary>
        private bool IsTreeOwnerEmail(string email)
        {
            var owner = _treeVaultSharingService?.TreeInfo?.OwnerEmail;
            return owner != null
                && owner.Equals(email, StringComparison.OrdinalIgnoreCase);
        }

        private void Guests_Filter(object sender, FilterEventArgs e)
        {
            // A guest is shown if it is still invitable, is the current selection, or is a pending
            // reinvite. Items of other types keep the default Accepted value.
            if (e.Item is PersonViewModel item)
            {
                e.Accepted = IsAcceptedForCompose(item) || item == SelectedGuest || (_guestsToReinvite.Contains(item) && !_reinvitedGuests.Contains(item));
            }
        }

        /// <summary>
        /// With no guest, Email is cleared. Otherwise Email is created on first use and the default
        /// subject is set only while Subject is null, so a typed subject is kept. Salutation and
        /// signature are always recalculated, which replaces any edits to them.
        /// </summary>
        private void OnGuestSelected()
        {
            if (SelectedGuest == null)
            {
                Email = null;
            }
            else
            {
                var treeOwner = _treeVaultSharingService?.TreeInfo?.Owner ?? string.Empty;

                if (Email == null)
                    Email = new InvitationContent();

                if (Subject == null)
                    Subject = Resources.InvitationEmail_SubjectString;

                Email.Update(SelectedGuest, SenderPerson, _dataManager.KinshipManager, treeOwner);

                RaiseEmailFieldsChanged();
            }

            SendCommand.RaiseCanExecuteChanged();
            RaisePropertyChanged(nameof(CanSend));
        }

        /// <summary>
        /// Built through CreateCommand whenever Get&lt;ICommand&gt;() yields null.
        /// </summary>
        public ICommand FindPersonCommand => Get<ICommand>() ?? CreateCommand(FindPersonExecute);

        private void FindPersonExecute()
        {
            try
            {
                // Adds a find-person dialog work item under the currently active work item and
                // runs it.
                var wi = (_workItem.Services.Get<IWorkItemActivationService>(true) as WorkItemActivationService).ActiveWorkItem.WorkItems.AddNew<ControlledWorkItem<FindPersonDialogController>>();
                wi.Controller.Person = null;
                wi.Run();
                if (wi.Controller.Person != null)
                {
                    PersonID personId = wi.Controller.Person?.ID ?? 0;
                    // Sets the service's chosen yourself person. The sender here updates when the
                    // service raises YourselfPersonIdChanged.
                    _treeVaultSharingService.YourselfPersonId = personId;
                }
            }
            catch (Exception ex)
            {
            }

        }

        public RelayCommand SendCommand => Get<RelayCommand>() ?? CreateCommand(SendExecute, SendCanExecute);
        private async void SendExecute()
        {
            if (SelectedGuest == null) return;

            bool filePrivatized = _dataManager?.Settings.FilePrivitized == true;
            // While the file is privatized, only a warning is shown and nothing is sent.
            if (filePrivatized)
            {
                //Cloud 전송을 위해 Privitize를 끝낸 상황이면 최신 데이터 전송을 위해 재업로드를 하길 요구한다.
                IntPtr hwnd = FTMApplicationContext.Instance.MainForm.Handle;
                _workItem.Services.Get<IFTMMessageBoxService>().ShowSharingPrivitizedWarning(hwnd);
                return;
            }

            if (_scriptInvokerRef.TryGetTarget(out var scriptInvoker))
            {
                // The selection and texts are copied before any await, so changes made during
                // sending do not affect this send.
                var personToInvite = SelectedGuest;
                var subject = Subject;
                var signatrue = Signature;
                var guestName = SelectedGuest.NameText;
                try
                {
                    IsBusy = true;

                    personToInvite.IsBusy = true;
                    SendCommand.RaiseCanExecuteChanged();

                    // The preview's current markup, with any user edits, becomes the body. It is
                    // sent as Base64 of its UTF-8 bytes.
                    var invitationContent = await scriptInvoker.InvokeScriptAsync("getMarkup"); // RawHtml를 포함한 최종 HTML을 가져옵니다.
                    byte[] invitationContentBytes = Encoding.UTF8.GetBytes(invitationContent);
                    var invitationContentBytesBase64 = Convert.ToBase64String(invitationContentBytes);

                    bool anyInvitationSend = false;

                    // person.PersonEmail : string.Empty(""), a@b.c, "a@b.c, b@c.d"
                    foreach (var email in personToInvite.PersonEmail.Split(',').Select(a => a.Trim()))
                    {
                        var personalizedInvitation =
                            new PersonalizedInvitation(
                            email,
                            guestName,
                            subject,
                            invitationContentBytesBase64,
                            signatrue);

                        var ok = await _treeVaultSharingService.SendInvitation(personalizedInvitation);
                        anyInvitationSend |= ok;
                    }

                    // Raised only when every call completed without an exception.
                    InvitationSent?.Invoke(anyInvitationSend);
                }
                catch (Exception ex)
                {

                }
                finally
                {
                    // Runs on success and on failure alike, so the tab and the guest row become
                    // usable again.
                    IsBusy = false;

                    personToInvite.IsBusy = false;

                    RaisePropertyChanged(nameof(CanSend));
                    SendCommand.RaiseCanExecuteChanged();
                }
            }
        }

        /// <summary>
        /// Sending needs all of these: a sendable guest, no failed validations, a loaded preview,
        /// no send in progress, and a registered invoker whose target is alive.
        /// </summary>
        private bool SendCanExecute()
        {
            if (!CanSend)
            {
                return false;
            }

            if (InvalidProperties.Any())
                return false;

            if (!IsPreviewReady)
                return false;

            if (IsBusy)
                return false;

            return _scriptInvokerRef != null && _scriptInvokerRef.TryGetTarget(out var _);
        }

        public bool IsActive { get; set; } = false;
        
        /// <summary>
        /// Cancels any pending template load, unhooks every handler and drops the service
        /// references. A later OnActivated then returns early because Guests is null.
        /// </summary>
        public override void Dispose()
        {
            _loadHtmlCts?.Cancel();
            if (_treeVaultSharingService != null)
            {
                _treeVaultSharingService.YourselfPersonIdChanged -= _treeVaultSharingService_YourselfPersonIdChanged;
                _treeVaultSharingService.GuestCollectionChanged -= _treeVaultSharingService_GuestCollectionChanged;
                _treeVaultSharingService.SharingOperationCompleted -= _treeVaultSharingService_SharingOperationCompleted;
                _treeVaultSharingService = null;
            }
            if (Guests != null)
            {
                Guests.Filter -= Guests_Filter;
                if (Guests.View != null) Guests.View.CollectionChanged -= Guests_CollectionChanged;
                Guests = null;
            }
            _dataManager = null;
            base.Dispose();
        }

        /// <summary>
        /// Loads the preview when needed, resyncs the sender, clears reinvite state, then chooses a
        /// selection from root work item state. The choices are a single guest, the first of a
        /// non-empty sequence, or no guest at all.
        /// </summary>
        public void OnActivated()
        {
            if (Guests == null)
                return;

            if (!IsPreviewReady)
                LoadHtmlToBrowser();

            // false because assigning SelectedGuest below already calls OnGuestSelected.
            CheckUpdateYourSelf(false); ;

            ResetResendGuests();

            if (_workItem.RootWorkItem.State["SelectedGuestToCompose"] is PersonViewModel selectedGuest)
            {
                // Added before selecting, so CanSend and the filter already accept the invited
                // guest when the selection changes.
                if (selectedGuest.InvitationSent) _guestsToReinvite.Add(selectedGuest);
                SelectedGuest = selectedGuest;
                Guests.View.Refresh();
            }
            else if (_workItem.RootWorkItem.State["SelectedGuestToCompose"] is IEnumerable<PersonViewModel> selectedGuests && selectedGuests.Any())
            {
                foreach (var toCompose in selectedGuests)
                {
                    if (toCompose.InvitationSent) _guestsToReinvite.Add(toCompose);
                }
                // Every already-invited guest in the sequence was queued above, so each of them
                // can be sent to in turn once selected.
                SelectedGuest = selectedGuests.First();
                Guests.View.Refresh();
            }
            else
            {
                SelectedGuest = null;
                Guests.View.Refresh();
                // No guest was handed over, so the view's current item goes to its first entry
                // while SelectedGuest stays null until the service or the user picks one.
                Guests.View.MoveCurrentToFirst();
            }
        }

        /// <summary>
        /// Only a real change of sender rebuilds the email fields (when requested) and announces
        /// IsYourSelfSet.
        /// </summary>
        private void CheckUpdateYourSelf(bool updateSelectedGuest = true)
        {
            // SenderPerson 이 Null 이 아닐 때, SenderPerson.ID != YourselfPersonId 인 경우
            // YourselfPersonId 가 Null 이 아닐 때, YourselfPersonId != SenderPerson.ID 인 경우
            var changed = UpdateSenderPerson(_treeVaultSharingService.YourselfPersonId);
            if (!changed) return;

            if (updateSelectedGuest)
                OnGuestSelected();
            RaisePropertyChanged(nameof(IsYourSelfSet));
        }

        #region IDataErrorInfo
        /// <summary>
        /// Always empty. Errors are reported per property only.
        /// </summary>
        public string Error => "";
        public string this[string columnName] => ValidateProperty(columnName);

        /// <summary>
        /// The finally block records the outcome: reaching the end marks the property valid, and
        /// any early return with a message marks it invalid. Example: a Subject of "  " returns the
        /// required-field error and adds "Subject" to InvalidProperties, so Send stays disabled
        /// until a later validation passes. Properties not listed count as valid.
        /// </summary>
        private string ValidateProperty(string propertyName)
        {
            var validated = false;
            try
            {
                switch (propertyName)
                {
                    case nameof(SelectedGuest):
                        // No selection is not an error here. CanSend blocks sending in that case.
                        if (SelectedGuest == null)
                            break;
                        foreach (var email in SelectedGuest.PersonEmail.Split(',').Select(a => a.Trim()))
                        {
                            if (string.IsNullOrEmpty(email))
                                return GlobalStrings.InvitationEmailRequiredFieldsError;
                            if (!Utils.IsValidMail(email))
                                return GlobalStrings.IncorrectEmailMessage;
                            if (IsTreeOwnerEmail(email))
                                return GlobalStrings.CannotInviteYourselfError;
                        }
                        break;
                    case nameof(Subject):
                        if (string.IsNullOrWhiteSpace(Subject))
                            return GlobalStrings.InvitationEmailRequiredFieldsError;
                        break;
                    case nameof(Salutation):
                        if (string.IsNullOrWhiteSpace(Salutation))
                            return GlobalStrings.InvitationEmailRequiredFieldsError;
                        break;
                    case nameof(Signature):
                        if (string.IsNullOrWhiteSpace(Signature))
                            return GlobalStrings.InvitationEmailRequiredFieldsError;
                        break;
                }
                validated = true;
                return null;
            }
            finally
            {
                try
                {
                    if (validated)
                    {
                        InvalidProperties.Remove(propertyName);
                    }
                    else
                    {
                        InvalidProperties.Add(propertyName);
                    }
                    // Re-queried after each validation. An exception at this point is dropped, so
                    // the validation message is still returned.
                    SendCommand.RaiseCanExecuteChanged();
                }
                catch (Exception) { }
            }
        }
        #endregion
    }

    /// <summary>
    /// Holds the editable salutation and signature for the selected guest.
    /// </summary>
    internal class InvitationContent
    {
        public string Salutation { get; set; }
        public string Signature { get; set; }

        /// <summary>
        /// The salutation comes from the sender-to-recipient kinship after the reducer shortens it.
        /// It shows the role alone when there is no first name or the reducer reports kinship only,
        /// otherwise the role plus the first name. Without a usable role it falls back to the name
        /// format or the generic salutation. The signature is the tree owner when there is no
        /// sender, otherwise the sender's name, with a relation added when one applies.
        /// </summary>
        public void Update(PersonViewModel guest, IPerson sender, IKinshipManager kinshipManager, string treeOwner)
        {
            string senderRelationship;

            string recipientName = GetFirstNameIfPossible(guest.PersonName);

            string salutation = null;
            var recipient = guest.Person;

            if (recipient != null && sender != null)
            {
                var kinship = kinshipManager?.CalculateKinship(sender.ID, recipient.ID);
                // An empty role or "I" gives no relational salutation.
                if (kinship != null && kinship.Role != "" && kinship.Role != "I")
                {
                    var retrievedRole = FTM.Data.Kinship.KinshipRoleReducerForEmails.ReduceKinshipString(kinship.ToString(), out bool isKinshipOnly);
                    if (!string.IsNullOrEmpty(retrievedRole))
                    {
                        if (string.IsNullOrEmpty(recipientName) || isKinshipOnly)
                            salutation = string.Format(Resources.InvitationEmail_SalutationFormat, retrievedRole.ToProper());
                        else
                            salutation = string.Format(Resources.InvitationEmail_SalutationRelationFormat, retrievedRole.ToProper(), recipientName);
                    }
                }
            }

            if (string.IsNullOrEmpty(salutation))
            {
                if (string.IsNullOrEmpty(recipientName))
                    Salutation = Resources.InvitationEmail_SalutationString;
                else
                    Salutation = string.Format(Resources.InvitationEmail_SalutationFormat, recipientName);
            }
            else
            {
                Salutation = salutation;
            }

            if (sender == null)
            {
                senderRelationship = treeOwner ?? string.Empty;
                Signature = senderRelationship;
            }
            else
            {
                senderRelationship = sender.Name?.ToString() ?? string.Empty;
                if (recipient != null)
                {
                    // The direction is reversed here: it is the recipient-to-sender kinship,
                    // describing the sender as seen from the recipient.
                    var rel = kinshipManager?.CalculateKinship(recipient.ID, sender.ID);
                    if (rel != null && rel.Role != "" && rel.Role != "I")
                    {
                        var relString = rel.ToString();
                        if (relString != null && !string.IsNullOrEmpty(relString))
                        {
                            Signature = string.Format(Resources.InvitationEmail_SignatureRelationFormat, senderRelationship, relString.ToProper());
                        }
                        else
                        {
                            Signature = senderRelationship;
                        }
                    }
                    else
                    {
                        Signature = senderRelationship;
                    }
                }
                else
                {
                    Signature = senderRelationship;
                }
            }
        }

        /// <summary>
        /// Returns a null or empty input unchanged, the parsed given name when there is one, and
        /// otherwise an empty string, which makes the caller use a role-only or generic salutation.
        /// </summary>
        private string GetFirstNameIfPossible(string recipientName)
        {
            void NameAuth_ParseFailure(object sender, NameParseEventArgs e)
            {
            }

            if (string.IsNullOrEmpty(recipientName))
                return recipientName;

            var na = new NameAuthority();
            try
            {
                // The no-op failure handler is attached only for the duration of this one parse
                // and removed in the finally block.
                na.ParseFailure += NameAuth_ParseFailure;
                var name = na.ParseName(recipientName);
                if (!string.IsNullOrEmpty(name?.GivenName))
                {
                    return name.GivenName;
                }
            }
            finally
            {
                na.ParseFailure -= NameAuth_ParseFailure;
            }
            return string.Empty;
        }

    }
}
