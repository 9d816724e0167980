/*
 * Adds a tree-sharing workspace to a Composite UI shell: a toolbar button, a View menu entry and a
 * connect menu whose items change with the workspace tab, all tied to the TreeSharing_View
 * command. Run builds these UI elements. The first activation creates a child
 * ControlledWorkItem<TreeSharingController>, whose services supply the workspace view, and the
 * connect menu items forward their clicks to that view's button panel. Menu enabled states copy
 * the panel's buttons through view events that are subscribed on activation and removed on
 * deactivation. Database opened, closing and closed events toggle the command and tear down the
 * child work item, and until a saved flag is set, activation also shows an intro window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.SmartClient.Library;
using Microsoft.Practices.CompositeUI.Commands;
using System.Windows.Forms;
using TaldaTor.Shared;
using FTM.Shared;
using System.Windows.Threading;
using TaldaTor.Shared.Interfaces;
using FTM.UI.Common;
using System.Windows;
using System.Windows.Forms.Integration;
using Microsoft.Practices.SmartClient.Library.Commands;
using FTM.UI.TreeSharingModule.Properties;
using FTM.Data;
using Microsoft.Practices.CompositeUI;
using Sync.SMK;
using FTM.UI.Extra.Registration;
using FTM.UI.Common.InviteGuestIntro;
using FTM.Connectivity;
using FTM.UI.Common.Services;
using FTM.UI.TreeSharingModule.Constants;
using Settings = FTM.Shared.Settings;

namespace FTM.UI.TreeSharingModule
{
  /// <summary>
  /// Controller for the module's work item; it owns the shell UI elements and the child work item
  /// that hosts the actual workspace.
  /// </summary>
  public class ModuleController : WorkItemController
  {
    private ModuleComponent moduleComponent;
    private ToolStripButton _toolStripButton;
    private ToolStripMenuItem _viewMenuItem;
    /// <summary>
    /// Looked up again on every access from the child work item's services, so it is null before
    /// the first activation and after the database closes; callers use null-conditionals or run the
    /// view command first.
    /// </summary>
    private IConnectWorkspaceView View => treeSharingWorkItem?.Services.Get<IConnectWorkspaceView>();

    private ToolStripMenuItem connectMenu;

    /// <summary>
    /// Created on the first activation and set back to null when the database is closing, so the
    /// next activation builds a fresh one.
    /// </summary>
    private ControlledWorkItem<TreeSharingController> treeSharingWorkItem;

    /// <summary>
    /// Connect menu items are created with the controller so that UpdateEnablers and
    /// UpdateConnectMenu can touch them at any time; the same instances are added back each time
    /// the drop-down is rebuilt.
    /// </summary>
    private ToolStripMenuItem menuRestoreDeletedStickyNotes = new ToolStripMenuItem();
    private ToolStripMenuItem menuAddGuest = new ToolStripMenuItem();
    private ToolStripMenuItem menuDeleteGuest = new ToolStripMenuItem();
    private ToolStripMenuItem menuSendInvitation = new ToolStripMenuItem();
    private ToolStripMenuItem menuStopGuestAccess = new ToolStripMenuItem();
    private ToolStripMenuItem menuSetYourself = new ToolStripMenuItem();
    private ToolStripMenuItem menuChangeGuest = new ToolStripMenuItem();
    private ToolStripMenuItem menuAddFact = new ToolStripMenuItem();
    private ToolStripMenuItem menuAddNote = new ToolStripMenuItem();
    private ToolStripMenuItem menuDelRH = new ToolStripMenuItem();

    public ModuleController()
    {
      moduleComponent = new ModuleComponent();
    }

    protected override void OnBuiltUp()
    {
      WorkItem.RunStarted += WorkItem_RunStarted;
      WorkItem.Terminated += WorkItem_Terminated;
    }

    void WorkItem_RunStarted(object sender, EventArgs e)
    {
    }
    
    void WorkItem_Terminated(object sender, EventArgs e)
    {
    }

    #region Events

    /// <summary>
    /// Published through the event broker after the restore dialog reports that deleted sticky
    /// notes were restored.
    /// </summary>
    [EventPublication(EventTopicNames.DeletedRelativeHintsRestored)]
    public event EventHandler<EventArgs> DeletedRelativeHintsRestored;

    #endregion
    
    /// <summary>
    /// Order matters: SetCommandStatus writes to _toolStripButton and _viewMenuItem, so both Extend
    /// methods must run before it. The command starts enabled only if a data service is already
    /// registered.
    /// </summary>
    public override void Run()
    {
      WorkItem.Activated += WorkItem_Activated;
      WorkItem.Deactivated += WorkItem_Deactivated;

      ExtendToolStrip();
      ExtendMenu();
      SetCommandStatus(WorkItem.Services.Get<IDataService>() != null);
    }

    #region Add UI Elements

    private void ExtendToolStrip()
    {
      _toolStripButton = new ToolStripButton(GlobalStrings.TreeSharingWorkspaceButtonText, GlobalResources.ToolStripTreeShare) {
        ToolTipText = GlobalStrings.TreeSharingWorkspaceButtonToolTip
      };
      // The button raises the TreeSharing_View command instead of calling a handler directly, so
      // the command's status controls it together with the menu item.
      WorkItem.Commands[Constants.CommandNames.TreeSharing_View].AddInvoker(_toolStripButton, "Click");
      WorkItem.UIExtensionSites[UIExtensionSiteNames.MainToolbar].Add(_toolStripButton);
    }

    private void ExtendMenu()
    {
      // Enabled is copied from the command's status at creation; later changes come through
      // SetCommandStatus.
      _viewMenuItem = new ToolStripMenuItem(GlobalStrings.TreeSharingWorkspaceButtonText) {
        Enabled = WorkItem.Commands[Constants.CommandNames.TreeSharing_View].Status == CommandStatus.Enabled,
        ShortcutKeys = Keys.Control | Keys.Space | Keys.ShiftKey | Keys.Back,
        ShortcutKeyDisplayString = GlobalStrings.CtrlPlus + "8"
      };
      WorkItem.Commands[Constants.CommandNames.TreeSharing_View].AddInvoker(_viewMenuItem, "Click");
      WorkItem.UIExtensionSites[UIExtensionSiteNames.ViewMenu].Add(_viewMenuItem);

      #region add connect menu
      // The connect menu is the first item of the component's menuMain; its drop-down is filled by
      // UpdateConnectMenu.
      connectMenu = (ToolStripMenuItem)moduleComponent.menuMain.Items[0];
      // The restore item's enabled state is worked out again each time the drop-down opens,
      // because deleted notes can appear at any time.
      connectMenu.DropDownOpened += ConnectMenu_DropDownOpened;
      WorkItem.RootWorkItem.Commands[Constants.CommandNames.Connect_All].AddInvoker(connectMenu, "Click");

      // Items must get their text and click handlers before UpdateConnectMenu adds them to the
      // drop-down.
      InitializeMenuItems();
      UpdateConnectMenu();

      //Disable connect on toolbar
      WorkItem.RootWorkItem.Commands[Constants.CommandNames.Connect_All].Status = CommandStatus.Unavailable;
      #endregion
    }

    #endregion
    #region Menu Items Click

    /// <summary>
    /// Same pattern as the other connect-menu handlers: when the module work item is not active,
    /// the view command is run first so the workspace and its view exist, then the action goes to
    /// the view. Exceptions from the action are caught and ignored.
    /// </summary>
    private void menuAddGuest_Click(object sender, EventArgs e)
    {
      if (WorkItem.Status != WorkItemStatus.Active)
      {
        WorkItem.Commands[Constants.CommandNames.TreeSharing_View].Execute();
      }

      try
      {
        View?.ButtonPanel_AddClick();
      }
      catch (Exception)
      { }
    }

    /// <summary>
    /// ButtonPanel is also null-checked here because the view may exist before its panel does.
    /// </summary>
    private void menuStopGuestAccess_Click(object sender, EventArgs e)
    {
      if (WorkItem.Status != WorkItemStatus.Active)
      {
        WorkItem.Commands[Constants.CommandNames.TreeSharing_View].Execute();
      }

      try
      {
        View?.ButtonPanel?.Stop_Access_Execute();
      }
      catch (Exception)
      { }
    }

    private void menuDeleteGuest_Click(object sender, EventArgs e)
    {
      if (WorkItem.Status != WorkItemStatus.Active)
      {
        WorkItem.Commands[Constants.CommandNames.TreeSharing_View].Execute();
      }

      try
      {
        View?.ButtonPanel?.Delete_Guest_Execute();
      }
      catch (Exception)
      { }
    }

    private void menuSendInvitation_Click(object sender, EventArgs e)
    {
      if (WorkItem.Status != WorkItemStatus.Active)
      {
        WorkItem.Commands[Constants.CommandNames.TreeSharing_View].Execute();
      }

      try
      {
        View?.ButtonPanel?.Send_Invitation_Execute();
      }
      catch (Exception)
      { }
    }

    private void menuChangeGuest_Click(object sender, EventArgs e)
    {
      if (WorkItem.Status != WorkItemStatus.Active)
      {
        WorkItem.Commands[Constants.CommandNames.TreeSharing_View].Execute();
      }

      try
      {
        View?.ButtonPanel?.Change_Relation_Execute();
      }
      catch (Exception)
      { }
    }

    private void menuDelRH_Click(object sender, EventArgs e)
    {
      if (WorkItem.Status != WorkItemStatus.Active)
      {
        WorkItem.Commands[Constants.CommandNames.TreeSharing_View].Execute();
      }

      try
      {
        View?.ButtonPanel?.Delete_RH_Execute();
      }
      catch (Exception)
      { }
    }

    private void menuAddNote_Click(object sender, EventArgs e)
    {
      if (WorkItem.Status != WorkItemStatus.Active)
      {
        WorkItem.Commands[Constants.CommandNames.TreeSharing_View].Execute();
      }

      try
      {
        View?.ButtonPanel?.Add_Note_Execute();
      }
      catch (Exception)
      { }
    }

    /// <summary>
    /// Fact sub-items share this handler and are told apart by their Tag, set in UpdateAddFactMenu.
    /// </summary>
    private void OnAddFactClick(object sender, EventArgs e)
    {
      if (WorkItem.Status != WorkItemStatus.Active)
      {
        WorkItem.Commands[Constants.CommandNames.TreeSharing_View].Execute();
      }

      ToolStripMenuItem tsmi = sender as ToolStripMenuItem;
      if (tsmi != null)
      {
        int factTypeId;
        object tag = tsmi.Tag;
        // Only a boxed int tag leads to an action; any other sender or tag does nothing.
        if (tag is int)
        {
          factTypeId = (int)tag;
          try
          {
            View?.ButtonPanel?.Add_Fact_Execute(factTypeId);
          }
          catch (Exception)
          { }
        }
      }
    }

    /// <summary>
    /// Handler for the trailing "more facts" sub-item.
    /// </summary>
    private void OnAddFactMoreClick(object sender, EventArgs e)
    {
      try
      {
        View?.ButtonPanel?.Add_Fact_More_Execute();
      }
      catch (Exception)
      { }
    }

    #endregion
    #region Connect Menu

    /// <summary>
    /// Enables the restore item only when the sticky note manager reports at least one deleted
    /// note; if the data service is not a DataManager, the previous state stays.
    /// </summary>
    private void ConnectMenu_DropDownOpened(object sender, EventArgs e)
    {
      DataManager dataManager = WorkItem?.Services.Get<IDataService>() as DataManager;
      if (dataManager != null)
      {
        menuRestoreDeletedStickyNotes.Enabled = dataManager.StickyNoteManager.GetDeletedNotesCount() > 0;
      }
    }

    private void menuRestoreDeletedStickyNotes_Click(object sender, EventArgs e)
    {
      if (WorkItem.Status != WorkItemStatus.Active)
      {
        WorkItem.Commands[Constants.CommandNames.TreeSharing_View].Execute();
      }

      try
      {
        // The dialog gets the work item and the main form's window handle.
        var viewModel = new Dialogs.RestoreStickyNoteDialog.RestoreStickyNoteDialogViewModel(WorkItem, FTMApplicationContext.Instance.MainForm.Handle);
        var dialog = new Dialogs.RestoreStickyNoteDialog.RestoreStickyNoteDialog { DataContext = viewModel };
        // GetValueOrDefault makes a null dialog result count as false, so the event is raised only
        // on a true result.
        if (dialog.ShowDialog().GetValueOrDefault())
        {
          DeletedRelativeHintsRestored.Raise(this, EventArgs.Empty);
        }
      }
      catch (Exception)
      { }
    }

    private void menuSetYourself_Click(object sender, EventArgs e)
    {
      if (WorkItem.Status != WorkItemStatus.Active)
      {
        WorkItem.Commands[Constants.CommandNames.TreeSharing_View].Execute();
      }
      // Runs after the view command so the find-person dialog is added under the currently active
      // work item.
      FindYourSelfInTreeDialog();
    }
    
    private void FindYourSelfInTreeDialog()
    {
      try
      {
        // The dialog work item is added under the work item that the activation service reports as
        // active.
        ControlledWorkItem<FindPersonDialogController> fpdCWI =
          (WorkItem.Services.Get<IWorkItemActivationService>(true) as WorkItemActivationService).ActiveWorkItem.WorkItems.AddNew<ControlledWorkItem<FindPersonDialogController>>();

        // The dialog starts with the current "yourself" person, which is either the saved choice
        // or the home person.
        fpdCWI.Controller.Person = GetCurrentYourSelf();
        fpdCWI.Controller.Title = GlobalStrings.ChooseYourselfInTheTree;
        fpdCWI.Run();

        // Set selected is Yourself
        if (fpdCWI.Controller.Person != null)
        {
          ITreeVaultSharingService objTreeVaultSharingService = WorkItem.Services.Get<ITreeVaultSharingBaseService>() as ITreeVaultSharingService;
          if (objTreeVaultSharingService != null)
          {
            objTreeVaultSharingService.YourselfPersonId = (int)(fpdCWI.Controller.Person.ID);
          }
        }

        fpdCWI.Dispose();
        fpdCWI = null;
      }
      catch (Exception)
      {
      }
    }

    /// <summary>
    /// Returns the person saved as "yourself" when YourselfPersonId differs from PersonID.None, and
    /// otherwise the data manager's HomePerson. Returns null when there is no DataManager.
    /// </summary>
    private IPerson GetCurrentYourSelf()
    {
      DataManager dataManager = WorkItem?.Services.Get<IDataService>() as DataManager;
      if (dataManager == null)
      {
        return null;
      }

      ITreeVaultSharingService objTreeVaultSharingService = WorkItem.Services.Get<ITreeVaultSharingBaseService>() as ITreeVaultSharingService;

      #region # 1. if Your Self Person Id has been set, get Your Self from DB
      // The casts to PersonID? let the null-conditional access compare against PersonID.None.
      if ((PersonID?)objTreeVaultSharingService?.YourselfPersonId != PersonID.None)
      {
        return dataManager.People.Get(objTreeVaultSharingService.YourselfPersonId);
      }
      #endregion

      #region # 2. if Your Self Person Id has NOT been set, get Your Self from HomePerson ID
      if ((PersonID?)objTreeVaultSharingService?.YourselfPersonId == PersonID.None)
      {
        return dataManager.People.Get(dataManager.HomePerson);
      }
      #endregion

      return null;
    }

    #endregion

    /// <summary>
    /// Undoes what WorkItem_Activated set up; removing the view handlers here keeps one
    /// subscription per activation.
    /// </summary>
    void WorkItem_Deactivated(object sender, EventArgs e)
    {
      _toolStripButton.Checked = false;
      _viewMenuItem.Checked = false;
      WorkItem.RootWorkItem.Commands[Constants.CommandNames.Connect_All].Status = CommandStatus.Unavailable;
      if (View != null)
      {
        View.ButtonPanelButtonsUpdated -= _buttonPanel_ButtonsUpdated;
        View.ButtonPanelInvalidatedCanExecute -= _buttonPanel_InvalidatedCanExecute;
      }
    }

    void WorkItem_Activated(object sender, EventArgs e)
    {
      _toolStripButton.Checked = true;
      _viewMenuItem.Checked = true;

      // On the first activation, or after OnFtmDatabaseClosing cleared the field, a new child work
      // item is created and run, which makes View available.
      if (treeSharingWorkItem == null)
      {
        treeSharingWorkItem = WorkItem.WorkItems.AddNew<ControlledWorkItem<TreeSharingController>>();
        treeSharingWorkItem.Run();
      }

      // Paired with the removal in WorkItem_Deactivated.
      if (View != null)
      {
        View.ButtonPanelButtonsUpdated += _buttonPanel_ButtonsUpdated;
        View.ButtonPanelInvalidatedCanExecute += _buttonPanel_InvalidatedCanExecute;
      }

      UpdateEnablers();

      // The registration dialog is offered only when a sync service exists, reports not logged in,
      // and the intro has already been shown once.
      if (WorkItem.RootWorkItem.Services.Get<ICloudSyncService>()?.IsLoggedIn == false && Settings.Default.ConnectWorkspaceIntroFirstTimeDisplayed)
      {
        // Deferred to ApplicationIdle so the workspace finishes showing first; login status is
        // checked again inside because it can change before the callback runs.
        Dispatcher.CurrentDispatcher.BeginInvoke(
          new Action(() =>
          {
            if (WorkItem.RootWorkItem.Services.Get<ICloudSyncService>()?.IsLoggedIn == false)
            {
              RegistrationDialog.CreateWithOwnerHandle(FTMApplicationContext.Instance.MainForm.Handle, WorkItem, false, true).ShowDialog();
            }
          }),
          DispatcherPriority.ApplicationIdle
        );
      }
    }

    private void _buttonPanel_ButtonsUpdated(object sender, EventArgs e)
    {
      UpdateConnectMenu();
    }

    void _buttonPanel_InvalidatedCanExecute(object sender, EventArgs e)
    {
      UpdateEnablers();
    }

    #region Commands

    /// <summary>
    /// Entry point for every route into the workspace: the toolbar button, the View menu item and
    /// the other handlers in this class that run it when the module is not active.
    /// </summary>
    [CommandHandler(Constants.CommandNames.TreeSharing_View)]
    public void OnActivateTreeSharingView(object sender, EventArgs e)
    {
      // Activating a Created work item raises Activated, and WorkItem_Activated creates
      // treeSharingWorkItem, which the rest of the method needs. A Terminated work item is left
      // alone.
      switch (WorkItem.Status)
      {
        case WorkItemStatus.Created:
          WorkItem.Activate();
          break;
        case WorkItemStatus.Terminated:
          return;
        default:
          break;
      }

      // The value 7 is written both to the user settings and, when the data service can be written
      // to, to the open file.
      Settings.Default.LastUsedWS = 7;
      IDataService dataService = WorkItem.Services.Get<IDataService>();
      if (dataService != null && !dataService.IsDisposed && !dataService.IsReadOnly)
      {
        dataService.LastVisitedWS = 7;
      }

      // Relies on WorkItem_Activated having created the child work item.
      treeSharingWorkItem.Activate();

      // With no tab chosen yet, the guests tab opens when local guests exist and the prospects tab
      // otherwise; after that, the current tab's command runs again.
      if (View.CurrentTab == null)
      {
        if (CanShowManageTab)
        {
          WorkItem.Commands[Constants.CommandNames.TreeSharing_Guests].Execute();
        }
        else
        {
          WorkItem.Commands[Constants.CommandNames.TreeSharing_Prospects].Execute();
        }
      }
      else
      {
        WorkItem.Commands[View.CurrentTabCommandName]?.Execute();
      }

      // The intro command checks the same flag and sets it, so it shows only once.
      if (!Settings.Default.ConnectWorkspaceIntroFirstTimeDisplayed)
      {
        WorkItem.Commands[Constants.CommandNames.InviteGuestIntro].Execute();
      }

      View.Activate();
      View.Focus();
    }

    /// <summary>
    /// Each tab handler first makes sure the workspace is active, so View is non-null, then
    /// switches the view to its tab.
    /// </summary>
    [NavigationHandler(Constants.CommandNames.TreeSharing_Guests, typeof(Properties.Resources))]
    public void OnGuestsTabActivated(object sender, EventArgs e)
    {
      if (WorkItem.Status != WorkItemStatus.Active)
      {
        WorkItem.Commands[Constants.CommandNames.TreeSharing_View].Execute();
      }

      View.Navigate(WorkspaceTabs.Guests);
    }

    [NavigationHandler(Constants.CommandNames.TreeSharing_StickyNotes, typeof(Properties.Resources))]
    public void OnStickyNotesTabActivated(object sender, EventArgs e)
    {
      if (WorkItem.Status != WorkItemStatus.Active)
      {
        WorkItem.Commands[Constants.CommandNames.TreeSharing_View].Execute();
      }

      View.Navigate(WorkspaceTabs.StickyNotes);
    }

    [NavigationHandler(Constants.CommandNames.TreeSharing_Prospects, typeof(Properties.Resources))]
    public void OnProspectsTabActivated(object sender, EventArgs e)
    {
      if (WorkItem.Status != WorkItemStatus.Active)
      {
        WorkItem.Commands[Constants.CommandNames.TreeSharing_View].Execute();
      }

      View.Navigate(WorkspaceTabs.Prospects);
    }

    [NavigationHandler(Constants.CommandNames.TreeSharing_Invitation, typeof(Properties.Resources))]
    public void OnComposeTabActivated(object sender, EventArgs e)
    {
      if (WorkItem.Status != WorkItemStatus.Active)
      {
        WorkItem.Commands[Constants.CommandNames.TreeSharing_View].Execute();
      }

      View.Navigate(WorkspaceTabs.Invitation);
    }

    /// <summary>
    /// Unlike the tab handlers, the match entry opens a modal dialog owned by the main form instead
    /// of switching tabs.
    /// </summary>
    [NavigationHandler(Constants.CommandNames.TreeSharing_Match, typeof(Properties.Resources))]
    public void OnMatchTabActivated(object sender, EventArgs e)
    {
      if (WorkItem.Status != WorkItemStatus.Active)
      {
        WorkItem.Commands[Constants.CommandNames.TreeSharing_View].Execute();
      }

      var viewModel = new MatchDialogViewModel(WorkItem) { OwnerHandle = FTMApplicationContext.Instance.MainForm.Handle };
      var dialog = new MatchDialog { DataContext = viewModel };
      dialog.ShowDialog();
    }

    [EventSubscription(EventTopicNames.FtmDatabaseOpened, ThreadOption.UserInterface)]
    public void HandleFtmDatabaseOpened(object sender, EventArgs<string > e)
    {
      SetCommandStatus(true);
    }

    /// <summary>
    /// Terminates the child work item before the database goes away; the finally block clears the
    /// field even if Terminate throws, so the next activation builds a new one.
    /// </summary>
    [EventSubscription(EventTopicNames.FtmDatabaseClosing)]
    public void OnFtmDatabaseClosing(object sender, EventArgs args)
    {
      try
      {
        treeSharingWorkItem?.Terminate();
      }
      finally
      {
        treeSharingWorkItem = null;
      }
    }

    [EventSubscription(EventTopicNames.FtmDatabaseClosed, ThreadOption.UserInterface)]
    public void HandleFtmDatabaseClosed(object sender, EventArgs e)
    {
      SetCommandStatus(false);
    }

    /// <summary>
    /// Maps true to Enabled and false to Disabled, and keeps the toolbar button and View menu item
    /// in step with the command.
    /// </summary>
    private void SetCommandStatus(bool state)
    {
      CommandStatus commandStatus = (state) ? CommandStatus.Enabled : CommandStatus.Disabled;

      WorkItem.Commands[Constants.CommandNames.TreeSharing_View].Status = commandStatus;

      _toolStripButton.Enabled = state;
      _viewMenuItem.Enabled = state;
    }

    /// <summary>
    /// Runs once per user: it returns at once when the saved flag is set, and sets and saves the
    /// flag after showing the intro.
    /// </summary>
    [CommandHandler(Constants.CommandNames.InviteGuestIntro)]
    public void HandleInviteGuestIntroCommand(object sender, EventArgs e)
    {
      if (Settings.Default.ConnectWorkspaceIntroFirstTimeDisplayed)
      {
        return;
      }

      ShowInviteGuestIntro(sender, e);
      // ShowInviteGuestIntro reads Value, so the window exists here; the extra handler offers
      // registration when this first intro is closed.
      if (_inviteGuestIntoView.IsValueCreated)
      {
        _inviteGuestIntoView.Value.Closed += FirstTimeInviteGuestIntroView_Closed;
      }

      Settings.Default.ConnectWorkspaceIntroFirstTimeDisplayed = true;
      Settings.Default.Save();
    }

    /// <summary>
    /// Uses sender rather than _inviteGuestIntoView because InviteGuestIntroView_Closed, subscribed
    /// earlier, may already have cleared the field.
    /// </summary>
    private void FirstTimeInviteGuestIntroView_Closed(object sender, EventArgs e)
    {
      (sender as Window).Closed -= FirstTimeInviteGuestIntroView_Closed;
      if (WorkItem.RootWorkItem.Services.Get<ICloudSyncService>()?.IsLoggedIn == false)
      {
        RegistrationDialog.CreateWithOwnerHandle(FTMApplicationContext.Instance.MainForm.Handle, WorkItem, false, true).ShowDialog();
      }
    }

    /// <summary>
    /// Reuses an existing intro window when there is one; otherwise it creates a new window through
    /// a fresh Lazy.
    /// </summary>
    [CommandHandler(Constants.CommandNames.ShowInviteGuestIntro)]
    public void ShowInviteGuestIntro(object sender, EventArgs e)
    {
      // A new Lazy is made when none exists, its value was never created or the value is null;
      // InviteGuestIntroView_Closed sets the field to null, so a closed window is never reused.
      if (_inviteGuestIntoView?.IsValueCreated != true || _inviteGuestIntoView.Value == null)
      {
        _inviteGuestIntoView = new Lazy<InviteGuestIntroView>(CreateInviteGuestIntroView);
        _inviteGuestIntoView.Value.Closed += InviteGuestIntroView_Closed;
      }

      // A window that is already visible is brought to the front before Show is called.
      if (_inviteGuestIntoView.Value.IsVisible)
      {
        _inviteGuestIntoView.Value.Activate();
      }

      // Passes the first open WinForms form as owner and a callback that activates the intro
      // window.
      _inviteGuestIntoView.Value.Show(System.Windows.Forms.Application.OpenForms[0], () => _inviteGuestIntoView.Value.Activate());
    }

    /// <summary>
    /// Clears the field so the next ShowInviteGuestIntro builds a new window.
    /// </summary>
    private void InviteGuestIntroView_Closed(object sender, EventArgs e)
    {
      if (_inviteGuestIntoView?.Value != null)
      {
        _inviteGuestIntoView.Value.Closed -= InviteGuestIntroView_Closed;
        _inviteGuestIntoView = null;
      }
    }

    /// <summary>
    /// Holds the intro window; null when none is open or after it has closed.
    /// </summary>
    private Lazy<InviteGuestIntroView> _inviteGuestIntoView;

    private InviteGuestIntroView CreateInviteGuestIntroView()
    {
      InviteGuestIntroView view = new InviteGuestIntroView(WorkItem.Services.Get<IConnectionManager>(), GlobalStrings.ConnectWS_IntroTour);
      // The WPF window is shown from a WinForms app, so modeless keyboard interop is enabled for
      // it.
      ElementHost.EnableModelessKeyboardInterop(view);
      return view;
    }

    /// <summary>
    /// True only when the sharing service is an ITreeVaultSharingService that reports local guests;
    /// a missing service gives false.
    /// </summary>
    private bool CanShowManageTab => (WorkItem?.Services.Get<ITreeVaultSharingBaseService>() as ITreeVaultSharingService)?.HasLocalGuests == true;

    #endregion
    #region Menu Items Enabler

    /// <summary>
    /// Copies the button panel's enabled states onto the connect menu items. It runs on activation
    /// and whenever the panel raises InvalidatedCanExecute, and does nothing while no panel exists.
    /// </summary>
    private void UpdateEnablers()
    {
      var panel = View?.ButtonPanel;
      if (panel == null)
      {
        return;
      }

      menuAddFact.Enabled = panel.buttonAddFact.Enabled;
      menuAddNote.Enabled = panel.buttonAddNote.Enabled;
      menuDelRH.Enabled = panel.buttonDeleteRH.Enabled;

      menuAddGuest.Enabled = panel.buttonAdd.Enabled;
      menuDeleteGuest.Enabled = panel.buttonDelete.Enabled;
      menuStopGuestAccess.Enabled = panel.buttonStopAccess.Enabled;
      menuChangeGuest.Enabled = panel.ChangeCanExecute;

      // SendInvitation menu item
      if (panel.SendInvitationCanExecute)
      {
        // Send takes precedence over resend; when neither can run, the item is disabled and shows
        // the send label.
        menuSendInvitation.Text = GlobalStrings.SendInvitation + " ...";
        menuSendInvitation.Enabled = true;
      }
      else if (panel.ResendInvitationCanExecute)
      {
        menuSendInvitation.Text = GlobalStrings.TreeSharing_ResendInvitation + " ...";
        menuSendInvitation.Enabled = true;
      }
      else
      {
        menuSendInvitation.Text = GlobalStrings.SendInvitation + "...";
        menuSendInvitation.Enabled = false;
      }
      
    }

    #endregion

    #region Connect all menu items

    /// <summary>
    /// Rebuilds the drop-down from scratch: the sticky-notes tab gets the fact and note items, and
    /// any other tab, or no view, gets the guest management items.
    /// </summary>
    private void UpdateConnectMenu()
    {
      connectMenu.DropDownItems.Clear();
      
      if (View?.CurrentTab == WorkspaceTabs.StickyNotes)
      {
        AppendRHMenu();
      }
      else
      {
        AppendManageMenu();
      }
    }

    /// <summary>
    /// Sets the text and click handler of each item once. menuAddFact gets no click handler because
    /// its sub-items do the work.
    /// </summary>
    private void InitializeMenuItems()
    {
      menuRestoreDeletedStickyNotes.Text = GlobalStrings.RestoreDeletedHintsMenuItem;
      menuRestoreDeletedStickyNotes.Click += menuRestoreDeletedStickyNotes_Click;

      menuAddGuest.Text = GlobalStrings.AddGuestMenuItem;
      menuAddGuest.Click += menuAddGuest_Click;

      menuDeleteGuest.Text = GlobalStrings.GuestDeleteMenuItem;
      menuDeleteGuest.Click += menuDeleteGuest_Click;

      menuSendInvitation.Text = string.Format(GlobalStrings.MenuDialogNextTemplate, GlobalStrings.SendInvitation);
      menuSendInvitation.Click += menuSendInvitation_Click;

      menuStopGuestAccess.Text = GlobalStrings.StopSharingMenuItem;
      menuStopGuestAccess.Click += menuStopGuestAccess_Click;

      menuSetYourself.Text = GlobalStrings.ChooseYourselfMenuItem;
      menuSetYourself.Click += menuSetYourself_Click;

      menuChangeGuest.Text = GlobalStrings.ChangeRelationMenuItem;
      menuChangeGuest.Click += menuChangeGuest_Click;

      // menuAddFact only opens a submenu; UpdateAddFactMenu fills it each time the sticky-notes
      // menu is built.
      menuAddFact.Text = GlobalStrings.GuestAddFactTooltip;

      menuAddNote.Text = GlobalStrings.GuestAddNoteMenuItem;
      menuAddNote.Click += menuAddNote_Click;

      menuDelRH.Text = GlobalStrings.GuestDelHint;
      menuDelRH.Click += menuDelRH_Click;
    }

    /// <summary>
    /// Separators are created anew on each rebuild while the menu items are reused; menuSetYourself
    /// appears in both layouts.
    /// </summary>
    private void AppendManageMenu()
    {
      connectMenu.DropDownItems.AddRange(
        new ToolStripItem[]
        {
          menuAddGuest, 
          menuDeleteGuest,
          new ToolStripSeparator(),
          menuChangeGuest, 
          menuSendInvitation,
          new ToolStripSeparator(),
          menuStopGuestAccess,
          new ToolStripSeparator(),
          menuRestoreDeletedStickyNotes,
          menuSetYourself
        }
      );
    }

    /// <summary>
    /// The fact submenu is refreshed first so it reflects the panel's current selection.
    /// </summary>
    private void AppendRHMenu()
    {
      UpdateAddFactMenu();
      connectMenu.DropDownItems.AddRange(
        new ToolStripItem[]
        {
          menuAddFact,
          menuAddNote,
          new ToolStripSeparator(),
          menuSetYourself
        }
      );
    }

    /// <summary>
    /// Builds one sub-item per selected fact type, in list order, with the type's ID in the Tag.
    /// Without a panel the submenu stays empty.
    /// </summary>
    private void UpdateAddFactMenu()
    {
      menuAddFact.DropDownItems.Clear();
      TreeSharingButtonPanel panel = View?.ButtonPanel;
      if (panel != null)
      {
        OrderedFactTypeItem oft;
        OrderedFactTypesList oftList = panel.GetSelectedFacts();
        for (int q = 0 ; q < oftList.Count ; q++)
        {
          oft = oftList[q];
          IFactType factType;
          factType = panel.GetFactType((FactTypeID)oft.ID);
          // Fact types the panel cannot resolve are skipped, as is the one whose ID is 92.
          if ((factType != null) && ((int)factType.ID != 92))
          {
            ToolStripMenuItem tsmi = new ToolStripMenuItem(string.Format(GlobalStrings.MenuDialogNextTemplate, factType.Label));
            tsmi.Tag = oft.ID;
            tsmi.Click += OnAddFactClick;

            menuAddFact.DropDownItems.Add(tsmi);
          }
        }
        // A "more facts" item always comes last when a panel exists, even if no fact types were
        // added.
        ToolStripMenuItem tsmi0 = new ToolStripMenuItem(GlobalStrings.MoreFactsMenuItem);
        tsmi0.Click += OnAddFactMoreClick;

        menuAddFact.DropDownItems.Add(tsmi0);
      }
    }

    #endregion
  }
}
