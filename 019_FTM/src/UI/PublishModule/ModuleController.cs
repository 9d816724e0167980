/*
 * Turns requests from the rest of the application into Publish workspace navigation, printable
 * charts and report previews. Run registers handlers for work-item activation and, outside the
 * starter edition, adds a toolbar button and a View menu item that both invoke the Publish_View
 * command. The navigation handlers create the collection and details child work items the first
 * time they are needed and record the last one shown in _wiActive, so Publish_View reopens
 * whichever was used last; closing the database terminates both. Most other handlers are
 * event-broker subscriptions that follow one pattern: an Init method fills a report options object
 * and creates a report wrapper, ShowReportPreview displays it as Print, Export or Send, and a
 * using block disposes it. Choices made in the options dialogs are copied into private fields and
 * pre-fill the next dialog for as long as this controller lives.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.ObjectBuilder;
using Microsoft.Practices.SmartClient.Library;
using Microsoft.Practices.SmartClient.Library.Commands;
using InstallerLib;
using FTM.Shared;
using FTM.Shared.Controls;
using FTM.Shared.Services;
using FTM.UI.Common;
using FTM.UI.Common.ChangeLogControl;
using FTM.UI.Common.Services;
using FTM.UI.PublishModule.Utilities;
using FTM.UI.PublishModule.ReportWPF.UI;
using FTM.UI.PublishModule.ReportsWPF;
using FTM.UI.PublishModule.Reports;
using FTM.UI.PublishModule.Views.Dialogs;
using FTM.UI.PublishModule.Models.ReportOptions;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using FTM.UI.PublishModule.Models.ChartOptions;
using FTM.Charting.Shared.Models;
using FTM.UI.PublishModule.Constants;
using CommandTopicNames = FTM.UI.PublishModule.Constants.CommandNames;

namespace FTM.UI.PublishModule
{
  /// <summary>
  /// Module-level controller; WorkItem is the module's own work item, and the child collection and
  /// details work items hang off WorkItem.WorkItems under fixed ids.
  /// </summary>
  public class ModuleController: WorkItemController
  {
    #region private data members

    // holds the work item that's currently active
    private WorkItem _wiActive = null;

    // hold toolstrip
    private ToolStripButton _toolStripButton;
    /// <summary>
    /// Both the toolbar button and this menu item stay null in the starter edition, which is why
    /// the activation handlers check them for null before touching them.
    /// </summary>
    private ToolStripMenuItem _viewMenuItem;

    /// <summary>
    /// Shared by the family group sheet and individual report dialogs; the family view dialog hides
    /// this option and leaves it unchanged.
    /// </summary>
    private bool _includePrivateFacts = false;
    /// <summary>
    /// Shared by the pedigree and descendant chart dialogs and by the family group sheet and
    /// individual report dialogs, so a change made in one pre-fills all the others.
    /// </summary>
    private bool _includeSources = false;

    /// <summary>
    /// Used by both the pedigree and descendant chart dialogs; it starts at 4 and is overwritten
    /// only when a dialog is closed with OK.
    /// </summary>
    private int _generations = 4;
    /// <summary>
    /// Only the pedigree dialog shows and writes this value; the descendant path never reads or
    /// changes it.
    /// </summary>
    private int _generationsPerPage = 4;
    /// <summary>
    /// Thumbnail choice shared by the charts and by the family group sheet, family view and
    /// individual reports.
    /// </summary>
    private bool _includeThumbnails = true;
    /// <summary>
    /// Read and written only by the chart dialogs; the family group sheet ignores it and always
    /// turns silhouettes on.
    /// </summary>
    private bool _useSilhouettes = true;
    /// <summary>
    /// Seeded once from the ShowBlendedFamilies program setting when the controller is built; later
    /// dialog choices change only this field, and nothing here writes them back to the setting.
    /// </summary>
    private bool _includeBlended = Settings.Default.ShowBlendedFamilies;

    /// <summary>
    /// Pedigree-only option that becomes IncludeEmptyNodes on the chart options.
    /// </summary>
    private bool _includeEmptyBranches = true;

    #endregion

    #region Public Events

    /// <summary>
    /// Raised with null arguments by the focus handlers below, so subscribers to this topic and the
    /// four that follow must not depend on the event arguments.
    /// </summary>
    [EventPublication(EventTopicNames.FocusPublishCollectionCenterView)]
    public event EventHandler<EventArgs> FocusPublishCollectionCenterView;

    /// <summary>
    /// Raised from OnFocusCollectionWorkspaceRight.
    /// </summary>
    [EventPublication(EventTopicNames.FocusPublishCollectionRightView)]
    public event EventHandler<EventArgs> FocusPublishCollectionRightView;

    /// <summary>
    /// Raised from OnFocusCollectionWorkspaceLeft.
    /// </summary>
    [EventPublication(EventTopicNames.FocusPublishCollectionLeftView)]
    public event EventHandler<EventArgs> FocusPublishCollectionLeftView;

    /// <summary>
    /// Raised from OnFocusDetailsWorkspaceCenter.
    /// </summary>
    [EventPublication(EventTopicNames.FocusPublishDetailsCenterView)]
    public event EventHandler<EventArgs> FocusPublishDetailsCenterView;

    /// <summary>
    /// Raised from OnFocusDetailsWorkspaceRightBottom even though the incoming topic names the
    /// bottom-right area.
    /// </summary>
    [EventPublication(EventTopicNames.FocusPublishDetailsRightView)]
    public event EventHandler<EventArgs> FocusPublishDetailsRightView;

    #endregion

    #region Event Handlers

    /// <summary>
    /// Called when module is loaded. Extends toolstrip and menu
    /// </summary>
    public override void Run()
    {
      // Set up our common event handlers
      this.WorkItem.Activated += new EventHandler(this.WorkItem_Activated);
      // Activation and deactivation together keep the checked state of the button and menu item in
      // step with whether this module's work item is the active one.
      this.WorkItem.Deactivated += new EventHandler(this.WorkItem_Deactivated);
      // Extend toolstrip and menu
      ExtendToolStrip();
      // Both extension methods test the starter-edition flag on their own, so in that edition
      // neither control is created and both fields stay null.
      ExtendMenu();
    }

    /// <summary>
    /// Adds the Publish button to the main toolbar; its Click event becomes an invoker of the
    /// Publish_View command, so a click ends up in ViewPublish.
    /// </summary>
    private void ExtendToolStrip()
    {
      if (!(RegistryManager.IsStarterEdition))
      {
        _toolStripButton = new ToolStripButton(Properties.Resources.Publish_ViewToolStripText, GlobalResources.ToolStripPublish);
        // Takes its starting Enabled value from the command's status at the moment the button is
        // built.
        _toolStripButton.Enabled = WorkItem.Commands[CommandTopicNames.Publish_View].Status == CommandStatus.Enabled;
        _toolStripButton.ToolTipText = Properties.Resources.Publish_ViewTooltip;
        WorkItem.Commands[CommandTopicNames.Publish_View].AddInvoker(_toolStripButton, "Click");
        // "MainToolbar" must match the name under which the shell registered its toolbar extension
        // site, otherwise the lookup finds no site.
        WorkItem.UIExtensionSites["MainToolbar"].Add<ToolStripButton>(_toolStripButton);
      }
    }

    /// <summary>
    /// Adds the View-menu entry with a Ctrl+6 shortcut; like the toolbar button it invokes
    /// Publish_View.
    /// </summary>
    private void ExtendMenu()
    {
      if (!(RegistryManager.IsStarterEdition))
      {
        _viewMenuItem = new ToolStripMenuItem(Properties.Resources.Publish_ViewMenuItemText);
        _viewMenuItem.Enabled = WorkItem.Commands[CommandTopicNames.Publish_View].Status == CommandStatus.Enabled;
        // ShortcutKeys takes a Keys value, and the WinForms Shortcut enum values are defined as
        // the matching key combinations, so Ctrl6 cast to Keys is Control plus the 6 key.
        _viewMenuItem.ShortcutKeys = (Keys)Shortcut.Ctrl6;
        // The displayed text is only a label: the localized Ctrl prefix followed by "6", for
        // example "Ctrl+6"; the actual key handling comes from ShortcutKeys above.
        _viewMenuItem.ShortcutKeyDisplayString = GlobalStrings.CtrlPlus + "6";
        WorkItem.Commands[CommandTopicNames.Publish_View].AddInvoker(_viewMenuItem, "Click");
        // "ViewMenu" must match the extension-site name registered for the shell's View menu.
        WorkItem.UIExtensionSites["ViewMenu"].Add<ToolStripMenuItem>(_viewMenuItem);
      }
    }

    /// <summary>
    /// Unchecks the Publish controls when another workspace takes over; the button gets both
    /// Checked and CheckState set, the menu item only Checked.
    /// </summary>
    void WorkItem_Deactivated(object sender, EventArgs e)
    {
      if (_toolStripButton != null)
      {
        _toolStripButton.Checked = false;
        _toolStripButton.CheckState = CheckState.Unchecked;
      }
      if (_viewMenuItem != null) _viewMenuItem.Checked = false;
    }

    /// <summary>
    /// Called by the framework whenever the work item is activated
    /// </summary>
    void WorkItem_Activated(object sender, EventArgs e)
    {
      // Writes the constant 5 to the program setting for the last used workspace; the same
      // constant is stored in the database below.
      Settings.Default.LastUsedWS = 5;
      IDataService ds = this.WorkItem.Services.Get<IDataService>();
      // The database copy is written only when a data service exists, is not disposed and is not
      // read-only, so a read-only file is never modified just because the workspace was opened.
      if (ds != null && !ds.IsDisposed)
      {
        if (!ds.IsReadOnly) ds.LastVisitedWS = 5;
      }

      if (_toolStripButton != null)
      {
        _toolStripButton.Checked = true;
        _toolStripButton.CheckState = CheckState.Checked;
      }
      // Mirrors WorkItem_Deactivated, so the checked state of both controls always follows the
      // last activation event.
      if (_viewMenuItem != null) _viewMenuItem.Checked = true;
    }

    /// <summary>
    /// e.Data is a flag set describing which program settings changed; only a change that includes
    /// the published-privacy flag is acted on.
    /// </summary>
    [EventSubscription(EventTopicNames.ProgramSettingsChanged, ThreadOption.UserInterface)]
    public void OnProgramSettingsChanged(object sender, EventArgs<ProgramSettingsInfoChanged.SettingsChanged> e)
    {
      // A bitwise test: for example, if e.Data combines the privacy flag with some other flag, the
      // AND keeps the privacy bit and the result is greater than zero.
      if ((e.Data & ProgramSettingsInfoChanged.SettingsChanged.PublishedPrivacyOption) > 0)
      {
        IDataService ds = WorkItem.Services.Get<IDataService>();
        // Privatize becomes true when no data service is registered or the open database is
        // read-only, and false for a writable database; the privacy setting itself is not read
        // here, only the read-only state.
        ReportUtils.Privatize = ds?.IsReadOnly ?? true;
      }
    }

    /// <summary>
    /// Called by the framework to occur immediately if the database is already open, when the
    /// given service is available, or later at the time the service is registered and available.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    [EventSubscription(EventTopicNames.FtmDatabaseOpened, ThreadOption.UserInterface)]
    public void OnFtmDatabaseOpened(object sender, EventArgs e)
    {
      IDataService dataManager = WorkItem.Services.Get<IDataService>();
      // Applies the same rule as OnProgramSettingsChanged each time a database opens, so Privatize
      // always reflects the file that is currently open.
      ReportUtils.Privatize = dataManager?.IsReadOnly ?? true;
    }

    /// <summary>
    /// Invoked when the Publish view is requested.  Determines whether to show the view handled
    /// by the collection or the details workitem based on which was last active.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    [CommandHandler(CommandTopicNames.Publish_View)]
    public void ViewPublish(Object sender, EventArgs e)
    {
      // A null _wiActive means neither child work item has been shown since start-up or since the
      // last database close, so the collection view is the default; any other value than the
      // collection work item leads to the details view.
      if (_wiActive == null || _wiActive is ControlledWorkItem<CollectionController>)
      {
        // Executing the command rather than calling ViewCollection directly goes through the
        // command's registered navigation handler, the method below.
        WorkItem.Commands[CommandTopicNames.Publish_ViewCollection].Execute();
      }
      else
      {
        WorkItem.Commands[CommandTopicNames.Publish_ViewDetails].Execute();
      }
    }

    /// <summary>
    /// Invoked when the user presses the “Publish” toolbar button.  Activates the collection controlled
    /// workitem to provide views of all the publication types.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    [NavigationHandler(CommandTopicNames.Publish_ViewCollection, typeof(Properties.Resources))]
    public void ViewCollection(Object sender, EventArgs e)
    {
      // Get reference to collection workitem.  Create new workitem only if one
      // doesn't already exist.
      WorkItem newWorkitem = WorkItem.WorkItems.Get<WorkItem>("CollectionWorkItem");
      // The id "CollectionWorkItem" is also used by OnFtmDatabaseClosed to find this work item, so
      // all three places must use the same string.
      if (newWorkitem == null)
      {
        newWorkitem = (WorkItem)WorkItem.WorkItems.AddNew<ControlledWorkItem<CollectionController>>("CollectionWorkItem");
        // Run is called only when the work item is first created; later requests reuse the
        // existing one and only activate it.
        newWorkitem.Run();
      }

      // Records the navigation in the instrumentation trace under the UI information category.
      FTM.Shared.Utils.InstrumentationTracer.TraceEvent(System.Diagnostics.TraceEventType.Information,
                                          (int)MyLogTraceID.MyCategoryIDTrace.LOG_TRACE_INFO_UI, "Publish.NavCollection", null);

      // Remembering the work item here is what lets ViewPublish return to the collection view and
      // OnFtmDatabaseClosed reset the choice.
      _wiActive = newWorkitem;
      newWorkitem.Activate();
    }

    /// <summary>
    /// Invoked when (1.) the user toolbar "Publish > Publish Details" dropdown button, or (2.) the user
    /// presses "#" on a publication selected in Collection.  Only one instance of DetailsController is active.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    [NavigationHandler(CommandTopicNames.Publish_ViewDetails, typeof(Properties.Resources))]
    public void ViewDetails(Object sender, EventArgs e)
    {
      // Get reference to details workitem.  Create new workitem only of one
      // doesn't already exist.
      WorkItem newWorkitem = WorkItem.WorkItems.Get<WorkItem>("DetailsWorkItem");
      // Same lazy creation as ViewCollection, under the id "DetailsWorkItem", which
      // OnSavedPublicationChanged and OnFtmDatabaseClosed also look up.
      if (newWorkitem == null)
      {
        newWorkitem = (WorkItem)WorkItem.WorkItems.AddNew<ControlledWorkItem<DetailsController>>("DetailsWorkItem");
        // Run is again called only once, right after creation.
        newWorkitem.Run();
      }

      FTM.Shared.Utils.InstrumentationTracer.TraceEvent(System.Diagnostics.TraceEventType.Information,
                                          (int)MyLogTraceID.MyCategoryIDTrace.LOG_TRACE_INFO_UI, "Publish.NavDetail", null);

      // Once this is set, a later Publish_View goes to the details view until the collection view
      // is shown again.
      _wiActive = newWorkitem;
      newWorkitem.Activate();
    }

    /// <summary>
    /// Invoked when a publication is committed by the user, so we should switch back to the
    /// Collection view if the user right-clicked on an entry
    /// </summary>
    [EventSubscription(EventTopicNames.PublicationUpdatedToDatabase, ThreadOption.UserInterface)]
    public void OnSavedPublicationChanged(object sender, EventArgs<IPublication> eventArgs)
    {
      // if we're looking at details and the publication changes then we need to 
      // switch back to collection - otherwise we probably got the change event from collection
      // in the first place
      if ((_wiActive != null && _wiActive == WorkItem.WorkItems.Get<WorkItem>("DetailsWorkItem")))
      {
        // Compares references against the details work item currently registered; if no details
        // work item exists, Get returns null and the comparison fails, so nothing changes. The
        // null argument is fine because ViewCollection ignores its event arguments.
        ViewCollection(sender, null);
      }
    }

    /// <summary>
    /// Invoked when the database is closed - causes the collection and details
    /// work items to be terminated if there are any.
    /// </summary>
    [EventSubscription(EventTopicNames.FtmDatabaseClosed, ThreadOption.UserInterface)]
    public void OnFtmDatabaseClosed(object sender, EventArgs eventArgs)
    {
      // Cleared first so the next Publish_View starts from the collection view whatever was active
      // before the database closed.
      _wiActive = null;
      WorkItem wi = WorkItem.WorkItems.Get("CollectionWorkItem");

      // Each child work item is terminated only if it was created; one that was never opened is
      // skipped.
      if (wi != null) wi.Terminate();

      wi = WorkItem.WorkItems.Get("DetailsWorkItem");
      if (wi != null) wi.Terminate();
    }

    /// <summary>
    /// Invoked when the command "ActivateCollectionWorkspaceViewCenter" is raised
    /// </summary>
    [EventSubscription(EventTopicNames.FocusCollectionWorkspaceCenter, ThreadOption.UserInterface)]
    public void OnFocusCollectionWorkspaceCenter(object sender, EventArgs eventArgs)
    {
      // The null-conditional skips the call when nothing has subscribed to the published event.
      FocusPublishCollectionCenterView?.Raise(this, null);
    }

    /// <summary>
    /// Invoked when the command "ActivateCollectionWorkspaceViewRight" is raised
    /// </summary>
    [EventSubscription(EventTopicNames.FocusCollectionWorkspaceRight, ThreadOption.UserInterface)]
    public void OnFocusCollectionWorkspaceRight(object sender, EventArgs eventArgs)
    {
      // Forwards the right-hand collection focus request to the Publish collection views.
      FocusPublishCollectionRightView?.Raise(this, null);
    }

    /// <summary>
    /// Invoked when the command "ActivateCollectionWorkspaceViewLeft" is raised
    /// </summary>
    [EventSubscription(EventTopicNames.FocusCollectionWorkspaceLeft, ThreadOption.UserInterface)]
    public void OnFocusCollectionWorkspaceLeft(object sender, EventArgs eventArgs)
    {
      // Forwards the left-hand collection focus request to the Publish collection views.
      FocusPublishCollectionLeftView?.Raise(this, null);
    }

    /// <summary>
    /// Invoked when the command "ActivateDetailsWorkspaceViewCenter" is raised
    /// </summary>
    [EventSubscription(EventTopicNames.FocusDetailsWorkspaceCenter, ThreadOption.UserInterface)]
    public void OnFocusDetailsWorkspaceCenter(object sender, EventArgs eventArgs)
    {
      // Forwards the centre details focus request to the Publish details views.
      FocusPublishDetailsCenterView?.Raise(this, null);
    }

    /// <summary>
    /// Invoked when the command "ActivateDetailsWorkspaceViewRight" is raised
    /// </summary>
    [EventSubscription(EventTopicNames.FocusDetailsWorkspaceRightBottom, ThreadOption.UserInterface)]
    public void OnFocusDetailsWorkspaceRightBottom(object sender, EventArgs eventArgs)
    {
      // Forwards the bottom-right details focus request as the details right-view event.
      FocusPublishDetailsRightView?.Raise(this, null);
    }

    private void SetupBaseReport(BaseReport report, BaseReportOptions reportOptions)
    {
      report.ShowReportTitleOnEveryPage = reportOptions.ShowReportTitleOnEveryPage;
      report.ShowFooter = reportOptions.ShowFooter;
      report.FooterIncludePrintTime = reportOptions.FooterIncludePrintTime;
      report.FooterIncludePageNumber = reportOptions.FooterIncludePageNumber;
      report.FooterIncludePrintDate = reportOptions.FooterIncludePrintDate;
      report.ItemsToIncludeOptions = reportOptions.ItemsToIncludeOptions;
      report.FontOptions = reportOptions.FontOptions;
      report.Title = reportOptions.ReportTitle;
      report.SubmitterInfo = (WorkItem.Services.Get<IDataService>() as FTM.Data.DataManager).Settings.SubmitterInfo;
      report.ShowPreparerInfo = reportOptions.IncludePreparerInfo;

      report.PaperKind = reportOptions.PrintOptions.PaperSize.Kind;
      report.Margins = reportOptions.Margins;
      report.Landscape = reportOptions.Landscape;
      report.PrinterName = reportOptions.PrinterName;
    }

    /// <summary>
    /// The book indexer is taken from root state under "SavedBookIndexer"; the as-cast yields null
    /// when the key is missing or holds another type, and that null is passed on to the dialog
    /// unchanged.
    /// </summary>
    private void ShowReportPreview(IReportWrapper wrp, FTM.Workspace.Publish.View.DisplayOptions displayOptions)
    {
      FTM.Workspace.Publish.Reports.BookIndexer savedBookIndexer = WorkItem.RootWorkItem.State["SavedBookIndexer"] as FTM.Workspace.Publish.Reports.BookIndexer;
      // ShowDialog is modal, so callers that wrap the report in a using block dispose it only
      // after the preview is closed.
      FTM.Workspace.Publish.View.ReportPreviewDialog.ShowDialog(wrp, savedBookIndexer, displayOptions, false);
    }

    /// <summary>
    /// Builds a pedigree chart in two phases: an options dialog whose choices are kept in the
    /// fields, then a quick-print dialog built inside the active work item. The root person comes
    /// from the "SelectedPerson" entry in root state, not from e.Data.
    /// </summary>
    [EventSubscription(EventTopicNames.Publish_PedigreeChart, ThreadOption.UserInterface)]
    public void OnPublish_PedigreeChart(object sender, EventArgs<IPerson> e)
    {
      using (PublishPedigreeOptionsDialog publishPedigreeOptionsDialog = new PublishPedigreeOptionsDialog())
      {
        // With ShowPedigreeOptions true the dialog also shows the generations-per-page and
        // empty-branch choices, which the descendant path hides.
        publishPedigreeOptionsDialog.ShowPedigreeOptions = true;
        publishPedigreeOptionsDialog.Generations = _generations;
        publishPedigreeOptionsDialog.GenerationsPerPage = _generationsPerPage;
        publishPedigreeOptionsDialog.IncludeThumbnails = _includeThumbnails;
        publishPedigreeOptionsDialog.UseSilhouettes = _useSilhouettes;
        publishPedigreeOptionsDialog.IncludeSources = _includeSources;
        publishPedigreeOptionsDialog.IncludeEmptyBranches = _includeEmptyBranches;
        // Cancelling returns before any field changes, so earlier choices stay in place for the
        // next dialog.
        if (publishPedigreeOptionsDialog.ShowDialog() != DialogResult.OK) return;

        _generations = publishPedigreeOptionsDialog.Generations;
        _generationsPerPage = publishPedigreeOptionsDialog.GenerationsPerPage;
        _includeThumbnails = publishPedigreeOptionsDialog.IncludeThumbnails;
        _useSilhouettes = publishPedigreeOptionsDialog.UseSilhouettes;
        _includeSources = publishPedigreeOptionsDialog.IncludeSources;
        _includeEmptyBranches = publishPedigreeOptionsDialog.IncludeEmptyBranches;

      }//using:publishPedigreeOptionsDialog


      // These are declared before the try and start as null so the finally block can tell which
      // steps completed and undo only those.
      StandardPedigreeQuickPrintDialog spqpd = null;
      ChartOptionsManager chartOptionsManager = null;
      BasicChartOptions standardPedigreeChartOptions = null;
      // Looks up the activation service; the true argument makes Get throw when the service is not
      // registered, and the cast to the concrete service is needed to reach ActiveWorkItem.
      WorkItem activeWorkItem = (WorkItem.Services.Get<IWorkItemActivationService>(true) as WorkItemActivationService).ActiveWorkItem;
      bool loadedPublicationManagerAssistant = false;
      try
      {
        IPerson selectedPerson = (IPerson)activeWorkItem.RootWorkItem.State["SelectedPerson"];
        // The returned flag records whether this call created the publication assistant, so the
        // finally block removes only an assistant it added itself.
        loadedPublicationManagerAssistant = LoadPublicationManagerAssistant(activeWorkItem);

        chartOptionsManager = new ChartOptionsManager();

        // Starts from the standard pedigree defaults and then overrides spacing, root person,
        // depth, images and node sizes with this session's choices.
        standardPedigreeChartOptions = BasicChartOptions.GenerateStandardPedigreeChartOptions(true);
        standardPedigreeChartOptions.Spacing = Spacing.OneAndHalf;
        standardPedigreeChartOptions.RootPerson = selectedPerson;
        standardPedigreeChartOptions.Generations = _generations;
        standardPedigreeChartOptions.GenerationsPerPage = _generationsPerPage;
        standardPedigreeChartOptions.DrawPersonImage = _includeThumbnails;
        standardPedigreeChartOptions.DrawSilhouetteImage = _useSilhouettes;
        // Fixed sizes: a 0.5 by 0.5 image and a 2.25 by 1.5 node for poster layout, in whatever
        // units the chart options use.
        standardPedigreeChartOptions.ImageSize = new System.Drawing.SizeF(0.5f, 0.5f);
        standardPedigreeChartOptions.PersonNodeSizeForPoster = new System.Drawing.SizeF(2.25f, 1.5f);
        standardPedigreeChartOptions.UseThumbnailImage = true;
        standardPedigreeChartOptions.IncludeEmptyNodes = _includeEmptyBranches;
        standardPedigreeChartOptions.ItemsToIncludeOptions.CitationsInclude = _includeSources;
        // The options, the manager (under the id "ChartOptionsManager") and the dialog all live in
        // the active work item's Items only for the life of this call.
        activeWorkItem.Items.Add(standardPedigreeChartOptions);

        chartOptionsManager.Add(standardPedigreeChartOptions);
        // The manager holds just this one options object, so the selected type is set to that
        // object's chart type.
        chartOptionsManager.SelectedType = standardPedigreeChartOptions.ChartReportType;
        activeWorkItem.Items.Add(chartOptionsManager, "ChartOptionsManager");

        // AddNew has the work item build the dialog, after the options and manager are already in
        // the container, and registers it under "StandardPedigreeQuickPrintDialog".
        spqpd = activeWorkItem.Items.AddNew<StandardPedigreeQuickPrintDialog>("StandardPedigreeQuickPrintDialog");
        spqpd.ChartOptions = standardPedigreeChartOptions;
        // Modal over the main form; the finally block runs only once the user closes it.
        spqpd.ShowDialog(FTMApplicationContext.Instance.MainForm);
      }
      finally
      {
        // The dialog is removed from the work item before it is disposed, so the container does
        // not keep a disposed object.
        if (spqpd != null)
        {
          activeWorkItem.Items.Remove(spqpd);
          spqpd.Dispose();
        }
        // The manager is only taken out of the container; unlike the dialog and the options, it is
        // not disposed here.
        if (chartOptionsManager != null) activeWorkItem.Items.Remove(chartOptionsManager);
        if (standardPedigreeChartOptions != null)
        {
          activeWorkItem.Items.Remove(standardPedigreeChartOptions);
          standardPedigreeChartOptions.Dispose();
        }
        // Only an assistant created by this call is removed, so one that was already in root state
        // before the chart was requested stays in place.
        if (loadedPublicationManagerAssistant) RemovePublicationManagerAssistant(activeWorkItem);
      }
    }

    /// <summary>
    /// Same two-phase flow as the pedigree chart, but the dialog hides the pedigree-only options,
    /// so _generationsPerPage and _includeEmptyBranches are neither shown nor changed.
    /// </summary>
    [EventSubscription(EventTopicNames.Publish_DescendantChart, ThreadOption.UserInterface)]
    public void OnPublish_DescendantChart(object sender, EventArgs<IPerson> e)
    {
      using (PublishPedigreeOptionsDialog publishPedigreeOptionsDialog = new PublishPedigreeOptionsDialog())
      {
        publishPedigreeOptionsDialog.ShowPedigreeOptions = false;
        publishPedigreeOptionsDialog.Generations = _generations;
        publishPedigreeOptionsDialog.IncludeThumbnails = _includeThumbnails;
        publishPedigreeOptionsDialog.UseSilhouettes = _useSilhouettes;
        publishPedigreeOptionsDialog.IncludeSources = _includeSources;
        // Cancelling leaves all fields unchanged, as in the pedigree handler.
        if (publishPedigreeOptionsDialog.ShowDialog() != DialogResult.OK) return;

        _generations = publishPedigreeOptionsDialog.Generations;
        _includeThumbnails = publishPedigreeOptionsDialog.IncludeThumbnails;
        _useSilhouettes = publishPedigreeOptionsDialog.UseSilhouettes;
        _includeSources = publishPedigreeOptionsDialog.IncludeSources;
     }//using:publishPedigreeOptionsDialog


      StandardPedigreeQuickPrintDialog spqpd = null;
      ChartOptionsManager chartOptionsManager = null;
      BasicChartOptions standardPedigreeChartOptions = null;
      WorkItem activeWorkItem = (WorkItem.Services.Get<IWorkItemActivationService>(true) as WorkItemActivationService).ActiveWorkItem;
      bool loadedPublicationManagerAssistant = false;
      try
      {
        IPerson selectedPerson = (IPerson)activeWorkItem.RootWorkItem.State["SelectedPerson"];
        loadedPublicationManagerAssistant = LoadPublicationManagerAssistant(activeWorkItem);

        chartOptionsManager = new ChartOptionsManager();

        // Starts from descendant chart defaults, then swaps in the items-to-include settings from
        // a freshly generated standard pedigree options object, so the citation flag set below
        // applies to that swapped-in object.
        standardPedigreeChartOptions = BasicChartOptions.GenerateDescendantChartOptions(true);
        standardPedigreeChartOptions.ItemsToIncludeOptions = BasicChartOptions.GenerateStandardPedigreeChartOptions(true).ItemsToIncludeOptions;
        // No extra spacing, smaller 1.5 by 1 poster nodes and boxes that may differ in size,
        // unlike the pedigree chart's one-and-a-half spacing and 2.25 by 1.5 nodes.
        standardPedigreeChartOptions.Spacing = Spacing.None;
        standardPedigreeChartOptions.RootPerson = selectedPerson;
        standardPedigreeChartOptions.Generations = _generations;
        standardPedigreeChartOptions.DrawPersonImage = _includeThumbnails;
        standardPedigreeChartOptions.DrawSilhouetteImage = _useSilhouettes;
        standardPedigreeChartOptions.ImageSize = new System.Drawing.SizeF(0.5f, 0.5f);
        standardPedigreeChartOptions.PersonNodeSizeForPoster = new System.Drawing.SizeF(1.5f, 1f);
        standardPedigreeChartOptions.AllBoxesSameSize = false;
        standardPedigreeChartOptions.UseThumbnailImage = true;
        standardPedigreeChartOptions.ItemsToIncludeOptions.CitationsInclude = _includeSources;
        // Same temporary registration as the pedigree handler; the finally block below undoes it
        // in the same order.
        activeWorkItem.Items.Add(standardPedigreeChartOptions);

        chartOptionsManager.Add(standardPedigreeChartOptions);
        chartOptionsManager.SelectedType = standardPedigreeChartOptions.ChartReportType;
        activeWorkItem.Items.Add(chartOptionsManager, "ChartOptionsManager");

        spqpd = activeWorkItem.Items.AddNew<StandardPedigreeQuickPrintDialog>("StandardPedigreeQuickPrintDialog");
        spqpd.ChartOptions = standardPedigreeChartOptions;
        spqpd.ShowDialog(FTMApplicationContext.Instance.MainForm);
      }
      finally
      {
        // Cleanup matches the pedigree handler step for step, including keeping any assistant that
        // this call did not create.
        if (spqpd != null)
        {
          activeWorkItem.Items.Remove(spqpd);
          spqpd.Dispose();
        }
        if (chartOptionsManager != null) activeWorkItem.Items.Remove(chartOptionsManager);
        if (standardPedigreeChartOptions != null)
        {
          activeWorkItem.Items.Remove(standardPedigreeChartOptions);
          standardPedigreeChartOptions.Dispose();
        }
        if (loadedPublicationManagerAssistant) RemovePublicationManagerAssistant(activeWorkItem);
      }
    }

    /// <summary>
    /// Load the PublicationManagerAssistant instance into the supplied WorkItem if it is
    /// not already available.
    /// </summary>
    /// <param name="localWorkItem"></param>
    /// <returns>True if we loaded it, false if we used the one in State</returns>
    private Boolean LoadPublicationManagerAssistant(WorkItem localWorkItem)
    {
      bool loaded = false;

      PublicationManagerAssistant pma = (PublicationManagerAssistant)localWorkItem.RootWorkItem.State["PublicationManagerAssistant"];
      if (pma == null)
      {
        // A leftover item under the same id would clash with the Add below, so any stale entry is
        // removed first.
        if (localWorkItem.Items.Contains("PublicationManagerAssistant"))
        {
          localWorkItem.Items.Remove(localWorkItem.Items["PublicationManagerAssistant"]);
        }
        pma = new PublicationManagerAssistant(
          localWorkItem.Services.Get<IDataService>().Publications);
        localWorkItem.Items.Add(pma, "PublicationManagerAssistant");

        // Storing the assistant in root state makes it visible to other work items and is also
        // what the next call checks, so the assistant is created at most once while it stays
        // there.
        localWorkItem.RootWorkItem.State["PublicationManagerAssistant"] = pma;
        loaded = true;
      }

      return loaded;
    }

    /// <summary>
    /// Remove the PublicationManagerAssistant instance from the supplied WorkItem if it
    /// was previously loaded by this class.
    /// </summary>
    /// <param name="localWorkItem"></param>
    private void RemovePublicationManagerAssistant(WorkItem localWorkItem)
    {
      PublicationManagerAssistant pma = (PublicationManagerAssistant)localWorkItem.RootWorkItem.State["PublicationManagerAssistant"];
      if (pma != null)
      {
        if (localWorkItem.Items.Contains("PublicationManagerAssistant"))
        {
          localWorkItem.Items.Remove(localWorkItem.Items["PublicationManagerAssistant"]);
        }
        localWorkItem.RootWorkItem.State["PublicationManagerAssistant"] = null;
      }
    }

    /// <summary>
    /// Handles command to show family group report using FamilyInfo as input
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    [EventSubscription(EventTopicNames.Publish_FamilyGroupSheet, ThreadOption.UserInterface)]
    public void OnPublish_FamilyGroupSheet(object sender, EventArgs<FamilyInfo> e)
    {
      // InitFGSReport returns null when the options dialog is cancelled, in which case nothing is
      // previewed; otherwise the wrapper is disposed after the modal preview closes.
      using (ReportsWPF.ReportWrapper wrp = InitFGSReport(e.Data))
      {
        if (wrp == null) return;
        ShowReportPreview(wrp, FTM.Workspace.Publish.View.DisplayOptions.Print);
      }
    }

    /// <summary>
    /// Handles command to show family group report using FamilyInfo as input
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    [EventSubscription(EventTopicNames.Publish_Share_FamilyGroupSheet, ThreadOption.UserInterface)]
    public void OnPublish_Share_FamilyGroupSheet(object sender, EventArgs<Tuple<FamilyInfo, bool>> e)
    {
      // Item1 is the family and Item2 picks the mode: true previews for Export, false for Send.
      using (ReportsWPF.ReportWrapper wrp = InitFGSReport(e.Data.Item1))
      {
        if (wrp == null) return;
        ShowReportPreview(
          wrp, 
          e.Data.Item2
            ? FTM.Workspace.Publish.View.DisplayOptions.Export
            : FTM.Workspace.Publish.View.DisplayOptions.Send);
      }
    }

    /// <summary>
    /// Shows the report options dialog pre-filled from the fields; Cancel returns null and OK
    /// copies four choices back into the fields, then builds the family group sheet from the
    /// preferred options for that report type.
    /// </summary>
    private ReportsWPF.ReportWrapper InitFGSReport(FamilyInfo info)
    {
      using (PublishReportOptionsDialog publishReportOptionsDialog = new PublishReportOptionsDialog())
      {
        publishReportOptionsDialog.ShowThumbnails = _includeThumbnails;
        publishReportOptionsDialog.ShowBlended = _includeBlended;
        publishReportOptionsDialog.IncludePrivateFacts = _includePrivateFacts;
        publishReportOptionsDialog.IncludeSources = _includeSources;
        if (publishReportOptionsDialog.ShowDialog() != DialogResult.OK)
        {
          return null;
        }

        _includeThumbnails = publishReportOptionsDialog.ShowThumbnails;
        _includeBlended = publishReportOptionsDialog.ShowBlended;
        _includePrivateFacts = publishReportOptionsDialog.IncludePrivateFacts;
        _includeSources = publishReportOptionsDialog.IncludeSources;
      }//using

      IDataService dataManager = WorkItem.Services.Get<IDataService>();

      FamilyGroupSheetReportOptions familyGroupSheetReportOptions = InitFGSReportOptions(info);
      // The options need the data service to build the report; ShowBlendedFamilies and the
      // items-to-include flags come from the dialog choices just saved.
      familyGroupSheetReportOptions.IDataService = dataManager;
      familyGroupSheetReportOptions.ShowBlendedFamilies = _includeBlended;
      // The LDS section follows the program's LDS-support setting, not anything chosen in the
      // dialog.
      familyGroupSheetReportOptions.IncludeLDSSection = Settings.Default.LDSSupport;
      familyGroupSheetReportOptions.IncludeThumbnails = _includeThumbnails;
      // Silhouettes are always on for this report, whatever _useSilhouettes holds from the chart
      // dialogs.
      familyGroupSheetReportOptions.UseSilhouettes = true;
      familyGroupSheetReportOptions.ItemsToIncludeOptions.FactsIncludePrivateFacts = _includePrivateFacts;
      familyGroupSheetReportOptions.ItemsToIncludeOptions.CitationsInclude = _includeSources;
      return familyGroupSheetReportOptions.CreateReportWrapper();
    }

    /// <summary>
    /// Works out the spouse as the other partner of the union. For example, if the focus person
    /// equals union.Primary the spouse is union.Secondary, and the reverse; if the union is null or
    /// contains neither as the focus person, the spouse stays null. The match uses Equals, so it
    /// depends on how the person type defines equality.
    /// </summary>
    private FamilyGroupSheetReportOptions InitFGSReportOptions(FamilyInfo info)
    {
      IPerson focus = info.FocusPerson;
      IPerson spouse = null;
      IRelationship union = info.Union;
      if (union != null)
      {
        if (union.Primary != null && union.Primary.Equals(focus))
          spouse = union.Secondary;
        else if (union.Secondary != null && union.Secondary.Equals(focus))
          spouse = union.Primary;
      }

      // Starts from the preferred options stored for the family group sheet in the current data
      // service, then replaces only the two people.
      FamilyGroupSheetReportOptions fgsro = ReportUtils.RetrievePreferredOptionsForReportType(
        ChartReportType.FamilyGroupSheet, WorkItem.Services.Get<IDataService>()) as FamilyGroupSheetReportOptions;
      fgsro.RootPerson = focus;
      fgsro.Spouse = spouse;
      return fgsro;
    }

    /// <summary>
    /// Handles command to show family view report using IPerson and IRelationship as input
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    [EventSubscription(EventTopicNames.Publish_FamilyViewReport, ThreadOption.UserInterface)]
    public void OnPublish_FamilyViewReport(object sender, EventArgs<Tuple<IPerson, IRelationship>> e)
    {
      // A null wrapper means the options dialog was cancelled.
      using (ReportsWPF.ReportWrapper wrp = InitFamilyViewReport(e.Data.Item1, e.Data.Item2))
      {
        if (wrp == null) return;
        ShowReportPreview(wrp, FTM.Workspace.Publish.View.DisplayOptions.Print);
      }
    }

    [EventSubscription(EventTopicNames.Publish_Share_FamilyViewReport, ThreadOption.UserInterface)]
    public void OnPublish_Share_FamilyViewReport(object sender, EventArgs<Tuple<IPerson, IRelationship, bool>> e)
    {
      // Item1 and Item2 are the person and relationship, and Item3 picks Export (true) or Send
      // (false).
      using (ReportsWPF.ReportWrapper wrp = InitFamilyViewReport(e.Data.Item1, e.Data.Item2))
      {
        if (wrp == null) return;
        ShowReportPreview(
          wrp,
          e.Data.Item3
            ? FTM.Workspace.Publish.View.DisplayOptions.Export
            : FTM.Workspace.Publish.View.DisplayOptions.Send);
      }
    }

    /// <summary>
    /// Hides the private-facts and sources options, so only the thumbnail and blended choices are
    /// written back; _includePrivateFacts and _includeSources stay as they were.
    /// </summary>
    private ReportsWPF.ReportWrapper InitFamilyViewReport(IPerson person, IRelationship relationship)
    {

      using (PublishReportOptionsDialog publishReportOptionsDialog = new PublishReportOptionsDialog())
      {
        publishReportOptionsDialog.ShowThumbnails = _includeThumbnails;
        publishReportOptionsDialog.ShowBlended = _includeBlended;
        publishReportOptionsDialog.ShowPrivateFactsOptions = false;
        publishReportOptionsDialog.ShowSourcesOptions = false;
        if (publishReportOptionsDialog.ShowDialog() != DialogResult.OK)
        {
          return null;
        }

        _includeThumbnails = publishReportOptionsDialog.ShowThumbnails;
        _includeBlended = publishReportOptionsDialog.ShowBlended;
      }//using

      IDataService dataManager = WorkItem.Services.Get<IDataService>();

      // A direct cast, so preferred options of another type throw InvalidCastException here,
      // whereas the as-casts used elsewhere yield null.
      FamilyViewReportOptions fvro = (FamilyViewReportOptions)ReportUtils.RetrievePreferredOptionsForReportType(
        ChartReportType.FamilyView, dataManager);

      fvro.RootPerson = person;
      fvro.Relationship = relationship;
      fvro.IncludeThumbnails = _includeThumbnails;
      fvro.ShowBlendedFamilies = _includeBlended;
      return fvro.CreateReportWrapper();
    }
    
    /// <summary>
    /// Handles command to show individual report for a single person
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    [EventSubscription(EventTopicNames.Publish_IndividualReport, ThreadOption.UserInterface)]
    public void OnPublish_IndividualReport(object sender, EventArgs<IPerson> e)
    {
      // A null wrapper means the options dialog was cancelled.
      using (ReportsWPF.ReportWrapper wrp = InitIndividualReport(e.Data))
      {
        if (wrp == null) return;
        ShowReportPreview(wrp, FTM.Workspace.Publish.View.DisplayOptions.Print);
      }
    }

    [EventSubscription(EventTopicNames.Publish_Share_IndividualReport, ThreadOption.UserInterface)]
    public void OnPublish_Share_IndividualReport(object sender, EventArgs<Tuple<IPerson, bool>> e)
    {

      // Item2 picks Export (true) or Send (false).
      using (ReportsWPF.ReportWrapper wrp = InitIndividualReport(e.Data.Item1))
      {
        if (wrp == null) return;
        ShowReportPreview(
          wrp,
          e.Data.Item2
            ? FTM.Workspace.Publish.View.DisplayOptions.Export
            : FTM.Workspace.Publish.View.DisplayOptions.Send);
      }
    }

    /// <summary>
    /// Uses the same four dialog choices as the family group sheet and writes them back to the
    /// shared fields on OK.
    /// </summary>
    private ReportsWPF.ReportWrapper InitIndividualReport(IPerson person)
    {
      using (PublishReportOptionsDialog publishReportOptionsDialog = new PublishReportOptionsDialog())
      {
        publishReportOptionsDialog.ShowThumbnails = _includeThumbnails;
        publishReportOptionsDialog.ShowBlended = _includeBlended;
        publishReportOptionsDialog.IncludePrivateFacts = _includePrivateFacts;
        publishReportOptionsDialog.IncludeSources = _includeSources;
        if (publishReportOptionsDialog.ShowDialog() != DialogResult.OK)
        {
          return null;
        }

        _includeThumbnails = publishReportOptionsDialog.ShowThumbnails;
        _includeBlended = publishReportOptionsDialog.ShowBlended;
        _includePrivateFacts = publishReportOptionsDialog.IncludePrivateFacts;
        _includeSources = publishReportOptionsDialog.IncludeSources;
      }//using

      IndividualReportOptions ir = (IndividualReportOptions)ReportUtils.RetrievePreferredOptionsForReportType(
        ChartReportType.Individual, WorkItem.Services.Get<IDataService>());
      ir.RootPerson = person;
      // The thumbnail choice goes to ShowIndThumbnail, which is this report's own name for the
      // setting.
      ir.ShowIndThumbnail = _includeThumbnails;
      ir.ShowBlendedFamilies = _includeBlended;
      ir.ItemsToIncludeOptions.FactsIncludePrivateFacts = _includePrivateFacts;
      ir.ItemsToIncludeOptions.CitationsInclude = _includeSources;
      ir.IDataService = WorkItem.Services.Get<IDataService>();
      return ir.CreateReportWrapper();
    }
    
    /// <summary>
    /// Handles command to show outline descendant report for the specified person
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    [EventSubscription(EventTopicNames.Publish_OutlineDescendantReport, ThreadOption.UserInterface)]
    public void OnPublish_OutlineDescendantReport(object sender, EventArgs<IPerson> e)
    {
      using (ReportsWPF.ReportWrapper wrp = InitOutlineDescendantReport(e.Data))
      {
        if (wrp == null) return;
        ShowReportPreview(wrp, FTM.Workspace.Publish.View.DisplayOptions.Print);
      }
    }

    [EventSubscription(EventTopicNames.Publish_Share_OutlineDescendantReport, ThreadOption.UserInterface)]
    public void OnPublish_Share_OutlineDescendantReport(object sender, EventArgs<Tuple<IPerson, bool>> e)
    {
      // Unlike the family and individual reports there is no options dialog, so the preview opens
      // straight away with the stored preferred options.
      using (ReportsWPF.ReportWrapper wrp = InitOutlineDescendantReport(e.Data.Item1))
      {
        if (wrp == null) return;
        ShowReportPreview(
          wrp,
          e.Data.Item2
            ? FTM.Workspace.Publish.View.DisplayOptions.Export
            : FTM.Workspace.Publish.View.DisplayOptions.Send);
      }
    }

    /// <summary>
    /// Takes the preferred outline-descendant options as they are and sets only the root person and
    /// data service.
    /// </summary>
    private ReportsWPF.ReportWrapper InitOutlineDescendantReport(IPerson person)
    {

      IDataService dataManager = WorkItem.Services.Get<IDataService>();

      OutlineDescendantReportOptions ro = (OutlineDescendantReportOptions)ReportUtils.RetrievePreferredOptionsForReportType(
        ChartReportType.OutlineDescendant, WorkItem.Services.Get<IDataService>());
      ro.RootPerson = person;
      ro.IDataService = dataManager;
      return ro.CreateReportWrapper();
    }
    
    /// <summary>
    /// Handles command to show outline ancestor report for the specified person
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    [EventSubscription(EventTopicNames.Publish_OutlineAncestorReport, ThreadOption.UserInterface)]
    public void OnPublish_OutlineAncestorReport(object sender, EventArgs<IPerson> e)
    {
      using (ReportsWPF.ReportWrapper wrp = InitOutlineAncestorReport(e.Data))
      {
        if (wrp == null) return;
        ShowReportPreview(wrp, FTM.Workspace.Publish.View.DisplayOptions.Print);
      }
    }

    [EventSubscription(EventTopicNames.Publish_Share_OutlineAncestorReport, ThreadOption.UserInterface)]
    public void OnPublish_Share_OutlineAncestorReport(object sender, EventArgs<Tuple<IPerson, bool>> e)
    {
      // Same flow as the outline descendant share handler, with the ancestor report type.
      using (ReportsWPF.ReportWrapper wrp = InitOutlineAncestorReport(e.Data.Item1))
      {
        if (wrp == null) return;
        ShowReportPreview(
          wrp,
          e.Data.Item2
            ? FTM.Workspace.Publish.View.DisplayOptions.Export
            : FTM.Workspace.Publish.View.DisplayOptions.Send);
      }
    }

    /// <summary>
    /// Same as InitOutlineDescendantReport but for the outline ancestor report type.
    /// </summary>
    private ReportsWPF.ReportWrapper InitOutlineAncestorReport(IPerson person)
    {
      IDataService dataManager = WorkItem.Services.Get<IDataService>();

      OutlineAncestorReportOptions ro = (OutlineAncestorReportOptions)ReportUtils.RetrievePreferredOptionsForReportType(
        ChartReportType.OutlineAncestor, WorkItem.Services.Get<IDataService>());
      ro.RootPerson = person;
      ro.IDataService = dataManager;
      return ro.CreateReportWrapper();
    }

    /// <summary>
    /// Handles command to show photo album report for the specified person
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    [EventSubscription(EventTopicNames.Publish_PhotoAlbumReport, ThreadOption.UserInterface)]
    public void OnPublish_PhotoAlbumReport(object sender, EventArgs<IPerson> e)
    {
      // No options dialog comes before this report, so the handler goes straight to the preview.
      using (ReportsWPF.ReportWrapper wrp = InitPhotoAlbumReport(e.Data))
      {
        ShowReportPreview(wrp, FTM.Workspace.Publish.View.DisplayOptions.Print);
      }
    }

    [EventSubscription(EventTopicNames.Publish_Share_PhotoAlbumReport, ThreadOption.UserInterface)]
    public void OnPublish_Share_PhotoAlbumReport(object sender, EventArgs<Tuple<IPerson, bool>> e)
    {
      using (ReportsWPF.ReportWrapper wrp = InitPhotoAlbumReport(e.Data.Item1))
      {
        ShowReportPreview(
          wrp,
          e.Data.Item2
            ? FTM.Workspace.Publish.View.DisplayOptions.Export
            : FTM.Workspace.Publish.View.DisplayOptions.Send);
      }
    }

    /// <summary>
    /// UsePersonPhotos is forced off whatever the stored preferred options hold.
    /// </summary>
    private ReportsWPF.ReportWrapper InitPhotoAlbumReport(IPerson person)
    {
      PhotoAlbumReportOptions pa = (PhotoAlbumReportOptions)ReportUtils.RetrievePreferredOptionsForReportType(
        ChartReportType.ReportsPhotoAlbum, WorkItem.Services.Get<IDataService>());
      pa.RootPerson = person;
      pa.UsePersonPhotos = false;
      pa.IDataService = WorkItem.Services.Get<IDataService>();
      return pa.CreateReportWrapper();
    }
    
    /// <summary>
    /// Handles command to show relationship report using IKinship as input
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    [EventSubscription(EventTopicNames.Publish_RelationshipReport, ThreadOption.UserInterface)]
    public void OnPublish_RelationshipReport(object sender, EventArgs<IKinship> e) 
    {
      // The print path takes a kinship result, while the share path below takes two people.
      using(ReportsWPF.ReportWrapper wrp = InitRelationshipReport(e.Data)) {
        if (wrp == null) return;
        ShowReportPreview(wrp, FTM.Workspace.Publish.View.DisplayOptions.Print);
      }
    }

    [EventSubscription(EventTopicNames.Publish_Share_RelationshipReport, ThreadOption.UserInterface)]
    public void OnPublish_Share_RelationshipReport(object sender, EventArgs<Tuple<IPerson, IPerson, bool>> e) 
    {
      // Item1 is the starting person, Item2 the target and Item3 picks Export or Send.
      using (ReportsWPF.ReportWrapper wrp = InitRelationshipReport(e.Data.Item1, e.Data.Item2))
      {
        if (wrp == null) return;
        ShowReportPreview(
          wrp, 
          e.Data.Item3
            ? FTM.Workspace.Publish.View.DisplayOptions.Export
            : FTM.Workspace.Publish.View.DisplayOptions.Send);
      }
    }

    /// <summary>
    /// When a kinship is given, its Ego becomes FromPerson and its Other becomes RootPerson, with
    /// as-casts that yield null for anything that is not a person. When the kinship is null, the
    /// preferred options keep whatever people they already held.
    /// </summary>
    private ReportsWPF.ReportWrapper InitRelationshipReport(IKinship kinship)
    {
      RelationshipReportOptions rr = ReportUtils.RetrievePreferredOptionsForReportType(ChartReportType.ReportsRelationship, WorkItem.Services.Get<IDataService>()) as RelationshipReportOptions;

      if (kinship != null)
      {
        rr.Kinship = kinship;
        rr.FromPerson = kinship.Ego as IPerson;
        rr.RootPerson = kinship.Other as IPerson;
      }
      return rr.CreateReportWrapper();
    }
    
    /// <summary>
    /// Sets the two people directly and leaves Kinship as it is in the preferred options.
    /// </summary>
    private ReportsWPF.ReportWrapper InitRelationshipReport(IPerson fromPerson, IPerson toPerson)
    {
      IDataService dataManager = WorkItem.Services.Get<IDataService>();

      RelationshipReportOptions rr = ReportUtils.RetrievePreferredOptionsForReportType(ChartReportType.ReportsRelationship, dataManager) as RelationshipReportOptions;
      rr.FromPerson = fromPerson;
      rr.RootPerson = toPerson;
      return rr.CreateReportWrapper();
    }


    /// <summary>
    /// Handles command to show place usage report for the specified place
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    [EventSubscription(EventTopicNames.Publish_PlaceUsageReport, ThreadOption.UserInterface)]
    public void OnPublish_PlaceUsageReport(object sender, EventArgs<IPlace> e)
    {
      // Declared null before the try so the finally block disposes the wrapper only if Init got
      // far enough to return one.
      ReportsWPF.ReportWrapper wrp = null;
      try 
      {
        wrp = InitPlaceUsageReport(e.Data);
        ShowReportPreview(wrp, FTM.Workspace.Publish.View.DisplayOptions.Print);
      }
      finally 
      {
        // Has the same effect as the using blocks in the other handlers: the wrapper is disposed
        // even if the preview throws.
        if (wrp != null) wrp.Dispose();
      }
    }

    [EventSubscription(EventTopicNames.Publish_Share_PlaceUsageReport, ThreadOption.UserInterface)]
    public void OnPublish_Share_PlaceUsageReport(object sender, EventArgs<Tuple<IPlace, bool>> e)
    {
      ReportsWPF.ReportWrapper wrp = null;
      try 
      {
        wrp = InitPlaceUsageReport(e.Data.Item1);
        ShowReportPreview(
          wrp, 
          e.Data.Item2
            ? FTM.Workspace.Publish.View.DisplayOptions.Export
            : FTM.Workspace.Publish.View.DisplayOptions.Send);
      }
      finally 
      {
        if (wrp != null) wrp.Dispose();
      }
    }

    /// <summary>
    /// The root person comes from "SelectedPerson" in the active work item's root state, not from
    /// the caller; the selected place is the argument and the indirect-places flag comes from
    /// program settings.
    /// </summary>
    private ReportsWPF.ReportWrapper InitPlaceUsageReport(IPlace place)
    {
      IDataService dataManager = WorkItem.Services.Get<IDataService>();

      PlaceUsageReportOptions po = ReportUtils.RetrievePreferredOptionsForReportType(ChartReportType.PlaceReportA, WorkItem.Services.Get<IDataService>()) as PlaceUsageReportOptions;
      WorkItem localWorkItem = (WorkItem.Services.Get<IWorkItemActivationService>(true) as WorkItemActivationService).ActiveWorkItem;
      po.RootPerson = (IPerson)localWorkItem.RootWorkItem.State["SelectedPerson"];
      // Passes every person in the database to the options, not just people linked to the place.
      po.AddPeople(dataManager.People.GetAll());
      po.ShowPlacesIndirect = Settings.Default.ShowPlacesIndirect;
      po.SelectedPlace = place;
      po.IDataService = dataManager;
      return po.CreateReportWrapper();
    }
    

    /// <summary>
    /// Handles command to show media item report for the first selected media item
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    [CommandHandler(CommandTopicNames.MediaPrintMediaItemReport)]
    public void CommandPrintMediaReport(Object sender, EventArgs e)
    {
      // Reads the selection from the active work item's own State, not the root state, and uses
      // only the first entry; nothing happens if the entry is missing, is not a media list, is
      // empty, or its first element is null.
      IList<IMedia> wrapper = (((WorkItemActivationService)this.WorkItem.Services.Get<IWorkItemActivationService>()).ActiveWorkItem).State["SelectedMedia"] as IList<IMedia>;
      if (wrapper != null && wrapper.Count > 0)
      {
        IMedia item = wrapper[0];
        if (item != null)
        {
          PublishMediaItemReport(item);
        }
      }
    }

    /// <summary>
    /// Handles command to show media item report for the given media item
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    [EventSubscription(EventTopicNames.Publish_MediaItemReport, ThreadOption.UserInterface)]
    public void OnPublish_MediaItemReport(object sender, EventArgs<IMedia> e)
    {
      // A null media item is ignored rather than opening an empty report.
      IMedia item = e.Data;
      if (item != null)
      {
        PublishMediaItemReport(item);
      }
    }

    [EventSubscription(EventTopicNames.Publish_Share_MediaItemReport, ThreadOption.UserInterface)]
    public void OnPublish_Share_MediaItemReport(object sender, EventArgs<Tuple<IMedia, bool>> e)
    {
      // Item1 is the media item and Item2 picks Export or Send; no null check is made here, unlike
      // the print handlers.
      using (ReportsWPF.ReportWrapper wrp = InitMediaItemReport(e.Data.Item1))
      {
        ShowReportPreview(
          wrp, 
          e.Data.Item2
            ? FTM.Workspace.Publish.View.DisplayOptions.Export
            : FTM.Workspace.Publish.View.DisplayOptions.Send);
      }
    }

    /// <summary>
    /// Shared by the menu command and the print event, so both open the same preview.
    /// </summary>
    private void PublishMediaItemReport(IMedia media)
    {
      using (ReportsWPF.ReportWrapper wrp = InitMediaItemReport(media))
      {
        ShowReportPreview(wrp, FTM.Workspace.Publish.View.DisplayOptions.Print);
      }
    }

    /// <summary>
    /// Sets only the media item and data service on the preferred media item options.
    /// </summary>
    private ReportsWPF.ReportWrapper InitMediaItemReport(IMedia media)
    {
      IDataService dataManager = WorkItem.Services.Get<IDataService>();

      MediaItemReportOptions miro = ReportUtils.RetrievePreferredOptionsForReportType(ChartReportType.MediaItemChartType, WorkItem.Services.Get<IDataService>()) as MediaItemReportOptions;
      miro.SelectedMedia = media;
      miro.IDataService = dataManager;
      return miro.CreateReportWrapper();
    }


    /// <summary>
    /// Handles command to show media usage report for all selected media items
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    [EventSubscription(EventTopicNames.Publish_MediaUsageReport, ThreadOption.UserInterface)]
    public void OnPublish_MediaUsageReport(object sender, EventArgs<IList<IMedia>> e)
    {
      // The selected media list comes directly from the event data.
      using (ReportsWPF.ReportWrapper wrp = InitMediaUsageReport(e.Data))
      {
        ShowReportPreview(wrp, FTM.Workspace.Publish.View.DisplayOptions.Print);
      }
    }

    [EventSubscription(EventTopicNames.Publish_Share_MediaUsageReport, ThreadOption.UserInterface)]
    public void OnPublish_Share_MediaUsageReport(object sender, EventArgs<Tuple<IList<IMedia>, bool>> e)
    {
      using (ReportsWPF.ReportWrapper wrp = InitMediaUsageReport(e.Data.Item1))
      {
        ShowReportPreview(
          wrp,
          e.Data.Item2
            ? FTM.Workspace.Publish.View.DisplayOptions.Export
            : FTM.Workspace.Publish.View.DisplayOptions.Send);
      }
    }

    /// <summary>
    /// Uses "SelectedPerson" from root state as the root person and the given list as the media
    /// set; IndividualsToInclude is forced to all individuals whatever the preferred options say.
    /// </summary>
    private ReportsWPF.ReportWrapper InitMediaUsageReport(IList<IMedia> selectedMedia)
    {
      WorkItem localWorkItem = (WorkItem.Services.Get<IWorkItemActivationService>(true) as WorkItemActivationService).ActiveWorkItem;
      IPerson person = (IPerson)localWorkItem.RootWorkItem.State["SelectedPerson"];
      IDataService dataManager = WorkItem.Services.Get<IDataService>();

      MediaUsageReportOptions muro = ReportUtils.RetrievePreferredOptionsForReportType(ChartReportType.MediaUsageChartType, WorkItem.Services.Get<IDataService>()) as MediaUsageReportOptions;
      muro.RootPerson = person;
      muro.SelectedMediaList = selectedMedia;
      muro.IndividualsToInclude = IndividualsToInclude.AllIndividuals;
      return muro.CreateReportWrapper();
    }
  
    /// <summary>
    /// Handles command to show source usage report for the selected source
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    [EventSubscription(EventTopicNames.Publish_PrintSelectedSourceUsageReport, ThreadOption.UserInterface)]
    public void OnPublishPrintSelectedSourceUsage(Object sender, EventArgs e)
    {
      // The person comes from the active work item's root state, while the source id comes from
      // this module's root state under "SelectedMasterSource".
      IPerson person = (IPerson)(WorkItem.Services.Get<IWorkItemActivationService>(true) as WorkItemActivationService).ActiveWorkItem.RootWorkItem.State["SelectedPerson"];
      SourceID sourceId = (SourceID)WorkItem.RootWorkItem.State["SelectedMasterSource"];

      // The citations question is asked before the report is built; Cancel abandons the request
      // without building anything.
      bool? showCitations = NeedToShowCitationsOnInitSourceReport();
      if (!showCitations.HasValue) return;
      using (ReportsWPF.ReportWrapper wrapper = InitSourceUsageReportForSelectedSource(person, sourceId, showCitations.Value))
      {
        ShowReportPreview(wrapper, FTM.Workspace.Publish.View.DisplayOptions.Print);
      }
    }

    [EventSubscription(EventTopicNames.Publish_Share_SelectedSourceUsageReport, ThreadOption.UserInterface)]
    public void OnPublish_Share_SourceUsageReport(Object sender, EventArgs<bool> e)
    {
      IPerson person = (IPerson)(WorkItem.Services.Get<IWorkItemActivationService>(true) as WorkItemActivationService).ActiveWorkItem.RootWorkItem.State["SelectedPerson"];
      SourceID sourceId = (SourceID)WorkItem.RootWorkItem.State["SelectedMasterSource"];

      // Same question and cancel rule as the print handler; e.Data picks Export (true) or Send
      // (false).
      bool? showCitations = NeedToShowCitationsOnInitSourceReport();
      if (!showCitations.HasValue) return;
      using (ReportsWPF.ReportWrapper wrapper = InitSourceUsageReportForSelectedSource(person, sourceId, showCitations.Value))
      {
        ShowReportPreview(
          wrapper, 
          e.Data
            ? FTM.Workspace.Publish.View.DisplayOptions.Export
            : FTM.Workspace.Publish.View.DisplayOptions.Send);
      }
    }

    /// <summary>
    /// Same as InitSourceUsageReportForAll, but it also sets SelectedSourceId, which narrows the
    /// report to one source.
    /// </summary>
    private ReportsWPF.ReportWrapper InitSourceUsageReportForSelectedSource(IPerson selectedPerson, SourceID selectedSourceId, bool showCitations)
    {
      IDataService dataManager = WorkItem.Services.Get<IDataService>();

      SourceUsageReportOptions suro = ReportUtils.RetrievePreferredOptionsForReportType(ChartReportType.SourceReportA, dataManager) as SourceUsageReportOptions;
      suro.RootPerson = selectedPerson;
      // Every person in the database is handed to the options, as in the place usage report.
      suro.AddPeople(dataManager.People.GetAll());
      suro.ShowCitations = showCitations;
      suro.IDataService = WorkItem.Services.Get<IDataService>();
      suro.SelectedSourceId = selectedSourceId;

      return suro.CreateReportWrapper();
    }
    
    [EventSubscription(EventTopicNames.Publish_PrintAllSourceUsageReport, ThreadOption.UserInterface)]
    public void OnPublishPrintAllSourceUsageReport(Object sender, EventArgs e)
    {
      // The all-sources variant needs no source id, only the selected person.
      IPerson person = (IPerson)(WorkItem.Services.Get<IWorkItemActivationService>(true) as WorkItemActivationService).ActiveWorkItem.RootWorkItem.State["SelectedPerson"];

      bool? showCitations = NeedToShowCitationsOnInitSourceReport();
      if (!showCitations.HasValue) return;
      using (ReportsWPF.ReportWrapper wrapper = InitSourceUsageReportForAll(person, showCitations.Value))
      {
        ShowReportPreview(wrapper, FTM.Workspace.Publish.View.DisplayOptions.Print);
      }
    }

    [EventSubscription(EventTopicNames.Publish_Share_AllSourceUsageReport, ThreadOption.UserInterface)]
    public void OnPublishShareAllSourceUsageReport(Object sender, EventArgs<bool> e)
    {
      IPerson person = (IPerson)(WorkItem.Services.Get<IWorkItemActivationService>(true) as WorkItemActivationService).ActiveWorkItem.RootWorkItem.State["SelectedPerson"];

      bool? showCitations = NeedToShowCitationsOnInitSourceReport();
      if (!showCitations.HasValue) return;
      using (ReportsWPF.ReportWrapper wrapper = InitSourceUsageReportForAll(person, showCitations.Value))
      {
        ShowReportPreview(
          wrapper, 
          e.Data
            ? FTM.Workspace.Publish.View.DisplayOptions.Export
            : FTM.Workspace.Publish.View.DisplayOptions.Send);
      }
    }

    /// <summary>
    /// Builds the source usage report without setting a source id, so the preferred options'
    /// SelectedSourceId is left as it is.
    /// </summary>
    private ReportsWPF.ReportWrapper InitSourceUsageReportForAll(IPerson selectedPerson, bool showCitations)
    {
      IDataService dataManager = WorkItem.Services.Get<IDataService>();

      SourceUsageReportOptions suro = ReportUtils.RetrievePreferredOptionsForReportType(ChartReportType.SourceReportA, dataManager) as SourceUsageReportOptions;
      suro.RootPerson = selectedPerson;
      suro.AddPeople(dataManager.People.GetAll());
      suro.ShowCitations = showCitations;
      suro.IDataService = WorkItem.Services.Get<IDataService>();

      return suro.CreateReportWrapper();
    }

    /// <summary>
    /// Handles command to show task list report for the specified person
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    [EventSubscription(EventTopicNames.Publish_TaskListReport, ThreadOption.UserInterface)]
    public void OnPublish_TaskListReport(object sender, EventArgs<Tuple<IPerson, bool>> e)
    {
      // Item2 is passed through as the include-completed-tasks flag, not a share mode; this
      // preview always uses the Export display option.
      using (ReportsWPF.ReportWrapper wrp = InitTaskListReport(e.Data.Item1, e.Data.Item2))
      {
        ShowReportPreview(wrp, FTM.Workspace.Publish.View.DisplayOptions.Export);
      }
    }

    /// <summary>
    /// Keeps only tasks that have at least one category in the database's filtered-category list;
    /// with no list, an empty list, or no concrete data manager, the input list is returned as it
    /// is. Each entry is trimmed and compared with exact, case-sensitive string equality, and the
    /// break adds each matching task once, in its original order. For example, entries "Census" and
    /// " Travel" become "Census" and "Travel"; a task in "Travel" is kept, one in "travel" or with
    /// no categories is dropped.
    /// </summary>
    private IList<ITask> ApplyCategoryFilter(IList<ITask> taskList)
    {
      var dbsettings = WorkItem.Services.Get<IDataService>() as FTM.Data.DataManager;
      // The as-cast and null-conditional give null when the data service is not the concrete data
      // manager, and that null then counts as "no filter".
      String filtered = dbsettings?.NextDB.DbSettingsManager.TasksFilteredCategoriesList;
      if (String.IsNullOrEmpty(filtered))
        filtered = String.Empty;

      TypeConverter converter = new ListConverter<string>();
      List<String> filteredList = new List<string>();
      if (!String.IsNullOrEmpty(filtered))
      {
        // The converter's result is cast to List<string>, so it must return that exact type.
        filteredList = (List<String>)converter.ConvertFromString(filtered);
      }

      if (filteredList == null || filteredList.Count == 0)
        return taskList;

      // Trimming in place makes entries that differ only in surrounding spaces match task
      // categories.
      for (int i = 0; i < filteredList.Count; i++)
        filteredList[i] = filteredList[i].Trim();

      List<ITask> retList = new List<ITask>();

      foreach (var task in taskList)
      {
        foreach (var cat in task.Categories)
        {
          if (filteredList.Contains(cat))
          {
            retList.Add(task);
            break;
          }
        }
      }

      return retList;
    }

    /// <summary>
    /// Builds the task report without going through the preferred options: DoInitReport has to run
    /// before the report-specific settings are applied from a fresh default options object, and the
    /// context then forces the owner, category, creation-date and due-date columns on and sets the
    /// localized title.
    /// </summary>
    private ReportsWPF.ReportWrapper InitTaskListReport(IPerson person, bool includeCompletedTasks)
    {
      IDataService dataManager = WorkItem.Services.Get<IDataService>();

      IFTMMessageBoxService FTMMessageBoxSerice = WorkItem.Services.Get<IFTMMessageBoxService>();
      TasksReportWrapper taskReportWrapper = new TasksReportWrapper();
      taskReportWrapper.DoInitReport(dataManager, FTMMessageBoxSerice);

      FTM.UI.PublishModule.Models.ReportOptions.TaskListReportOptions tro = new FTM.UI.PublishModule.Models.ReportOptions.TaskListReportOptions();
      taskReportWrapper.SetupReportSpecificSettings(tro, null);
      taskReportWrapper.Context.IncludeOwner = true;
      taskReportWrapper.Context.IncludeCategory = true;
      taskReportWrapper.Context.IncludeCreateDate = true;
      taskReportWrapper.Context.IncludeDueDate = true;
      taskReportWrapper.Context.IncludeCompletedTasks = includeCompletedTasks;
      taskReportWrapper.Context.Title = PersonReportsResource.PersonReport_E_TaskList;

      // A person that is a task container contributes only its own tasks, without the category
      // filter; anything else, including a null person because null fails the type test, gets
      // every task in the database with the category filter applied.
      if (person is ITaskContainer)
      {
        taskReportWrapper.Context.SetTasks(
          ((ITaskContainer)(person)).Tasks.GetAll());
      }
      else
      {
        taskReportWrapper.Context.SetTasks(
          ApplyCategoryFilter(dataManager.Tasks.GetAll()));
      }
      return taskReportWrapper;
    }

    /// <summary>
    /// Handles command to show timeline report for the specified person
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    [EventSubscription(EventTopicNames.Publish_TimelineReport, ThreadOption.UserInterface)]
    public void OnPrintTimelineReport(object sender, EventArgs<IPerson> e)
    {
      using (ReportsWPF.ReportWrapper wrp = InitTimelineReport(e.Data))
      {
        ShowReportPreview(wrp, FTM.Workspace.Publish.View.DisplayOptions.Print);
      }
    }

    [EventSubscription(EventTopicNames.Publish_Share_TimelineReport, ThreadOption.UserInterface)]
    public void OnPublishShareTimelineReport(object sender, EventArgs<Tuple<IPerson, bool>> e)
    {
      using (ReportsWPF.ReportWrapper wrp = InitTimelineReport(e.Data.Item1))
      {
        ShowReportPreview(
          wrp,
          e.Data.Item2
            ? FTM.Workspace.Publish.View.DisplayOptions.Export
            : FTM.Workspace.Publish.View.DisplayOptions.Send);
      }
    }

    /// <summary>
    /// Both flags are unboxed from this module's root state, so the two keys must hold bools before
    /// this runs; a missing entry makes the unboxing cast throw.
    /// </summary>
    private ReportsWPF.ReportWrapper InitTimelineReport(IPerson person)
    {
      TimelineReportOptions tro = ReportUtils.RetrievePreferredOptionsForReportType(ChartReportType.Timeline, WorkItem.Services.Get<IDataService>()) as TimelineReportOptions;
      tro.IncludeImmediateFamilyEvents = (bool)WorkItem.RootWorkItem.State["ShowFamilyEventsInTimeline"];
      tro.IncludeHistoricalEvents = (bool)WorkItem.RootWorkItem.State["ShowHistoricalEventsInTimeline"];
      tro.RootPerson = person;
      tro.IDataService = WorkItem.Services.Get<IDataService>();
      return tro.CreateReportWrapper();
    }


    /// <summary>
    /// Handles command to show sync log report
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    [EventSubscription(EventTopicNames.Publish_SyncChangeLog, ThreadOption.UserInterface)]
    public void OnPublish_SyncChangeLog(object sender, EventArgs<Tuple
                                                  <string,
                                                      FTM.Sync.Data.Project,
                                                      string,
                                                      FTM.Sync.Data.Project,
                                                      System.Collections.Generic.Dictionary<
                                                          System.Guid,
                                                          FTM.Services.TreeInvitee>
                                                      >> e)
    {
      // Any failure while building or previewing the sync log is written to the sync log and then
      // rethrown with throw; so the original stack trace is kept.
      try
      {

        IFTMMessageBoxService FTMMessageBoxService = base.WorkItem.Services.Get<IFTMMessageBoxService>();
        // The wrapper is disposed by the using block once the modal preview closes.
        using (FTM.Workspace.Publish.Reports.SyncLog.SyncLogReportWrapper wrp =
                    new FTM.Workspace.Publish.Reports.SyncLog.SyncLogReportWrapper(
                        WorkItem.Services.Get<IDataService>(),
                        FTMMessageBoxService))
        {
          FTM.Shared.Services.ISyncService scSrv = WorkItem.Services.Get<FTM.Shared.Services.ISyncService>();
          // Built from default BaseReportOptions rather than stored preferred options; the five
          // tuple items are passed on in order: a string, a project, a string, a project and the
          // invitee map keyed by Guid.
          FTM.UI.PublishModule.Models.Reports.SyncChangeLogReportDocument doc =
              new FTM.UI.PublishModule.Models.Reports.SyncChangeLogReportDocument(
                  new FTM.UI.PublishModule.Models.ReportOptions.BaseReportOptions(),
                  WorkItem.Services.Get<IDataService>(),
                  scSrv,
                  e.Data.Item1,
                  e.Data.Item2,
                  e.Data.Item3,
                  e.Data.Item4,
                  e.Data.Item5);

          // The document must be attached to the report context before the preview is shown, since
          // the preview renders this context.
          wrp.Report.Context.SetDocument(doc);
          // The display options are combined with a bitwise OR, so the preview offers both Send
          // and Print.
          ShowReportPreview(wrp, FTM.Workspace.Publish.View.DisplayOptions.Send | FTM.Workspace.Publish.View.DisplayOptions.Print);
        }//using
      }
      catch (System.Exception ex)
      {
        FTM.Sync.Shared.SyncLog.AddLogEntry(ex, FTM.Shared.Utils.GetCallerMemberName("OnPublish_SyncChangeLog") + " failed!");
        throw;
      }
    }

    /// <summary>
    /// Handles command to show change log report
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    [EventSubscription(EventTopicNames.Publish_ChangeLog, ThreadOption.UserInterface)]
    public void OnPublish_ChangeLog(object sender, EventArgs<Tuple<IEnumerable<HistoryEntryEx>, PublishChangeLogReportType>> e)
    {
      System.Collections.Generic.IEnumerable<HistoryEntryEx> logs = (e.Data.Item1);
      PublishChangeLogReportType reportType = e.Data.Item2;

      try
      {
        IDataService dataMgr = WorkItem.Services.Get<IDataService>();
        // Without a data service or an open file name there is no file to name the log after, so
        // the request is dropped silently.
        if (String.IsNullOrEmpty(dataMgr?.FileName))
        {
          return;
        }

        IFTMMessageBoxService FTMMessageBoxService = this.WorkItem.Services.Get<IFTMMessageBoxService>();
        // Both supported types are handled by one branch; any other value throws
        // ArgumentOutOfRangeException, which the last catch rethrows.
        switch (reportType)
        {
          case PublishChangeLogReportType.ChangeLogForFile:
          case PublishChangeLogReportType.ChangeLogForPerson:
            {
              using (FTM.Workspace.Publish.Reports.ChangeLog.ChangeLogReportWrapper wrp = new FTM.Workspace.Publish.Reports.ChangeLog.ChangeLogReportWrapper(dataMgr, FTMMessageBoxService))
              {
                FTM.Workspace.Publish.Reports.ChangeLog.ChangeLogContext context = wrp.Report.Context;
                // The title is the localized "{0} Change Log" pattern filled with the file name
                // without its extension; for a file named "Tree" with any extension it reads "Tree
                // Change Log" if the pattern is untranslated.
                context.Title = FTM.Themes.Localized.Get(
                    "{0} Change Log", FTM.Shared.FileUtils.GetFileNameWithoutExtension(dataMgr.FileName));
                // The log entries are paired with the database's change-log manager, reached
                // through the managers-provider cast; the as-cast passes null if that manager does
                // not provide detailed command information.
                context.SetLogData(logs, ((FTM.Data.IManagersProvider)dataMgr).NextDB.DbChangeLogManager as FTM.Shared.Commands.IDetailedMicroCommandInfoProvider);
                ShowReportPreview(wrp, FTM.Workspace.Publish.View.DisplayOptions.Send | FTM.Workspace.Publish.View.DisplayOptions.Print);
              }
              break;
            }

          default:
            throw new ArgumentOutOfRangeException();
        }
      }
      catch (OperationCanceledException)
      {
      }
      catch (AggregateException ae) when (ae.InnerExceptions.Any(x => x is OperationCanceledException))
      {
      }
      catch (Exception)
      {
        throw;
      }
    }

    #endregion //Event Handlers

    #region Private Methods etc.

    private void PreviewReport(FTM.UI.PublishModule.Reports.BaseReport report)
    {
    }

    /// <summary>
    /// Asks whether source citations should be included: Yes gives true, No gives false, and Cancel
    /// (also the result of closing the box) gives null, which the source report handlers treat as
    /// abandoning the request.
    /// </summary>
    private bool? NeedToShowCitationsOnInitSourceReport()
    {
      var dialogResult = MessageBox.Show(GlobalStrings.ReportOptionsIncludeSourcesCitations, GlobalStrings.ReportOptions, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
      if (dialogResult == DialogResult.Cancel) return null;
      return dialogResult == DialogResult.Yes;
    }

    private void GenerateReportInBackgroundAndProcessIt(Func<PublishModule.Reports.BaseReport> createReportAction, Action<PublishModule.Reports.BaseReport> processReportAction)
    {
      BaseReport rpt = null;
      try
      {
        Action generateReport = () =>
        {
          try
          {
            rpt = createReportAction?.Invoke();
            rpt?.GenerateReport();
          }
          catch
          {
            // ignored
          }
        };
        var t = new System.Threading.Thread(() => { generateReport(); })
        {
          IsBackground = true
        };
        new WaitDialog(GlobalStrings.GatheringReportData, t).ShowDialog();

        if (rpt != null)
        {
          processReportAction(rpt);
        }
      }
      finally
      {
        rpt?.Dispose();
        rpt = null;
      }
    }

    #endregion //Private Methods 
  }//end:ModuleController
}
