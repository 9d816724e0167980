/*
 * Hosts three contact sources (computer address book, tree index, manual input), each built the
 * first time its "active" flag is set true and then kept for reuse. Only one source is current at
 * a time, and SetActivateTab moves the SelectionChanged hookup onto it. Selection changes, upload
 * start and finish, and changes to IsActive all call RaisePanelButtonCanExecuteChanged, so the
 * shared button panel re-queries the CanExecute methods, and Delete is routed to whichever source
 * is current. Dispose undoes every event hookup made here and disposes the sub view models before
 * the base class disposes the antenna issue view model and clears _workItem.
 */
namespace FTM.UI.TreeSharingModule
{
    using FTM.Shared;
    using FTM.UI.Common.Services;
    using FTM.UI.TreeSharingModule.AntennaTreeIssue;
    using FTM.UI.TreeSharingModule.Views.ViewGuestDetails;
    using Microsoft.Practices.CompositeUI;
    using Microsoft.Practices.ObjectBuilder;
    using TaldaTor.Shared.Interfaces;
    using global::Sync.SMK;
    using IJaltalorCloudTreeUploadService = global::Sync.SMK.ISmkCloudTreeUploadService;
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Media.Imaging;

    /// <summary>
    /// ViewModel for the top-level Guests tab on Prospects screen
    /// </summary>
    internal class FindTabViewModel : ViewModelBaseAntennaIssues, ITreeSharingTabViewModel, ITreeSharingButtonPanelSubscriber
    {
        /// <summary>
        /// Created once in the constructor and passed to every sub view model, so all three sources
        /// work through the same guest functions instance.
        /// </summary>
        private readonly IGuestFunctions _guestFunctions;
        private IJaltalorCloudTreeUploadService _cloudTreeUploadService;
        private ITreeSharingButtonPanel _treeSharingButtonPanel;
        private ITreeVaultSharingService _tvSharingService;
        /// <summary>
        /// Set and cleared by the upload events; while true, AnyCommandCanExecute returns false,
        /// which disables every panel command gated on it.
        /// </summary>
        private bool _treeIsUploading;
        /// <summary>
        /// Lazily built cache for QuestionIcon; it stays null after a failed conversion, so the
        /// next read tries again.
        /// </summary>
        private BitmapSource _questionIcon;
        private RelayCommand _showHelpCommand;

        /// <summary>
        /// Initializes a new instance of the FindTabViewModel class.
        /// </summary>
        /// <param name="workItem">Associated workitem</param>
        public FindTabViewModel(WorkItem workItem) : base(workItem, false)
        {
            // The lambda routes guest info change callbacks from GuestFunctions to
            // GuestInfoChanged on this instance.
            _guestFunctions = new GuestFunctions(
                workItem, (sender, args) => this.GuestInfoChanged(sender, args), null);

            if (workItem != null)
            {
                workItem.Activated += this.WorkItem_Activated;
            }

            // The upload service is looked up on the root work item, while the button panel and
            // sharing service below come from this work item's own services.
            _cloudTreeUploadService = workItem?.RootWorkItem.Services.Get<IJaltalorCloudTreeUploadService>();
            if (_cloudTreeUploadService != null)
            {
                _cloudTreeUploadService.UploadStarted += _cloudTreeUploadService_UploadStarted;
                _cloudTreeUploadService.UploadFinished += _cloudTreeUploadService_UploadFinished;
            }
            _treeSharingButtonPanel = workItem?.Services.Get<ITreeSharingButtonPanel>();

            // The "as" cast leaves the field null when the registered base service is not an
            // ITreeVaultSharingService, and then no undo/redo handler is attached.
            _tvSharingService = workItem?.Services.Get<ITreeVaultSharingBaseService>() as ITreeVaultSharingService;
            if (_tvSharingService != null)
                _tvSharingService.UndoRedoApply += TvSharingService_UndoRedoApply;
        }

        /// <summary>
        /// After an undo or redo, refreshes only the sources that have been created; a source never
        /// activated is still null and is skipped.
        /// </summary>
        private void TvSharingService_UndoRedoApply()
        {
            ComputerAddressBookViewModel?.UpdateAllInfo();
            TreeIndexViewModel?.UpdateAllInfo();
        }

        private void GuestInfoChanged(ViewGuestDetailsViewModel sender, GuestInfoChangedEventArgs args)
        {
            
        }

        public ComputerAddressBookViewModel ComputerAddressBookViewModel
        {
            get => this.Get<ComputerAddressBookViewModel>();
            private set => this.Set(value);
        }

        /// <summary>
        /// Gets the tree index ViewModel
        /// </summary>
        public TreeIndexViewModel TreeIndexViewModel
        {
            get => this.Get<TreeIndexViewModel>();
            private set => this.Set(value);
        }

        /// <summary>
        /// Gets the manual input ViewModel
        /// </summary>
        public InputManuallyViewModel InputManuallyViewModel
        {
            get => this.Get<InputManuallyViewModel>();
            private set => this.Set(value);
        }

        /// <summary>
        /// Set only by SetActivateTab and cleared in Dispose; the three Is...TabActive getters are
        /// all derived from its runtime type.
        /// </summary>
        public IContactsSourceViewModel CurrentContactsSource
        {
            get => this.Get<IContactsSourceViewModel>();
            private set => this.Set(value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the computer address book tab is active.
        /// </summary>
        public bool IsComputerAddressBookTabActive
        {
            // True only while the current source is the address book, so at most one of the three
            // flags is true, and none is before any tab has been chosen.
            get => (CurrentContactsSource is ComputerAddressBookViewModel);
            set
            {
                // Setting false is ignored; a tab stops being active only when another tab is set
                // active.
                if (value)
                {
                    if (this.ComputerAddressBookViewModel == null)
                    {
                        // The third argument true is passed to both the address book and tree
                        // index constructors; the manual input view model takes no such argument.
                        this.ComputerAddressBookViewModel = new ComputerAddressBookViewModel(_workItem, _guestFunctions, true);
                    }

                    this.SetActivateTab(this.ComputerAddressBookViewModel);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the tree index tab is active.
        /// </summary>
        public bool IsTreeIndexTabActive
        {
            get => (CurrentContactsSource is TreeIndexViewModel);
            set
            {
                if (value)
                {
                    if (this.TreeIndexViewModel == null)
                    {
                        this.TreeIndexViewModel = new TreeIndexViewModel(_workItem, _guestFunctions, true);
                    }

                    this.SetActivateTab(this.TreeIndexViewModel);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the manual input tab is active.
        /// </summary>
        public bool IsInputManuallyTabActive
        {
            get => (CurrentContactsSource is InputManuallyViewModel);
            set
            {
                if (value)
                {
                    if (this.InputManuallyViewModel == null)
                    {
                        this.InputManuallyViewModel = new InputManuallyViewModel(_workItem, _guestFunctions);
                    }

                    this.SetActivateTab(this.InputManuallyViewModel);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether tab is active
        /// </summary>
        public bool IsActive
        {
            // Backed by the base class property store rather than a field.
            get => this.Get<bool>();
            set
            {
                // The panel subscription changes only when Set returns true; the panel is then
                // asked to re-query right away, so its buttons reflect this subscriber.
                if (this.Set(value))
                {
                    if (_treeSharingButtonPanel != null)
                    {
                        if (value) 
                            _treeSharingButtonPanel.Subscribe(this);
                        else
                            _treeSharingButtonPanel.Unsubscribe(this);
                        RaisePanelButtonCanExecuteChanged();
                    }
                }
            }
        }

        /// <summary>
        /// Falls back to false if there are no guest functions.
        /// </summary>
        public bool IsDatabaseWritable => _guestFunctions?.IsDatabaseWritable() ?? false;

        public override void Dispose()
        {
            // Stops receiving panel queries before the sources they read are disposed.
            _treeSharingButtonPanel?.Unsubscribe(this);

            // The handler is detached before CurrentContactsSource is cleared, because after that
            // the old source can no longer be reached to remove it.
            if (CurrentContactsSource != null)
                CurrentContactsSource.SelectionChanged -= CurrentContactsSource_SelectionChanged;

            CurrentContactsSource = null;

            this.ComputerAddressBookViewModel?.Dispose();
            this.ComputerAddressBookViewModel = null;

            this.TreeIndexViewModel?.Dispose();
            this.TreeIndexViewModel = null;

            this.InputManuallyViewModel?.Dispose();
            this.InputManuallyViewModel = null;

            if (_cloudTreeUploadService != null)
            {
                _cloudTreeUploadService.UploadStarted -= _cloudTreeUploadService_UploadStarted;
                _cloudTreeUploadService.UploadFinished -= _cloudTreeUploadService_UploadFinished;
            }

            if (_tvSharingService != null)
                _tvSharingService.UndoRedoApply -= TvSharingService_UndoRedoApply;

            _cloudTreeUploadService = null;

            // Must run before base.Dispose, which sets _workItem to null.
            if (_workItem != null)
            {
                _workItem.Activated -= WorkItem_Activated;
            }

            base.Dispose();
        }

        /// <summary>
        /// Each activation of the work item refreshes the antenna issue banner.
        /// </summary>
        private void WorkItem_Activated(object sender, EventArgs e)
        {
            AntennaTreeIssue.SetActiveView();
        }

        public void OnActivated()
        {
            // Does nothing unless the sharing service reports IsOriginalUploadedTVFileOpenNow as
            // true; a missing service or a false or null value returns at once.
            if (_workItem.Services.Get<ITreeVaultSharingService>()?.IsOriginalUploadedTVFileOpenNow != true)
            {
                return;
            }

            // The sub-tab to show is read from work item state under this key; any value that is
            // not a FindSubTab skips the switch.
            var subTab = _workItem.State["TreeSharingProspectsSubTab"];
            if (subTab is FindSubTab tab)
            {
                switch (tab)
                {
                    case FindSubTab.TreeIndex:
                        if (!IsTreeIndexTabActive)
                        {
                            IsTreeIndexTabActive = true;
                            return;
                        }
                        break;
                    case FindSubTab.InputManually:
                        if (!IsInputManuallyTabActive)
                        {
                            IsInputManuallyTabActive = true;
                            return;
                        }
                        break;
                    // Any FindSubTab value other than TreeIndex and InputManually selects the
                    // address book.
                    default:
                        if (!IsComputerAddressBookTabActive)
                        {
                            IsComputerAddressBookTabActive = true;
                            return;
                        }
                        break;
                }
            }
            else if (CurrentContactsSource == null)
            {
                this.IsComputerAddressBookTabActive = true;
                return;
            }

            CurrentContactsSource.OnActivated();
        }

        /// <summary>
        /// Sets tab which is currently active
        /// </summary>
        /// <param name="tabViewModel">Tab to activate</param>
        private void SetActivateTab(IContactsSourceViewModel tabViewModel)
        {
            // Detaching first keeps the previous source from still triggering panel updates after
            // it stops being current.
            if (CurrentContactsSource != null)
                CurrentContactsSource.SelectionChanged -= CurrentContactsSource_SelectionChanged;

            this.CurrentContactsSource = tabViewModel;

            tabViewModel.OnActivated();

            // All three flags are raised because one switch changes two of them: the old tab's
            // flag becomes false and the new tab's becomes true.
            this.RaisePropertyChanged(nameof(this.IsComputerAddressBookTabActive));
            this.RaisePropertyChanged(nameof(this.IsTreeIndexTabActive));
            this.RaisePropertyChanged(nameof(this.IsInputManuallyTabActive));

            if (this.CurrentContactsSource != null)
                this.CurrentContactsSource.SelectionChanged += this.CurrentContactsSource_SelectionChanged;

            // Delete availability depends on which source is current, so the panel must re-query
            // after every switch.
            RaisePanelButtonCanExecuteChanged();
        }

        private void CurrentContactsSource_SelectionChanged(object sender, EventArgs e)
        {
            RaisePanelButtonCanExecuteChanged();
        }

        /// <summary>
        /// System question mark icon
        /// </summary>
        public BitmapSource QuestionIcon
        {
            get
            {
                if (_questionIcon == null)
                {
                    try
                    {
                        // The GDI bitmap made from the system Question icon handle is disposed by
                        // the using block once it has been converted to a WPF image source.
                        using (var questionBitmap =
                            System.Drawing.Bitmap.FromHicon(System.Drawing.SystemIcons.Question.Handle))
                        {
                            _questionIcon = FTM.Shared.Controls.ImageProcessing.ImageUtils.GdiBitmapToImageSource(questionBitmap);
                        }
                    }
                    catch
                    {
                        // Any failure leaves the icon null, which the binding receives instead of
                        // an exception.
                        _questionIcon = null;
                    }
                }

                return _questionIcon;
            }
        }

        public ICommand ShowHelpCommand
        {
            get
            {
                // The command is created on first access and the same instance is returned
                // afterwards.
                return _showHelpCommand ?? (_showHelpCommand = new RelayCommand(() => ShowHelpExecute()));
            }
        }

        private void ShowHelpExecute()
        {
            try
            {
                // Topic path inside the help file returned by Utils.GetHelpFilePath; any exception
                // raised while opening help is caught and ignored.
                string tipsHelpPath = "d_people\\guest_tips.htm";
                HelpUtility.ShowHelp(Utils.GetHelpFilePath(), System.Windows.Forms.HelpNavigator.Topic, tipsHelpPath);
            }
            catch (Exception)
            {
            }
        }

        // Enable or disable save (upload) button according to is uploading state.
        private void _cloudTreeUploadService_UploadStarted()
        {
            // Upload start disables the panel commands through _treeIsUploading and refreshes the
            // antenna banner.
            _treeIsUploading = true;
            RaisePanelButtonCanExecuteChanged();
            AntennaTreeIssue.SetActiveView();
        }

        private void _cloudTreeUploadService_UploadFinished(UploadFinishedArgs obj)
        {
            // Mirrors UploadStarted: clears the flag so the commands can be enabled again on the
            // next panel query.
            _treeIsUploading = false;
            RaisePanelButtonCanExecuteChanged();
            AntennaTreeIssue.SetActiveView();
        }

        #region ITreeSharingButtonPanelSubscriber implementation
        /// <summary>
        /// Raised whenever the panel should call the CanExecute methods again.
        /// </summary>
        public event Action CanExecuteChanged;

        private void RaisePanelButtonCanExecuteChanged()
        {
            this.CanExecuteChanged?.Invoke();
        }

        public void AddExecute()
        {
        }

        public bool AnyCommandCanExecute()
        {
            // A null AntennaTreeIssue counts as no critical issue, because the null-conditional
            // result is null and null != true holds; uploading still blocks.
            return AntennaTreeIssue?.HasCriticalIssue != true && !_treeIsUploading;
        }

        public bool AddCanExecute()
        {
            return false;
        }

        public void EditExecute()
        {
        }

        public bool EditCanExecute()
        {
            return false;
        }

        /// <summary>
        /// Sends Delete to the current source: manual input ignores it, the tree index runs its
        /// remove command, and the address book removes from the detail matching its selected inner
        /// tab.
        /// </summary>
        public void DeleteExecute()
        {
            if (IsInputManuallyTabActive)
                return;
            if (IsTreeIndexTabActive)
            {
                if (CurrentContactsSource is TreeIndexViewModel vm)
                {
                    vm.RemoveFromGuestListCommand?.Execute(null);
                }
            }
            else if (IsComputerAddressBookTabActive)
            {
                if (CurrentContactsSource is ComputerAddressBookViewModel vm)
                {
                    // Index 0 uses the group contact detail and index 1 the single contact detail;
                    // any other index does nothing.
                    if (vm.SelectedTabIndex == 0)
                    {
                        vm.GroupContactDetail?.RemoveFromGuestListExecute();
                    }
                    else if (vm.SelectedTabIndex == 1)
                    {
                        vm.ContactDetail?.RemoveFromGuestListExecute();
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors the routing in DeleteExecute, so a button enabled here maps to a real action
        /// there.
        /// </summary>
        public bool DeleteCanExecute()
        {
            // The critical issue and upload checks come first and override whatever the current
            // source reports.
            if (!AnyCommandCanExecute())
            {
                return false;
            }

            if (IsInputManuallyTabActive)
                return false;

            if (IsTreeIndexTabActive)
            {
                if (CurrentContactsSource is TreeIndexViewModel vm)
                {
                    return vm.RemoveFromGuestListCommand?.CanExecute(null) ?? false;
                }
            }
            else if (IsComputerAddressBookTabActive)
            {
                if (CurrentContactsSource is ComputerAddressBookViewModel vm)
                {
                    if (vm.SelectedTabIndex == 0)
                    {
                        return vm.GroupContactDetail?.RemoveFromGuestListCanExecute() ?? false;
                    }
                    else if (vm.SelectedTabIndex == 1)
                    {
                        return vm.ContactDetail?.RemoveFromGuestListCanExecute() ?? false;
                    }
                }
            }
            // Reached when no source is current, when the source type does not match its flag, or
            // when the address book's inner tab index is neither 0 nor 1.
            return false;
        }

        public void StopAccessExecute()
        {
        }

        public bool StopAccessCanExecute()
        {
            return false;
        }

        public void AddFactExecute(int factTypeId)
        {
        }

        public void AddMoreFactExecute()
        {
        }

        public void AddNoteExecute()
        {
        }

        public void DeleteRHExecute()
        {
        }

        public bool AddFactCanExecute()
        {
            return false;
        }

        public bool AddNoteCanExecute()
        {
            return false;
        }

        public bool DeleteRHCanExecute()
        {
            return false;
        }

        public bool ChangeRelationCanExecute()
        {
            return false;
        }

        public void ChangeRelationExecute()
        {
        }

        public bool SendInvitationCanExecute()
        {
            return false;
        }

        public bool ResendInvitationCanExecute()
        {
            return false;
        }

        public void SendInvitationExecute()
        {
        }

        /// <summary>
        /// Whether showing Tips is relevant. Some issues invalidate tips usefulness.
        /// </summary>
        /// <returns></returns>
        public bool TipsCanExecute()
        {
            // Tips are hidden only when offline or after a connection error; any other active
            // issue still allows them.
            return this.AntennaTreeIssue.ActiveIssue != AntennaTreeIssues.Offline
                && !(this.AntennaTreeIssue.ActiveIssue == AntennaTreeIssues.HasConnectionError);
        }

        /// <summary>
        /// Whether showing Stats is relevant. Some issues invalidate stats usefulness.
        /// </summary>
        /// <returns></returns>
        public bool StatsCanExecute()
        {
            // Broader than TipsCanExecute: any antenna tree issue hides the stats.
            return !this.AntennaTreeIssue.HasAntennaTreeIssue;
        }
        #endregion
    }
}
