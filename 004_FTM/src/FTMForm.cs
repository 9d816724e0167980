/*
 * Main application window: the constructor builds the menus and tool strips, hides items by
 * edition, and sets fixed positions for the right-hand status controls. Services and global event
 * topics come from the CompositeUI WorkItem injected through the WorkItem property. That setter
 * also makes sure the root WorkItem has an execution context bound to the current dispatcher. The
 * form subscribes to database opened and closing topics to reset or refresh the sync icon, media
 * progress handling and login tooltips. Window messages go through the drive detector, then base
 * handling, then optional WorkItem services. Command keys the form leaves unhandled are
 * republished as a global event, and its Handled flag becomes the return value.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.Windows.Threading;
using FTM.Connectivity;
using FTM.NotifyIcon;
using FTM.Shared;
using FTM.Shared.Controls;
using FTM.Shared.Services;
using FTM.Sync.Manager;
using FTM.UI.Common;
using FTM.UI.Common.Services;
using FTM.WPFControls;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.WinForms;
using Microsoft.Practices.SmartClient.Library;
using WebServiceProxies;
using WebServiceProxies.FamilySearch;

namespace FTM
{
    [ToolboxItem(false)]
    public partial class FTMForm : Form
    {
        /// <summary>
        /// Each event below is published on a global topic through the CompositeUI event broker.
        /// Subscribers in any WorkItem match on the topic string, not on the C# event name.
        /// </summary>
        [EventPublication("SplashScreenClosed", PublicationScope.Global)]
        public event EventHandler<EventArgs> SplashScreenClosed;

        [EventPublication("DownloadFromFenbera", PublicationScope.Global)]
        public event EventHandler<EventArgs> DownloadFromFenbera;

        [EventPublication("SyncOnlineChanged", PublicationScope.Global)]
        public event EventHandler<EventArgs<FtmSyncState>> SyncOnlineChanged;

        [EventPublication("TV2WelcomeWizardScheduled", PublicationScope.Global)]
        public event EventHandler TV2WelcomeWizardScheduled;

        /// <summary>
        /// Raised by ProcessCmdKey only when neither base handling nor the form's own key cases
        /// claimed the keystroke. A subscriber claims the key by setting Handled.
        /// </summary>
        [EventPublication("UserKeyInputNotHandled", PublicationScope.Global)]
        public event EventHandler<ProcessCmdKeyEventArgs> UserKeyInputNotHandle;

        /// <summary>
        /// Injected by the CompositeUI container. Until it is set, the form's handlers that use
        /// WorkItem cannot work; WndProc and the Disposed handler use null-conditional access for
        /// that reason.
        /// </summary>
        [ServiceDependency]
        public WorkItem WorkItem
        {
            get
            {
                return this._workItem;
            }
            set
            {
                // Detach from the previous WorkItem first, so replacing the WorkItem does not
                // leave the form receiving Services.Added from two collections.
                if (_workItem != null)
                {
                    _workItem.Services.Added -= Services_Added;
                }

                _workItem = value;
                if (_workItem != null)
                {
                    // The execution context is registered on the root only if none exists, so
                    // later assignments keep the first one. The dispatcher it captures belongs to
                    // the thread running this setter.
                    if (!_workItem.RootWorkItem.Services.Contains<IFtmExecutionContext>())
                    {
                        _workItem.RootWorkItem.Services.Add<IFtmExecutionContext>(
                            new FtmExecutionContext(Dispatcher.CurrentDispatcher));
                    }
                    // Later service registrations on this WorkItem are reported to Services_Added.
                    _workItem.Services.Added += Services_Added;
                }
            }
        }

        /// <summary>
        /// Set once in the constructor from the synchronization context current at that moment.
        /// Tasks scheduled on it run on the thread that created the form.
        /// </summary>
        public TaskScheduler TaskScheduler { get; private set; }

        private CancellationTokenSource _formClosingCts = new CancellationTokenSource();

        private ConnectionState _connectionState = ConnectionState.Online;

        /// <summary>
        /// Part of the main tool strip's right padding: 14 + 134 = 148 pixels are reserved on the
        /// right.
        /// </summary>
        private readonly int RightMargin = 14;

        private bool _isStarterEdition;

        /// <summary>
        /// Static reference to the form, assigned when the constructor runs; a second instance
        /// would overwrite it.
        /// </summary>
        private static FTMForm _ThisForm;
        private string _titleBarText;
        private StatusMessagePanel _statusMessage;
        private BalloonTip _balloonTip;
        private EditMenuManager _editMenuManager;
        private WorkItem _workItem;
        private SyncIconControl _syncIconControl;
        private FormWindowState _lastWindowState;
        /// <summary>
        /// Last state seen by OnConnectionStateChangedEvent. Until the first event it holds the
        /// enum's default value.
        /// </summary>
        private ConnectionState _prevState;
        /// <summary>
        /// Null while no database is open, and also after a stale leftover sync state has been
        /// discarded in HandleDatabaseOpened.
        /// </summary>
        private FtmSyncState _currentSyncState = null;
        private SyncManager _syncManager;
        protected EventHandler lastUIAction = null;
        private bool _isFormClosingInProgress;
        private NotifyIconManager _notifyIconManager;
        private bool _displayingVeldaniaDialog = false;
        private bool _displayingFsDialog = false;
        private Padding? OriginalPadding;

        private IContainer components;
        private MenuStripEx _mainMenuStrip;
        private ToolStripEx _mainToolStrip;
        public Panel _mainPanel;
        private DeckWorkspace _mainWorkspace;
        private ToolStripMenuItem fileToolStripMenuItem;
        private ToolStripMenuItem fileExit;
        private ToolStripMenuItem fileOpen;
        private ToolStripMenuItem fileClose;
        private ToolStripMenuItem toolsPreferences;
        private ToolStripMenuItem editToolStripMenuItem;
        private ToolStripMenuItem editUndo;
        private ToolStripMenuItem editRedo;
        private ToolStripMenuItem viewToolStripMenuItem;
        private ToolStripMenuItem toolsToolStripMenuItem;
        private ToolStripMenuItem toolsRelationshipCalculator;
        private ToolStripMenuItem toolsAgeCalculator;
        private ToolStripMenuItem toolsPlaceAuthority;
        private ToolStripMenuItem toolsSoundexCalculator;
        private ToolStripMenuItem toolsUserInformation;
        private ToolStripMenuItem helpToolStripMenuItem;
        private ToolStripMenuItem debugToolStripMenuItem;
        private ToolStripMenuItem masterSourcesToolStripMenuItem;
        private ToolStripMenuItem masterRepositoriesToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripSeparator toolStripSeparatorEdit1;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem fileImport;
        private ToolStripMenuItem fileExport;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripMenuItem viewBacktoolStripMenuItem;
        private ToolStripMenuItem viewForwardtoolStripMenuItem;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripMenuItem manageFactsToolStripMenuItem;
        private ToolStripMenuItem aboutFamilyTreeMakerToolStripMenuItem;
        private ToolStripMenuItem fileMerge;
        private ToolStripMenuItem helpContentsToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem5;
        private ToolStripMenuItem fileBackup;
        private ToolStripMenuItem toolsConvertNames;
        private ToolStripMenuItem fileRestore;
        private ToolStripMenuItem filePrivatize;
        private ToolStripMenuItem toolsCompactFile;
        private ToolStripSeparator toolStripSeparator8;
        private ToolStripSeparator toolStripSeparator9;
        private ToolStripMenuItem registerWithFenberaToolStripMenuItem;
        private ToolStripMenuItem checkForUpdateToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator10;
        private ToolStripMenuItem openTreeInANewWindowToolStripMenuItem;
        private ToolStripMenuItem ActivateSubscriptionToolStripMenuItem;
        private ToolStripMenuItem techSupportToolStripMenuItem;
        private ToolStripMenuItem GettingStartedTutorialToolStripMenuItem;
        private ToolStripMenuItem findAndReplace;
        private ToolStripSeparator toolStripSeparator12;
        private ToolStripMenuItem UpgradeFTMToolStripMenuItem;
        private ToolStripMenuItem findIndividual;
        private ToolStripMenuItem findDuplicatePeople;
        private ToolStripMenuItem editPerson;
        private ToolStripMenuItem booksImport;
        private ToolStripMenuItem editRelationship;
        private ToolStripMenuItem globalSpellCheck;
        private ToolStripMenuItem manageHistoricalFactsToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem companionGuideToolStripMenuItem;
        private ElementHost picSync;
        private ToolTip toolTip1;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem syncNowToolStripMenuItem;
        private ToolStripMenuItem syncOptionsToolStripMenuItem;
        private ToolStripMenuItem viewOnlineTreeToolStripMenuItem;
        private ToolStripSeparator toolStripSeparatorTwo;
        private ToolStripMenuItem uploadtoAcomtoolStripMenuItem;
        private Panel panelMediaProcessing;
        private ProgressBar progressBar1;
        private LinkLabel linkLabelMediaStatus;
        private ToolStripMenuItem downloadFromFenberaToolStripMenuItem;
        private ToolStripMenuItem toolsSortChildrenByBirth;
        private ToolStripMenuItem customerExperienceToolStripMenuItem;
        private ToolStripMenuItem registerFamilyTreeMakerToolStripMenuItem;
        private ToolStripMenuItem manageTreeVaultToolStripMenuItem;
        private ToolStripMenuItem provideFamilyTreeMakerFeedbackToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator11;
        private ToolStripMenuItem quickfindDuplicatePeople;
        private ToolStripSeparator toolStripSeparator13;
        private ToolStripSeparator toolStripSeparator14;
        private ToolStripMenuItem fileQuickMerge;
        private ToolStripSeparator toolStripSeparator15;
        private PictureBox picFamSearch;
        private ContextMenuStrip contextMenuStripFamSearch;
        private ToolStripMenuItem logInToolStripMenuItem;
        private ToolStripMenuItem logOutToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator16;
        private ToolStripMenuItem sToolStripMenuItem;
        private ToolStripMenuItem fsMatchToolStripMenuItem;
        private Panel _syncProgressPanel;
        private ToolStripMenuItem cancelSyncToolStripMenuItem;
        private ToolStripMenuItem logInFenberaStripMenuItem;
        private ToolStripMenuItem logOutFenberaStripMenuItem;
        private ToolStripSeparator toolStripSeparatorThree;
        private ToolStripMenuItem connectFTMToFamilySearchToolStripMenuItem;
        private ElementHost _elementHost;
        private ToolStripSeparator toolStripSeparatorOne;
        private ToolStripMenuItem showHintsToolStripMenuItem;
        private ToolStripMenuItem unlinkTreeOptionsToolStripMenuItem;
        private ToolStripMenuItem sendSyncErrorReportToolStripMenuItem;
        private ToolStripMenuItem testDriveBugReportToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator6;
        private ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.NotifyIcon FTMNotifyIcon;
        private ContextMenuStrip contextMenuStripSmkCloud;
        private ToolStripMenuItem smkCloudLogInToolStripMenuItem;
        private ToolStripMenuItem smkCloudLogOutToolStripMenuItem;
        private ToolStripMenuItem smkCloudUploadToolStripMenuItem;
        private ToolStripMenuItem smkCloudShowTreesOnTheCloudToolStripMenuItem;
        private ToolStripMenuItem smkCloudUnlinkTreeToolStripMenuItem;
        private ToolStripMenuItem smkCloudSyncNowToolStripMenuItem;
        private ToolStripMenuItem treeVaultToolStripMenuItem;
        private ToolStripMenuItem findExactDuplicatePeople;
        private ToolStripMenuItem treeDashboard;
        private ToolStripMenuItem treeDashboardViewMenu;
        private ToolStripMenuItem fenberaOffersToolStripMenuItem;
        private Button reportABugButton;
        private PictureBox picDnaMatch;
        private ContextMenuStrip contextMenuStripDnaMatch;
        private ToolStripMenuItem getDnaMatchesToolStripMenuItem;
        private ToolStripMenuItem getDnaKitToolStripMenuItem;
        private ToolStripMenuItem getCc7ToolStripMenuItem;
        private Panel _dnaMatchProgressPanel;
        private ToolStripSeparator toolStripSeparator17;
        private ElementHost _dnaMatchElementHost;
        private ToolStripMenuItem tvCompanionGuideToolStripMenuItem;
        private ToolStripMenuItem tvConnectWorkspaceTourToolStripMenuItem;
        private ToolStrip _rightToolStrip;
        private ToolStripMenuItem manageRelationshipNatureToolStripMenuItem;
        private ToolStripMenuItem resourceCenterViewMenu;
        private ToolStripSeparator toolStripSeparator18;
        private ToolStripMenuItem coPilot2024ToolStripMenuItem;

        public FTMForm()
        {
            // The edition is read once and cached here; ProcessCmdKey reads the registry value
            // again on each Ctrl+P.
            _isStarterEdition = InstallerLib.RegistryManager.IsStarterEdition;
            _ThisForm = this;
            TaskScheduler = TaskScheduler.FromCurrentSynchronizationContext();
            InitializeComponent();

            // The window may shrink to 520x350, but below 700x500 the client area scrolls instead
            // of squeezing its content.
            MinimumSize = new Size(520, 350);
            AutoScroll = true;
            AutoScrollMinSize = new Size(700, 500);

            Icon = _isStarterEdition ? GlobalResources.FTM_Lite : GlobalResources.FtmIcon;

            BackgroundImage = GlobalResources.FTM_semi_transparent_logo;

            // The sync icon is a WPF control hosted in the picSync ElementHost. Its mouse-down is
            // forwarded to picSync_Click with null sender and null args, so that handler cannot
            // depend on them.
            _syncIconControl = new SyncIconControl(WorkItem);
            picSync.Child = _syncIconControl;
            _syncIconControl.OnMouseDown += () =>
            {
                picSync_Click(null, null);
            };

            _syncIconControl.SetImage(GlobalResources.fenbera);

            _mainWorkspace.Name = "MainWorkspace";

            _mainToolStrip.Renderer = new ToolStripRenderer();
            _mainMenuStrip.Renderer = new MenuStripRenderer();
            _rightToolStrip.Renderer = new ToolStripRenderer();

            // These right-side controls use fixed pixel coordinates. The tool strip's large right
            // padding set below keeps its items out of that area.
            panelMediaProcessing.Location = new Point(1109, 2);
            _syncProgressPanel.Location = new Point(1062, 0);

            reportABugButton.Location = new Point(1093, 4);
            _rightToolStrip.Visible = true;
            _rightToolStrip.Enabled = true;
            tvConnectWorkspaceTourToolStripMenuItem.Visible = true;

            _mainToolStrip.Padding = new Padding(5, 1, RightMargin + 134, 2);

            // The status banner is created in code and matches the main tool strip's width. It
            // starts at the main panel's location and stretches with the window through its
            // anchors. It stays hidden until something shows it.
            _statusMessage = new StatusMessagePanel();
            _statusMessage.Width = _mainToolStrip.Width;
            _statusMessage.Location = _mainPanel.Location;
            _statusMessage.Top = _statusMessage.Top + 8;  // add a little more space between tab strip and status banner.   
            _statusMessage.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            _statusMessage.Visible = false;
            _statusMessage.BringToFront();

            Controls.Add(_statusMessage);

            // The hints menu check mark mirrors the persisted AutoSearch setting at startup.
            showHintsToolStripMenuItem.Checked = Settings.Default.AutoSearch;

            debugToolStripMenuItem.Visible = false;

            toolStripSeparator18.Visible = false;
            coPilot2024ToolStripMenuItem.Visible = false;
            // Starter edition hides and disables the listed tools, help and upgrade items. The
            // relationship calculator is kept only when CurrentLangIsEnglish("en") returns true.
            if (_isStarterEdition)
            {
                booksImport.Visible = false;
                booksImport.Enabled = false;
                manageHistoricalFactsToolStripMenuItem.Visible = false;
                manageHistoricalFactsToolStripMenuItem.Enabled = false;
                toolsAgeCalculator.Visible = false;
                toolsAgeCalculator.Enabled = false;
                toolsRelationshipCalculator.Visible = Shared.Utils.CurrentLangIsEnglish("en");
                toolsRelationshipCalculator.Enabled = Shared.Utils.CurrentLangIsEnglish("en");
                globalSpellCheck.Visible = false;
                globalSpellCheck.Enabled = false;
                toolsPlaceAuthority.Visible = false;
                toolsPlaceAuthority.Enabled = false;
                techSupportToolStripMenuItem.Visible = false;
                techSupportToolStripMenuItem.Enabled = false;
                GettingStartedTutorialToolStripMenuItem.Visible = false;
                GettingStartedTutorialToolStripMenuItem.Enabled = false;
                companionGuideToolStripMenuItem.Visible = false;
                companionGuideToolStripMenuItem.Enabled = false;
                tvCompanionGuideToolStripMenuItem.Visible = false;
                tvCompanionGuideToolStripMenuItem.Enabled = false;
                UpgradeFTMToolStripMenuItem.Visible = false;
                UpgradeFTMToolStripMenuItem.Enabled = false;
            }

            // This is a static event, so the form is reachable from it until FTMForm_Disposed
            // removes the handler.
            FamilySearchSecurity.LoginChanged += FamilySearchSecurity_LoginChanged;
            Disposed += FTMForm_Disposed;

            // Only the text after the first " - " is kept. For example, "A - B - C" becomes "B -
            // C"; a title without " - " is used unchanged.
            var title = TitleBarText;
            if (title.IndexOf(" - ") > -1)
            {
                title = title.Substring(title.IndexOf(" - ") + 3);
            }
            Text = title;

            // The edit menu manager attaches its handling to the Edit menu and its items.
            _editMenuManager = new EditMenuManager();
            _editMenuManager.ConnectMenus(editToolStripMenuItem);

            SetupProgramColors();
            RefreshToolStrips();

            // Font changes on the workspace are rebroadcast as the global TextFontChanged topic,
            // which requires WorkItem to be set by then.
            _mainWorkspace.FontChanged += MainWorkspaceOnFontChanged;
            // Application_Idle removes itself on its first call, so it runs only once.
            Application.Idle += Application_Idle;

            // Passing false lets the persisted UserFoldersCreated flag skip the work after a
            // successful earlier run.
            CreateUserFolders(false);

            // Any failure to disable WPF tablet support is swallowed so that startup continues.
            try
            {
                InputPanelConfiguration.DisableWPFTabletSupport();
            }
            catch
            {
            }
            // The quick duplicate-search and quick-merge items and their separators are hidden
            // regardless of edition.
            toolStripSeparator11.Visible = false;
            toolStripSeparator13.Visible = false;
            quickfindDuplicatePeople.Visible = false;

            fileQuickMerge.Visible = false;
            toolStripSeparator14.Visible = false;
            toolStripSeparator15.Visible = false;
            // This records the starting window state as the baseline for later comparisons of
            // WindowState.
            _lastWindowState = WindowState;
            tvCompanionGuideToolStripMenuItem.Visible = false;
            tvCompanionGuideToolStripMenuItem.Enabled = false;
        }

        /// <summary>
        /// Forwards the font change to other modules through the event broker rather than by direct
        /// calls.
        /// </summary>
        private void MainWorkspaceOnFontChanged(object sender, EventArgs e)
        {
            WorkItem.EventTopics["TextFontChanged"].Fire(this, null, WorkItem, PublicationScope.Global);
        }

        /// <summary>
        /// The online state is re-queried only on an Offline-to-Online transition while settings
        /// require validation. For example, Offline then Online with RequireValidation calls
        /// GetOnlineState; Online then Online does nothing.
        /// </summary>
        private void OnConnectionStateChangedEvent(object sender, ConnectionStateChangedEventArgs args)
        {
            if (_prevState == ConnectionState.Offline && args.CurrentState == ConnectionState.Online &&
                Settings.Default.SyncValidateState == SyncValidateState.RequireValidation)
            {
                WorkItem.RootWorkItem.Services.Get<ISyncService>().GetOnlineState();
            }

            // Updated after the check, so the next event compares against this one.
            _prevState = args.CurrentState;
        }

        private void FTMForm_Disposed(object sender, EventArgs e)
        {
            // Null-conditional access covers a form whose WorkItem was never injected or has no
            // notifier service.
            _workItem?.Services?.Get<WNotifier.IWNotifyManager>()?.CloseWNotifyManager();
            FamilySearchSecurity.LoginChanged -= FamilySearchSecurity_LoginChanged;
        }



        /// <summary>
        /// The icon and tooltip show FamilySearchSecurity.IsLoggedIn as it is at the moment of the
        /// call.
        /// </summary>
        private void SetFamilySearchToolTip()
        {
            if (FamilySearchSecurity.IsLoggedIn)
            {
                toolTip1.SetToolTip(picFamSearch, GlobalStrings.LoggedInToFamilySearch);
                picFamSearch.Image = GlobalResources.FS_logo_win;
            }
            else
            {
                toolTip1.SetToolTip(picFamSearch, GlobalStrings.NotLoggedInToFamilySearch);
                picFamSearch.Image = GlobalResources.FS_logout_win;
            }
        }

        private void SetFenberaLogInStateTooltip()
        {
            // The same text goes on both the WinForms host and the hosted WPF control, so the
            // tooltip appears whichever of them receives the hover.
            var logInState = FTMSecurity.IsLoggedIn ? GlobalStrings.LoggedInToFenbera : GlobalStrings.NotLoggedInToFenbera;
            toolTip1.SetToolTip(picSync, logInState);
            _syncIconControl.SetToolTip(logInState);
        }

        /// <summary>
        /// LoginChanged may be raised off the UI thread. BeginInvoke marshals the update to the UI
        /// thread without blocking the thread that raised the event.
        /// </summary>
        private void FamilySearchSecurity_LoginChanged(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action(() =>
                {
                    SetFamilySearchToolTip();
                }));
            }
            else
            {
                SetFamilySearchToolTip();
            }
        }

        /// <summary>
        /// One-shot handler: it does nothing except unsubscribe itself.
        /// </summary>
        private void Application_Idle(object sender, EventArgs e)
        {
            Application.Idle -= Application_Idle;
        }

        /// <summary>
        /// Sets up per-user folders: the tree folder, copies of the installed Backgrounds and
        /// Embellishments, and the template folder. forceRun bypasses the "already done" flag. Any
        /// exception not handled per file shows a warning with its message and leaves the flag
        /// unset, so the next launch tries again.
        /// </summary>
        private void CreateUserFolders(bool forceRun)
        {
            try
            {
                // If the program has been run before, no need to create folders
                if (!forceRun && Settings.Default.UserFoldersCreated)
                {
                    return;
                }

                // Create Tree Files folder if it is missing
                if (!Directory.Exists(Settings.Default.ProjectFolder))
                {
                    Directory.CreateDirectory(Settings.Default.ProjectFolder);
                }

                // Copy background files from installed folder to user folder
                var copyFromFolder = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath),
                    "Backgrounds");
                if (Directory.Exists(copyFromFolder))
                {
                    Utils.CopyFolder(copyFromFolder, Settings.Default.UserBackgroundsFolder);
                }

                // Copy embellishment files from installed folder to user folder
                copyFromFolder = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath),
                    "Embellishments");
                if (Directory.Exists(copyFromFolder))
                {
                    Utils.CopyFolder(copyFromFolder, Settings.Default.UserEmbellishmentsFolder);
                }

                // Templates are seeded only when the user template folder is missing. Only *.ftmt
                // files are copied, existing destination files are skipped, and a file that fails
                // to copy is skipped without stopping the rest.
                if (!Directory.Exists(Settings.Default.UserTemplateFolder))
                {
                    Directory.CreateDirectory(Settings.Default.UserTemplateFolder);
                    var sourceFolder = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath),
                        "Templates");
                    if (Directory.Exists(sourceFolder))
                    {
                        var di = new DirectoryInfo(sourceFolder);
                        foreach (var fi in di.GetFiles("*.ftmt"))
                        {
                            var destFile = Path.Combine(Settings.Default.UserTemplateFolder, fi.Name);
                            if (!File.Exists(destFile))
                            {
                                try
                                {
                                    File.Copy(fi.FullName, destFile);
                                }
                                catch (Exception)
                                {
                                    continue;
                                }
                            }
                        }
                    }
                }

                // This is reached only when every earlier step succeeded, so a failure before this
                // point leaves the flag false.
                if (!Settings.Default.UserFoldersCreated)
                {
                    Settings.Default.UserFoldersCreated = true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, GlobalStrings.CannotCreateTree,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        protected override void WndProc(ref Message m)
        {
            // The drive detector is bound to this form lazily, on the first message the form
            // receives.
            if (DriveDetector.Instance.Form == null)
            {
                DriveDetector.Instance.UpdateGlobalInstance(this);
            }

            DriveDetector.Instance.WndProc(ref m);

            // Always allow standard windows messages
            base.WndProc(ref m);

            // Services are looked up as not required, so an absent service or a WorkItem that is
            // not yet injected simply skips that step. These steps run after base handling.
            WorkItem?.Services?.Get<IMsgLoopProcessor>(false)?.ProcessWndProc(m);
            WorkItem?.Services?.Get<IMRUEventsManager>(false)?.OnMessageReceived(m);
        }

        /// <summary>
        /// Base handling runs first. Ctrl+P in starter edition and Ctrl+M or Ctrl+Shift+M are then
        /// claimed by the form. Any other key that is still unhandled is offered to subscribers
        /// through UserKeyInputNotHandle. For example, Ctrl+M returns true without raising the
        /// event, and Ctrl+P outside starter edition keeps whatever base returned.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            var cmdKeyProcessed = base.ProcessCmdKey(ref msg, keyData);
            switch (keyData)
            {
                case Keys.P | Keys.Control:
                    {
                        if (InstallerLib.RegistryManager.IsStarterEdition)
                        {
                            // Ctrl+P changes to Print Preview in Starter Edition, so don't proceed to default behavior.
                            // An activated WorkItem is needed to execute a command successfully. It is technically a WinTree
                            // command, but since we don't have a GlobalPrintCommand registered at the Form level, capture
                            // the active WorkItem to the form and execute at that level.
                            var activationService = (WorkItemActivationService)WorkItem.Services.Get<IWorkItemActivationService>();
                            // The using block ends the VolatileState scope even if the command
                            // throws.
                            using (new VolatileState(activationService.ActiveWorkItem.State))
                            {
                                activationService.ActiveWorkItem.Commands["ShowPrintOptions"].Execute();
                            }
                            cmdKeyProcessed = true;
                        }
                        break;
                    }
                case Keys.M | Keys.Control:
                case Keys.M | Keys.Control | Keys.Shift:
                    {
                        // Both Ctrl+M and Ctrl+Shift+M are swallowed here and never reach the
                        // subscribers below.
                        cmdKeyProcessed = true;// Don't pass to page - one of them wants to convert controls to uppercase, the other needs to select all controls on the form (not just controls of the same type.)
                        break;
                    }
            }

            if (!cmdKeyProcessed)
            {
                var args = new ProcessCmdKeyEventArgs(msg, keyData);
                // Handled is whatever the subscribers leave in it; with no subscribers the return
                // is the event args' initial Handled value.
                UserKeyInputNotHandle?.Raise(this, args);

                return args.Handled;
            }
            else
            {
                return cmdKeyProcessed;
            }
        }

        /// <summary>
        /// Delivered on the UI thread by the broker. It forgets the sync state, resets the icon
        /// image and tooltip, and hides the media progress panel.
        /// </summary>
        [EventSubscription("FtmDatabaseClosing", ThreadOption.UserInterface)]
        public void HandleDatabaseClosing(object sender, EventArgs e)
        {
            _currentSyncState = null;
            _syncIconControl.SetImage(GlobalResources.fenbera);
            ChangeMediaProcessingPanelVisibility(false);
            SetFenberaLogInStateTooltip();
        }

        [EventSubscription("FtmDatabaseOpened", ThreadOption.UserInterface)]
        public void HandleDatabaseOpened(object sender, EventArgs e)
        {
            // Passing true makes the sync service required, so this handler cannot proceed without
            // it.
            var syncService = WorkItem.RootWorkItem.Services.Get<ISyncService>(true);
            _currentSyncState = syncService.GetCurrentState();
            _syncManager = WorkItem.RootWorkItem.Services.Get<ISyncService>(true) as SyncManager;

            var compositeManager = (Sync.Composite.SyncManager)_syncManager;
            var epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            if (compositeManager != null)
            {
                // If there's any leftover syncing in place from failures,
                // fix it or clear it..
                if (_currentSyncState != null && _currentSyncState.TreeId == 0 && _currentSyncState.LastSync == epoch)
                {
                    try
                    {
                        compositeManager.ClearMappings();
                        ThreadPool.QueueUserWorkItem(syncService.ValidateSyncState);
                    }
                    catch
                    {
                        // non important
                    }
                    _currentSyncState = null;
                }
                else if (_currentSyncState?.IsSyncing ?? false)
                {
                    try
                    {
                        _syncManager?.UpdateFtmState(_currentSyncState, true);
                    }
                    catch (Exception)
                    {
                        // non-important
                    }
                }

                Action sunscribeAction = () =>
                {
                    compositeManager.SyncMediaUploadProgress += HandleSyncMediaUploadProgress;
                    compositeManager.SyncMediaDownloadProgress += HandleSyncMediaDownloadProgress;
                };
                // Before the window handle exists, the subscription is attached from Load;
                // afterwards it is attached at once.
                if (!IsHandleCreated)
                {
                    Load += (senderInner, eInner) =>
                    {
                        sunscribeAction.Invoke();
                    };
                }
                else
                {
                    sunscribeAction.Invoke();
                }
            }

            // SetPicSync uses the same deferral to Load when the handle is not yet created.
            if (!IsHandleCreated)
            {
                Load += (senderInner, eInner) =>
                {
                    SetPicSync();
                };
            }
            else
            {
                SetPicSync();
            }
        }

    }
}
