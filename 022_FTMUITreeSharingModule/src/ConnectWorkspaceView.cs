/*
 * Hosts the tree-sharing workspace: a WinForms control whose content area shows one WPF tab view
 * at a time, picked from four tabs. CreateTabs must run before navigation can show anything,
 * because it builds the navigation items that GetTabView needs before it will create and cache a
 * view. Tab clicks run a named command on the work item, while Navigate swaps the hosted view and
 * updates the selection flags. The control also relays button panel events, keeps the guest
 * counter in step with the sharing service, and opens a tips window whose size and position are
 * stored in settings.
 */
#region Usings

using FTM.Shared;
using FTM.UI.Common;
using FTM.UI.Common.InviteGuestIntro;
using FTM.UI.Common.Services;
using TaldaTor.Shared;
using TaldaTor.Shared.LocationConfiguration;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.SmartParts;
using TaldaTor.Shared.Interfaces;
using Sync.SMK;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Interactivity;
using System.Windows.Media;
using static FTM.Shared.Utils;
using SettingsChanged = FTM.UI.Common.ProgramSettingsInfoChanged.SettingsChanged;

#endregion Usings

namespace FTM.UI.TreeSharingModule
{
    /// <summary>
    /// Kept out of the designer toolbox and marked as a smart part, so the composite UI framework
    /// can host it in a workspace.
    /// </summary>
    [ToolboxItem(false)]
    [SmartPart]
    public class ConnectWorkspaceView : UserControl, IConnectWorkspaceView
    {
        #region Fields

        /// <summary>
        /// Stays null until CreateTabs runs; until then GetTabView returns null for every tab.
        /// </summary>
        private Dictionary<WorkspaceTabs, TabNavigationItem> _tabNavigationItems;
        /// <summary>
        /// Each tab view is created once and reused, so its view model and state survive switching
        /// between tabs.
        /// </summary>
        private Dictionary<WorkspaceTabs, ITreeSharingTabView> _tabViewCache;
        private ITreeSharingTabView _currentTabView;
        /// <summary>
        /// Null whenever no tips window is open; the Closed handler resets it so the next tips
        /// click builds a new window.
        /// </summary>
        private Lazy<InviteGuestIntroView> _inviteGuestIntoView;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panelMainArea;
        private Panel3D panelTabArea;
        /// <summary>
        /// Public so other code in the module can reach the panel; ButtonPanel exposes the same
        /// instance read-only.
        /// </summary>
        public TreeSharingButtonPanel _buttonPanel;
        private System.Windows.Forms.Integration.ElementHost ContentHost;
        private TabsNavigationPanel tabsNavigationPanel;

        #endregion Fields

        #region Properties

        public WorkItem WorkItem { get; private set; }

        public ITreeVaultSharingService TreeVaultSharingService { get; }

        public TreeSharingButtonPanel ButtonPanel { get { return _buttonPanel; } }

        public WorkspaceTabs? CurrentTab { get; private set; }

        public string CurrentTabCommandName
        {
            // Returns null when no tab has been shown yet or the view has no navigation item.
            get { return CurrentTabView?.NavigationItem?.CommandName; }
        }

        private ITreeSharingTabView CurrentTabView
        {
            get { return _currentTabView; }
            // Every assignment, including null during Dispose, makes the button panel show the
            // buttons for CurrentTab. Navigate therefore sets CurrentTab before this property.
            set { _currentTabView = value; OnCurrentTabChanged(); }
        }

        /// <summary>
        /// Returns the cached view when one exists, and otherwise creates one only if CreateTabs
        /// has registered a navigation item for the tab.
        /// </summary>
        private ITreeSharingTabView GetTabView(WorkspaceTabs tab)
        {
            ITreeSharingTabView result = null;

            if (_tabViewCache != null && _tabViewCache.TryGetValue(tab, out result))
            {
                return result;
            }

            if (_tabViewCache == null)
            {
                _tabViewCache = new Dictionary<WorkspaceTabs, ITreeSharingTabView> { };
            }

            TabNavigationItem item;
            if (_tabNavigationItems != null && _tabNavigationItems.TryGetValue(tab, out item))
            {
                switch ((WorkspaceTabs)tab)
                {
                    case WorkspaceTabs.Prospects:
                        result = new FindTab(WorkItem) { NavigationItem = item };
                        break;
                    case WorkspaceTabs.Guests:
                        // The Guests view also receives this control, and its AddGuest event is
                        // wired so that adding a guest jumps to the Prospects tab. Dispose unhooks
                        // the event.
                        result = new ManageTab(WorkItem, this) { NavigationItem = item };

                        var le_manageTab_ViewModel = result.ViewModel as ManageTabViewModel;
                        if (le_manageTab_ViewModel != null)
                        {
                            le_manageTab_ViewModel.AddGuest += ViewModel_Manage_Tab_AddGuest;
                        }

                        break;
                    case WorkspaceTabs.Invitation:
                        result = new InvitationTab(WorkItem, this) { NavigationItem = item };
                        break;
                    case WorkspaceTabs.StickyNotes:
                        result = new StickyNotesTab(WorkItem) { NavigationItem = item };
                        break;
                    // An unmatched tab leaves result null, and that null is stored in the cache
                    // and returned.
                    default:
                        break;
                }

                _tabViewCache[tab] = result;
            }

            return result;
        }

        private void OnCurrentTabChanged()
        {
            _buttonPanel.ShowTab(CurrentTab);
        }

        #endregion Properties

        #region Handlers

        /// <summary>
        /// InitializeComponent must run before SetDisplayColors, which sets colors on panels the
        /// designer code creates.
        /// </summary>
        public ConnectWorkspaceView(WorkItem workItem)
        {
            WorkItem = workItem;

            InitializeComponent();

            SetDisplayColors();

            // The base service is cast to the richer interface, so TreeVaultSharingService is null
            // when the registered service does not implement it. Every later use checks for that.
            TreeVaultSharingService = workItem.RootWorkItem.Services.Get<ITreeVaultSharingBaseService>() as ITreeVaultSharingService;

            if (TreeVaultSharingService != null)
            {
                TreeVaultSharingService.GuestCollectionChanged += TreeVaultSharingService_GuestCollectionChanged;
            }

            // The data service is passed as a factory, so the panel looks it up each time it is
            // needed and never caches a single lookup.
            _buttonPanel.SetDataService(() =>
            {
                return workItem.RootWorkItem.Services.Get<IDataService>();
            });

            _buttonPanel.SetWorkItem(WorkItem);
            _buttonPanel.AddClick += ButtonPanel_AddClick;
            _buttonPanel.InvalidatedCanExecute += ButtonPanel_InvalidatedCanExecute;
            _buttonPanel.ButtonsUpdated += ButtonPanel_ButtonsUpdated;
            _buttonPanel.ShowTips += ButtonPanel_ShowTipsClick;

            // Registers the panel on this work item so other components can resolve it. Dispose
            // removes the registration.
            workItem.Services.Add((ITreeSharingButtonPanel)_buttonPanel);
            this.HandleCreated += ConnectWorkspaceView_HandleCreated;
        }

        /// <summary>
        /// The parent form is looked up only once the handle exists, because FindForm returns null
        /// until the control has been placed on a form.
        /// </summary>
        private void ConnectWorkspaceView_HandleCreated(object sender, EventArgs e)
        {
            var parentForm = this.FindForm();

            if (parentForm != null)
            {
                parentForm.Activated += ParentForm_Activated;
                parentForm.Deactivate += ParentForm_Deactivate;
            }
        }

        /// <summary>
        /// Passes window activation and deactivation to the current tab view only; cached tabs that
        /// are not showing get no notice.
        /// </summary>
        private void ParentForm_Activated(object sender, EventArgs e)
        {
            CurrentTabView?.OnWindowActivated();
        }

        private void ParentForm_Deactivate(object sender, EventArgs e)
        {
            CurrentTabView?.OnWindowDeactivated();
        }

        protected override void Dispose(bool disposing)
        {
            // Unhooks every subscription made in the constructor, in HandleCreated and in the
            // designer code, so that services and the parent form do not keep this control alive.
            if (disposing)
            {
                this.HandleCreated -= ConnectWorkspaceView_HandleCreated;

                var parentForm = this.FindForm();

                if (parentForm != null)
                {
                    parentForm.Activated -= ParentForm_Activated;
                    parentForm.Deactivate -= ParentForm_Deactivate;
                }

                tabsNavigationPanel.TabClicked -= tabsNavigationPanel_TabClicked;

                if (TreeVaultSharingService != null)
                {
                    TreeVaultSharingService.GuestCollectionChanged -= TreeVaultSharingService_GuestCollectionChanged;
                }

                // Setting the property to null still runs OnCurrentTabChanged, which passes the
                // last CurrentTab to the button panel.
                CurrentTabView = null;

                if (_tabViewCache != null)
                {
                    foreach (ITreeSharingTabView tabView in _tabViewCache.Values)
                    {
                        var le_manageTab_ViewModel = tabView.ViewModel as ManageTabViewModel;
                        if (le_manageTab_ViewModel != null)
                        {
                            le_manageTab_ViewModel.AddGuest -= ViewModel_Manage_Tab_AddGuest;
                        }

                        tabView.NavigationItem = null;
                        // Each cached view loses its navigation item and disposes its view model,
                        // so the cache can be cleared afterwards.
                        tabView.DisposeViewModel();
                    }

                    _tabViewCache = null;
                }

                _tabNavigationItems = null;
                WorkItem.Services.Remove<ITreeSharingButtonPanel>();
                components?.Dispose();
            }

            base.Dispose(disposing);
        }

        private void TreeVaultSharingService_GuestCollectionChanged(object sender, EventArgs e)
        {
            // The test passes only after CreateTabs has built the items and when the Guests
            // counter yields an int. The counter then becomes the current guest count, or 0 when
            // the service has no guest collection.
            if (_tabNavigationItems?[WorkspaceTabs.Guests]?.Counter is int)
            {
                _tabNavigationItems[WorkspaceTabs.Guests].Counter = TreeVaultSharingService.Guests?.Count() ?? 0;
            }
        }

        /// <summary>
        /// Runs on the UI thread through the event broker, so control colors can be changed
        /// directly.
        /// </summary>
        [EventSubscription("ProgramSettingsChanged", ThreadOption.UserInterface)]
        public void OnProgramSettingsChanged(object sender, EventArgs<SettingsChanged> e)
        {
            // Settings flags are bitwise: colors are reapplied only when the Colors bit is set.
            // The button panel receives every change, whatever the bits.
            if ((e.Data & SettingsChanged.Colors) == SettingsChanged.Colors)
            {
                SetDisplayColors();
            }

            _buttonPanel.PreferencesChanged(e.Data);
        }

        private void SetDisplayColors()
        {
            BackColor = Settings.Default.BackgroundPanel;
            panelTabArea.BackColor = Settings.Default.ControlLightColor;
        }

        /// <summary>
        /// Builds the four navigation items and creates the Prospects and Guests views at once, so
        /// the Guests AddGuest event is wired before either tab is shown. The Invitation and Sticky
        /// Notes views are created on first navigation.
        /// </summary>
        internal void CreateTabs()
        {
            var prospectsTab = new TabNavigationItem() { Title = GlobalStrings.ConnectWorkspace_ProspectsTab, CommandName = "TreeSharing_Prospects" };
            var guestsTab = new TabNavigationItem() { Title = GlobalStrings.ConnectWorkspace_ManageTab, CommandName = "TreeSharing_Guests" };
            var invitationTab = new TabNavigationItem() { Title = GlobalStrings.ConnectWorkspace_InvitationTab, CommandName = "TreeSharing_Invitation" };
            var stickyNotesTab = new TabNavigationItem() { Title = GlobalStrings.ConnectWorkspace_StickyNotesTab, CommandName = "TreeSharing_StickyNotes" };

            _tabNavigationItems = new Dictionary<WorkspaceTabs, TabNavigationItem>
            {
                { WorkspaceTabs.Prospects, prospectsTab },
                { WorkspaceTabs.Guests, guestsTab },
                { WorkspaceTabs.Invitation, invitationTab },
                { WorkspaceTabs.StickyNotes, stickyNotesTab }
            };

            GetTabView(WorkspaceTabs.Prospects);
            GetTabView(WorkspaceTabs.Guests);

            // Clearing first lets a repeated call replace the tab strip and not add the same tabs
            // twice.
            tabsNavigationPanel.Tabs.Clear();

            foreach (var value in _tabNavigationItems.Values)
            {
                tabsNavigationPanel.Tabs.Add(value);
            }
        }

        public void Activate()
        {
            UpdateSN();
        }

        /// <summary>
        /// An exception escaping an async void method would be rethrown on the UI synchronization
        /// context, so every exception is caught here and the activation sync is simply skipped.
        /// </summary>
        private async void UpdateSN()
        {
            try
            {
                var serv = WorkItem?.RootWorkItem?.Services?.Get<IFileSyncSmkCloudService>();
                if (serv?.StickyNoteSyncService != null)
                {
                    await serv.StickyNoteSyncService.ConnectWSActivateAsync();
                }
            }
            catch (OperationCanceledException)
            {
                /* we are okay ignoring this exception so we dont respond to the detected event */
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Navigating to the tab already shown does nothing, so the view is not reactivated and
        /// OnActivated does not run twice.
        /// </summary>
        public void Navigate(WorkspaceTabs tab)
        {
            if (tab == CurrentTab)
            {
                return;
            }

            // The previous view is marked inactive and its tab unselected before the new one takes
            // over, so only one tab is ever flagged active and selected.
            if (CurrentTabView != null)
            {
                CurrentTabView.IsActive = false;
                CurrentTabView.NavigationItem.IsSelected = false;
            }

            CurrentTab = tab;
            CurrentTabView = GetTabView(tab);
            // The WPF tab view is placed in the ElementHost, which replaces whatever view the host
            // showed before.
            ContentHost.Child = (UIElement)CurrentTabView;

            CurrentTabView.IsActive = true;
            CurrentTabView.OnActivated();
            CurrentTabView.NavigationItem.IsSelected = true;
        }

        private void tabsNavigationPanel_TabClicked(object sender, TabNavigationItem e)
        {
            // A click runs the command named by the tab's CommandName; nothing happens when no
            // command of that name exists.
            WorkItem?.Commands[e.CommandName]?.Execute();
        }

        /// <summary>
        /// Each of the three add-guest dialogs is shown modally and gets the main form's handle
        /// through its view model as owner.
        /// </summary>
        private void _buttonPanel_UseTreeIndexClick()
        {
            AddFromTreeIndexDialogViewModel2 viewModel = new AddFromTreeIndexDialogViewModel2(WorkItem);
            viewModel.OwnerHandle = FTMApplicationContext.Instance.MainForm.Handle;
            AddFromTreeIndexDialog2 view = new AddFromTreeIndexDialog2();
            view.DataContext = viewModel;
            view.ShowDialog();
        }

        private void _buttonPanel_UseAddressListClick()
        {
            AddFromAddressBookDialogViewModel2 viewModel = new AddFromAddressBookDialogViewModel2(WorkItem);
            viewModel.OwnerHandle = FTMApplicationContext.Instance.MainForm.Handle;
            AddFromAddressBookDialog2 view = new AddFromAddressBookDialog2();
            view.DataContext = viewModel;
            view.ShowDialog();
        }

        private void _buttonPanel_TypeItInClick()
        {
            EditGuestDialogViewModel viewModel = new EditGuestDialogViewModel(WorkItem);
            viewModel.OwnerHandle = FTMApplicationContext.Instance.MainForm.Handle;
            AddGuestDialog view = new AddGuestDialog();
            view.DataContext = viewModel;
            view.ShowDialog();
        }

        #endregion Handlers

        #region ViewModel Handlers

        private void ViewModel_Manage_Tab_AddGuest(object sender, EventArgs e)
        {
            Navigate(WorkspaceTabs.Prospects);
        }

        #endregion ViewModel Handlers

        #region Invite Guest Into

        /// <summary>
        /// The window takes GetTipsUrl as a delegate, so the URL is built when the window asks for
        /// it and reflects the tab current at that moment.
        /// </summary>
        private InviteGuestIntroView CreateInviteGuestIntroView()
        {
            var newTipsView = new InviteGuestIntroView(WorkItem.Services.Get<FTM.Connectivity.IConnectionManager>(),
                GlobalStrings.TipsWindowTitle, GetTipsUrl);
            newTipsView.ResizeMode = System.Windows.ResizeMode.CanResize;
            newTipsView.MinWidth = 700;
            newTipsView.MinHeight = 490;

            LoadTipsWindow(newTipsView);

            // Lets this modeless WPF window receive keyboard input while the WinForms message loop
            // is running.
            System.Windows.Forms.Integration.ElementHost.EnableModelessKeyboardInterop(newTipsView);

            return newTipsView;
        }

        /// <summary>
        /// Picks the tips URL for the active service environment; Default and any unmatched value
        /// fall back to the Prod URL. Example: with CurrentTab Invitation, the page index passed is
        /// "3".
        /// </summary>
        private string GetTipsUrl()
        {
            var currentService = GetSydeNorServiceId();
            switch (currentService)
            {
                case SydeNorServiceId.Local:
                    return LocationProvider.Current.GetTreeVaultTipsConnectWSDevURL(GetTabIndexForTips().ToString()).AbsoluteUri;

                case SydeNorServiceId.Stage:
                    return LocationProvider.Current.GetTreeVaultTipsConnectWSStageURL(GetTabIndexForTips().ToString()).AbsoluteUri;

                case SydeNorServiceId.QA:
                    return LocationProvider.Current.GetTreeVaultTipsConnectWSQaURL(GetTabIndexForTips().ToString()).AbsoluteUri;

                case SydeNorServiceId.Prod:
                    return LocationProvider.Current.GetTreeVaultTipsConnectWSProdURL(GetTabIndexForTips().ToString()).AbsoluteUri;

                case SydeNorServiceId.Default:
                default:
                    return LocationProvider.Current.GetTreeVaultTipsConnectWSProdURL(GetTabIndexForTips().ToString()).AbsoluteUri;
            }
        }

        private void LoadTipsWindow(InviteGuestIntroView view)
        {
            if (view is null)
            {
                return;
            }

            try
            {
                // A saved width or height of zero means no geometry has been stored, so the window
                // opens at its minimum size of 700 by 490.
                if (Settings.Default.TipsWidth == 0 || Settings.Default.TipsHeight == 0)
                {
                    view.WindowState = WindowState.Normal;
                    view.Width = view.MinWidth;
                    view.Height = view.MinHeight;
                }
                else
                {
                    view.WindowStartupLocation = WindowStartupLocation.Manual;
                    // A stored state of 2 means maximized; any other value restores a normal
                    // window.
                    view.WindowState = (Settings.Default.TipsWindowState == 2 ? WindowState.Maximized : WindowState.Normal);
                    view.Width = Settings.Default.TipsWidth;
                    view.Height = Settings.Default.TipsHeight;
                    // The position is passed to the view's preferred start position and also set
                    // on Left and Top before the window is shown.
                    view.SetPreferredLeftTopStartPosition(Settings.Default.TipsLeft, Settings.Default.TipsTop);
                    view.Left = Settings.Default.TipsLeft;
                    view.Top = Settings.Default.TipsTop;
                }
            }
            catch
            {
                //noop
            }
        }

        private void SaveTipsWindow(InviteGuestIntroView view)
        {
            try
            {
                if (view is null)
                {
                    return; //exit
                }
                ;

                Settings.Default.TipsWidth = view.Width;
                Settings.Default.TipsHeight = view.Height;
                // Stores 2 for maximized and 0 otherwise, matching the check in LoadTipsWindow.
                Settings.Default.TipsWindowState = view.WindowState == WindowState.Maximized ? 2 : 0;
                // The position is saved only when both coordinates are positive. For example, a
                // window at Left 0 or at Left -1200 keeps the previously saved position.
                if (view.Left > 0 && view.Top > 0)
                {
                    Settings.Default.TipsLeft = view.Left;
                    Settings.Default.TipsTop = view.Top;
                }

                Settings.Default.Save();
            }
            catch
            {
                //noop
            }
        }

        /// <summary>
        /// Saves the geometry, unhooks the handler and drops the Lazy, so the next tips click
        /// creates and positions a new window.
        /// </summary>
        private void InviteGuestIntroView_Closed(object sender, EventArgs e)
        {
            if (_inviteGuestIntoView?.Value != null)
            {
                SaveTipsWindow(_inviteGuestIntoView.Value);
                _inviteGuestIntoView.Value.Closed -= InviteGuestIntroView_Closed;
                _inviteGuestIntoView = null;
            }
        }

        #endregion Invite Guest Into

        #region Panel Buttons Handlers

        /// <summary>
        /// Does nothing before any tab has been shown, because the tips page index depends on
        /// CurrentTab.
        /// </summary>
        public void ButtonPanel_ShowTipsClick()
        {
            if (CurrentTab is null)
            {
                return;
            }

            // A new window is built when none exists or its Lazy was never evaluated. Reading
            // Value at once forces creation, sizing and hookup of Closed. An existing window just
            // switches its page to the current tab through a script call.
            if (_inviteGuestIntoView?.IsValueCreated != true || _inviteGuestIntoView.Value is null)
            {
                _inviteGuestIntoView = new Lazy<InviteGuestIntroView>(CreateInviteGuestIntroView);
                _inviteGuestIntoView.Value.Closed += InviteGuestIntroView_Closed;
            }
            else
            {
                UpdateNavigationURLForTips();
            }

            if (_inviteGuestIntoView.Value.IsVisible)
            {
                _inviteGuestIntoView.Value.Activate(); // This brings the tips window to the top when it's not because it lost the focus.
            }

            // The first open WinForms form is passed as owner, and the callback brings the tips
            // window to the front again after it is shown.
            _inviteGuestIntoView.Value.Show(System.Windows.Forms.Application.OpenForms[0], () =>
            {
                _inviteGuestIntoView.Value.Activate(); // This brings the tips window to the top when it's not because it lost the focus.
            });
        }

        /// <summary>
        /// Maps tabs to the page numbers 1 to 4 that the tips page uses; no current tab or an
        /// unmatched tab gives 1.
        /// </summary>
        private int GetTabIndexForTips()
        {
            int result = 1;
            switch (CurrentTab)
            {
                case WorkspaceTabs.Prospects:
                    result = 1;
                    break;

                case WorkspaceTabs.Guests:
                    result = 2;
                    break;

                case WorkspaceTabs.Invitation:
                    result = 3;
                    break;

                case WorkspaceTabs.StickyNotes:
                    result = 4;
                    break;

                default:
                    result = 1;
                    break;
            }

            return result;
        }

        private void UpdateNavigationURLForTips()
        {
            _inviteGuestIntoView?.Value.UpdateNavigationUsingJS("setActiveTab", GetTabIndexForTips());
        }

        /// <summary>
        /// Adding guests is offered only on the Guests tab. The chooser dialog's result picks one
        /// of the three ways to add, and cancelling it does nothing.
        /// </summary>
        public void ButtonPanel_AddClick()
        {
            if (CurrentTab != WorkspaceTabs.Guests)
            {
                return;
            }

            InviteGuestsDialog inviteGuestsDialog = new(FTMApplicationContext.Instance.MainForm.Handle);

            if (inviteGuestsDialog.ShowDialog() == true)
            {
                switch (inviteGuestsDialog.InviteGuestsResult)
                {
                    case InviteGuestsDialog_Result.FromAddressBook:
                        _buttonPanel_UseAddressListClick();
                        break;

                    case InviteGuestsDialog_Result.FromTreeIndex:
                        _buttonPanel_UseTreeIndexClick();
                        break;

                    case InviteGuestsDialog_Result.TypeItIn:
                        _buttonPanel_TypeItInClick();
                        break;

                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Both handlers pass button panel events on through this view's own events, with this view
        /// as sender.
        /// </summary>
        private void ButtonPanel_ButtonsUpdated(object sender, EventArgs e)
        {
            ButtonPanelButtonsUpdated?.Invoke(this, EventArgs.Empty);
        }

        private void ButtonPanel_InvalidatedCanExecute(object sender, EventArgs e)
        {
            ButtonPanelInvalidatedCanExecute?.Invoke(this, EventArgs.Empty);
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            switch (keyData)
            {
                // Ctrl+PageUp and Ctrl+PageDown both switch between Guests and Sticky Notes: from
                // Guests they go to Sticky Notes, and from any other tab to Guests. With no
                // current tab, the enum's zero value is compared.
                case Keys.PageUp | Keys.Control:
                case Keys.PageDown | Keys.Control:
                    if ((int)WorkspaceTabs.Guests == (int)CurrentTab.GetValueOrDefault())
                    {
                        Navigate(WorkspaceTabs.StickyNotes);
                    }
                    else
                    {
                        Navigate(WorkspaceTabs.Guests);
                    }
                    break;
                default:
                    break;
            }

            // The base method still runs, so these keys are not marked handled here.
            return base.ProcessCmdKey(ref msg, keyData);
        }

        public event EventHandler ButtonPanelInvalidatedCanExecute;

        public event EventHandler ButtonPanelButtonsUpdated;

        #endregion Panel Buttons Handlers

        #region Manage Tab Filters

        /// <summary>
        /// Returns the Guests tab filter text and the key of the selected guest, but the key only
        /// when that guest is not the owner. Example: with the owner selected the result is
        /// (filter, null). Before the Guests view exists the result is (empty string, null).
        /// </summary>
        public (string, long?) GetManageTabFilter()
        {
            ITreeSharingTabView tab = null;
            if (_tabViewCache?.TryGetValue(WorkspaceTabs.Guests, out tab) ?? false)
            {
                ManageTabViewModel vm = tab.ViewModel as ManageTabViewModel;
                if (vm != null)
                {
                    GuestGroupViewModel<long> gm = (vm as ManageTabViewModel)?.SelectedGuest;
                    return (vm.GuestFilter ?? string.Empty, gm?.IsOwner == false ? gm?.Key : null);
                }
            }
            return (string.Empty, null);
        }

        #endregion Manage Tab Filters

        #region Invitation Tab

        /// <summary>
        /// Same shape as the Guests filter, but the selected guest's key is returned with no owner
        /// check. Before the Invitation view has been created the result is (empty string, null).
        /// </summary>
        public (string, long?) GetInvitationTabFilter()
        {
            ITreeSharingTabView tab = null;
            if (_tabViewCache?.TryGetValue(WorkspaceTabs.Invitation, out tab) ?? false)
            {
                InvitationTabViewModel vm = tab.ViewModel as InvitationTabViewModel;
                if (vm != null)
                {
                    return (vm.GuestFilter ?? string.Empty, vm.SelectedGuest?.Key);
                }
            }
            return (string.Empty, null);
        }

        #endregion Invitation Tab

        /// <summary>
        /// Explicit interface member that forwards to Control.Focus and returns whether the control
        /// received focus.
        /// </summary>
        bool IConnectWorkspaceView.Focus()
        {
            return this.Focus();
        }

        #region Component Designer generated code

        /// <summary>
        /// Designer layout code: the fixed colors set here are replaced straight away by
        /// SetDisplayColors in the constructor, and the TabClicked hookup made here is removed in
        /// Dispose.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConnectWorkspaceView));
            this.panelMainArea = new System.Windows.Forms.Panel();
            this.tabsNavigationPanel = new TabsNavigationPanel();
            this.panelTabArea = new Panel3D();
            this.ContentHost = new System.Windows.Forms.Integration.ElementHost();
            this._buttonPanel = new TreeSharingButtonPanel();
            this.panelMainArea.SuspendLayout();
            this.panelTabArea.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelMainArea
            // 
            resources.ApplyResources(this.panelMainArea, "panelMainArea");
            this.panelMainArea.Controls.Add(this.tabsNavigationPanel);
            this.panelMainArea.Controls.Add(this.panelTabArea);
            this.panelMainArea.Controls.Add(this._buttonPanel);
            this.panelMainArea.Name = "panelMainArea";
            // 
            // tabsNavigationPanel
            // 
            resources.ApplyResources(this.tabsNavigationPanel, "tabsNavigationPanel");
            this.tabsNavigationPanel.Name = "tabsNavigationPanel";
            this.tabsNavigationPanel.TabClicked += tabsNavigationPanel_TabClicked;
            // 
            // panelTabArea
            // 
            resources.ApplyResources(this.panelTabArea, "panelTabArea");
            this.panelTabArea.BackColor = System.Drawing.Color.FromArgb(242, 245, 249);
            this.panelTabArea.Controls.Add(this.ContentHost);
            this.panelTabArea.Draw3D = false;
            this.panelTabArea.GradientBegin = System.Drawing.Color.Empty;
            this.panelTabArea.GradientEnd = System.Drawing.Color.Empty;
            this.panelTabArea.Name = "panelTabArea";
            // 
            // ContentHost
            // 
            resources.ApplyResources(this.ContentHost, "ContentHost");
            this.ContentHost.Name = "ContentHost";
            this.ContentHost.Child = null;
            // 
            // _buttonPanel
            // 
            resources.ApplyResources(this._buttonPanel, "_buttonPanel");
            this._buttonPanel.BackColor = System.Drawing.Color.FromArgb(230, 228, 208);
            this._buttonPanel.Name = "_buttonPanel";
            // 
            // ConnectWorkspaceView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.panelMainArea);
            resources.ApplyResources(this, "$this");
            this.Name = "ConnectWorkspaceView";
            this.panelMainArea.ResumeLayout(false);
            this.panelTabArea.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion Component Designer generated code
    }
}
