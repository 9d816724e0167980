/*
 * Tears down the UI and service state when a tree database closes, switches command availability
 * on whether a tree is open and writable, and runs the place-editing commands against the place
 * stored under "SelectedPlace" in root work item state. Closing runs in two steps:
 * OnClosingFtmDatabase stops listening to settings changes and raises FtmDatabaseClosing, then
 * OnCloseFtmDatabase detaches handlers, removes services, disables commands through
 * SetCommandState(false, false), nulls every state entry and raises FtmDatabaseClosed. The rename
 * paths go through InternalChangePlacename, which keeps a place command object alive during the
 * edit and then raises either PlaceNameChanged or PlaceDeleted plus PlaceSelected. The index
 * command runs the find-person dialog and raises PersonSelected only when the choice changes.
 */
using FTM.Connectivity;
using FTM.Copilot;
using FTM.Data;
using FTM.Data.Commands.Fact;
using FTM.Data.Commands.Media;
using FTM.Data.Commands.Places;
using FTM.Data.DB;
using FTM.Data.NextDB;
using FTM.Data.NextDB.Managers;
using static FTM.Data.BusinessRules;
using FTM.Data;
using FTM.Shared;
using FTM.Shared.AlbumWalk;
using FTM.Shared.AlbumWalk.Interfaces;
using FTM.Shared.Commands;
using FTM.Shared.Services;
using static FTM.Shared.Utils;
using FTM.UI.Common;
using InstallerLib;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.CompositeUI.Services;
using Microsoft.Practices.CompositeUI.WinForms;
using Microsoft.Practices.EnterpriseLibrary.Caching;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
using Microsoft.Practices.SmartClient.Library;
using Microsoft.VisualBasic;
using WebServiceProxies;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Web;
using System.Windows.Forms;

namespace FTM
{
  /// <summary>
  /// Provides support for application level processing commands and events.
  /// </summary>
  public partial class FTMController : WorkItemController, IMsgLoopProcessor
  {
    #region FtmDatabaseClosing event

    /// <summary>
    /// The handler is removed before FtmDatabaseClosing is raised, so listeners never see a
    /// LatestDateTimeLocalChanged while closing. Any exception, from the cast, a null NextDB or a
    /// subscriber, goes to the "Warn Policy" handler and is swallowed. Closing therefore goes on.
    /// If the unsubscribe itself throws, the event is not raised at all.
    /// </summary>
    private void OnClosingFtmDatabase(EventArgs e)
    {
      try
      {
        ((IDbManagersProvider)_dbManager.NextDB).DbSettingsManager.LatestDateTimeLocalChanged -=
          OnLatestDateTimeLocalChanged;
        FtmDatabaseClosing.Raise(this, e);
      }
      catch (Exception ex)
      {
        ExceptionPolicy.HandleException(ex, "Warn Policy");
      }
    }

    #endregion

    private void OnCloseFtmDatabase()
    {
      // Drive removal and lost-connection handlers are detached first, so those events cannot act
      // on a tree that is half torn down.
      DriveDetector.Instance.DeviceRemoved -= new DriveDetectorEventHandler(OnDriveRemoved);
      DriveDetector.Instance.DatabaseConnectionLost -= new EventHandler(OnDatabaseConnectionLost);
      InstrumentationTracer.TraceEvent(TraceEventType.Information, 7, "App.TreeClosed", null);
      _downloadedMedia.Clear();
      // The calculator job is cancelled only if one is running. The field is cleared either way,
      // so a later open starts with no job.
      if (null != _calculatorJob)
        MyThreadPool.Cancel(_calculatorJob, CancelBehavior.RemoveWhenCanceled);
      _calculatorJob = null;

      try
      {
        // Passing true makes Get throw ServiceMissingException when no sync service is registered.
        // That exception is swallowed, so a missing sync service does not stop the rest of the
        // teardown.
        WorkItem.Services.Get<ISyncService>(true).CloseDatabase();
      }
      catch (ServiceMissingException)
      {
      }

      // The tap file pool is cleared and removed only when this controller has recorded creating
      // it. A pool registered by other code is left alone.
      if (_albumWalkTapFilePoolCreated)
      {
        WorkItem.Services.Get<IAlbumWalkTapFilePool>(true)?.Clear();
        WorkItem.Services.Remove<IAlbumWalkTapFilePool>();
      }
      // This is cleared before SetCommandState runs below. That method reads SelectedPersonInfo,
      // so EditRelationship comes out disabled.
      WorkItem.RootWorkItem.State["SelectedPersonInfo"] = null;

      string windowTitle = GlobalStrings.WindowTitleBlank;
      if (RegistryManager.IsStarterEdition)
        windowTitle = string.Format(GlobalStrings.ProductNameWorldExpress, windowTitle);
      FTMForm.Instance.Text = windowTitle;

      // we do not use it, so let's destroy it
      if (null != WorkItem.Services.Get<CommandManager>())
      {
        // The controller unsubscribes before the manager is removed. Otherwise the manager's event
        // would still hold a delegate that references this controller.
        WorkItem.Services.Get<CommandManager>().StateChanged -= CommandManager_StateChanged;
        WorkItem.Services.Remove<CommandManager>();
      }
      CommandManager.Current = null;
      // Save, Saved and PostSaved handlers are detached from each non-null manager, so later saves
      // on that database no longer call back here.
      if (_dbManager?.NextDB != null)
        foreach (var manager in ((IDbManagersProvider) _dbManager.NextDB).DbManagersList)
        {
          if (manager != null)
          {
            manager.Saving -= Database_Saving;
            manager.Saved -= Database_Saved;
            manager.PostSaved -= Database_PostSaved;
          }
        }

      // With fileOpen false, both command loops disable their commands. PrivatizeFile still
      // follows the storage read-only flag if an IDataService is registered.
      SetCommandState(false, false);
      FTMForm.Instance.SetPrivatizationDisabled();
      // Every key of the root state and of each child work item's state is set to null. The keys
      // themselves stay in place.
      ClearState(WorkItem.RootWorkItem.State);
      foreach (var item in WorkItem.RootWorkItem.WorkItems)
        ClearState(item.Value.State);

      // Releasing the dialog references means no dialog instance from the closed tree is kept by
      // this controller.
      _relationshipCalculatorDlg = null;
      _dateCalculatorDlg = null;
      _placeAuthorityDlg = null;
      _submitterInfoDlg = null;

      try
      {
        // Exceptions from FtmDatabaseClosed subscribers are swallowed, so the copilot controller
        // is still told about the close.
        FtmDatabaseClosed.Raise(this, new EventArgs());
      }
      catch
      {
      }

      _coPilotController?.OnCloseFtmDatabase();
    }

    private void ClearState(State state)
    {
      // Keys are copied into a list first because assigning through the indexer while enumerating
      // Keys would change the collection being enumerated.
      var stateKeys = new List<string>();

      // ReSharper disable PossibleMultipleEnumeration
      foreach (string key in state.Keys)
        stateKeys.Add(key);
      // ReSharper disable PossibleMultipleEnumeration

      foreach (string key in stateKeys)
        state[key] = null;
    }

    /// <summary>
    /// Enable/disable commands
    /// </summary>
    /// <param name="fileOpen"></param>
    /// <param name="readOnly"></param>
    public void SetCommandState(bool fileOpen, bool readOnly)
    {
      // The first group only needs a tree to be open. Its commands stay enabled for a read-only
      // tree.
      Microsoft.Practices.CompositeUI.Commands.CommandStatus fileOpenStatus = fileOpen
                                                                                 ? CommandStatus.Enabled
                                                                                 : CommandStatus.Disabled;
      //Check singleton models command(s)
      foreach (var commandName in new[] { "CloseFtmDatabase", "ImportBooks", "FileExport", "BackupFtmDatabase", "SelectHomePerson",
                  "LaunchRelationshipCalculator", "LaunchAgeCalculator", "LaunchSoundexCalculator", "People_View", "Places_View",
                  "Media_View", "Sources_View", "Sources_View_AllSourceCitations", "Research_View",
                  "Publish_View", "FindIndividual", "EditPerson", "EditRelationship", "FindDuplicatePeople",
                  "FindExactDuplicatePeople", "GlobalSpellCheck", "ExportBranch",
                  "TreeSharing_View", "TreeSharing_Prospects", "TreeSharing_Guests", "TreeSharing_Invitation", "TreeSharing_Match", "TreeSharing_StickyNotes" })
      {
        WorkItem.Commands[commandName].Status = fileOpenStatus;
      }
      // The second group needs a tree that is open and writable. Names that appear in both lists,
      // such as EditPerson, end up with this stricter status because it is assigned later. For
      // example, an open read-only tree first enables EditPerson and then disables it.
      fileOpenStatus = !fileOpen || readOnly
                         ? CommandStatus.Disabled
                         : CommandStatus.Enabled;
      //Check lock-on-write commands
      foreach (var commandName in new []
      {
         "EditPerson", "EditRelationship", "FindDuplicatePeople", "FindExactDuplicatePeople",
        "FileMerge", "MergeIndividuals", "AddFather", "AddMother", "AddSpouse", "AddChild",
        "AddUnrelatedPerson", "SetAsHomePerson", "AttachSpouse", "AttachFather", "AttachMother",
        "AttachChild", "DetachPerson", "AddNewPicture", "EditPicture", "LinkToExistingPicture", "AddOrLinkToExistingPicture",
        "ViewPicture", "DoNotShowPicture", "RefreshThumbnail", "DeletePerson", "DeletePersonSilent", "FindReplace",
        "ConvertNames", "SortChildrenByBirth", "EditManageFacts", "LaunchManageHistoricalEvents", "EditMasterSources",
        "EditMasterRepositories", "LaunchPlaceAuthority", "LaunchBackupDialog", "LaunchUserInfoDialog",
        "MediaPrintMediaItemReport", "GlobalSpellCheck",
        "FamilySearchConnectPerson", "FamilySearchDisconnectPerson", "FamilySearchViewPersonDetails", "FamilySearchViewPersonOrdinances",
        "FamilySearchAddRelatives", "FamilySearchComparePersonDetails", "FamilySearchUpdateOrdinances", "FamilySearchSignOut",
        "RelationshipEditNature", "ChangeLogSize1000", "ChangeLogSize2000", "ChangeLogSize3000", "ChangeLogSize4000", "ChangeLogSize5000"
      } )
      {
        WorkItem.Commands[commandName].Status = fileOpenStatus;
      }

      var dataService = WorkItem.Services.Get<IDataService>();
      fileOpenStatus = fileOpen
                         ? CommandStatus.Enabled
                         : CommandStatus.Disabled;
      if (dataService != null)
      {
        // When a data service exists, PrivatizeFile follows the storage's own IsReadOnly flag
        // rather than the readOnly argument. The cast assumes the service is a DataManager.
        fileOpenStatus = (((IFtmDatabaseCore)(dataService as DataManager).NextDB).Storage.IsReadOnly)
                          ? CommandStatus.Disabled
                          : CommandStatus.Enabled;
      }

      WorkItem.Commands["PrivatizeFile"].Status = fileOpenStatus;

      //Check mixed command(s)
      if (!fileOpen || readOnly)
      {
        // 9/24/2010: overruling root management command lock (r: STI 4616)
        WorkItem.Commands["Undo"].Status = CommandStatus.Disabled;
        // Undo and Redo are only ever disabled here. This method never enables them.
        WorkItem.Commands["Redo"].Status = CommandStatus.Disabled;
      }

      // EditRelationship is overridden a third time. It needs a selected FamilyInfo with a Union
      // and a manager that is not read-only. An open, writable tree with no selected person
      // therefore leaves it disabled.
      var fi = (FamilyInfo)WorkItem.RootWorkItem.State["SelectedPersonInfo"];
      bool hasSelectedFact = fi != null && fi.Union != null;
      if (_dbManager != null && _dbManager.IsReadOnly)
        hasSelectedFact = false;
      SetCommandState("EditRelationship", hasSelectedFact);

      // The sign-in commands depend only on login state, not on whether a tree is open.
      SetCommandState("RegistrationWithFenbera", !FTMSecurity.IsLoggedIn);
      SetCommandState("ConnectToFamilySearch", !WebServiceProxies.FamilySearch.FamilySearchSecurity.IsLoggedIn);

      var connManager = WorkItem.Services.Get<IConnectionManager>();
      // ManageTreeVault is enabled only when a connection manager is registered and reports
      // Online.
      SetCommandState("ManageTreeVault", connManager != null ? connManager.ConnectionState == FTM.Connectivity.ConnectionState.Online : false);
    }

    /// <summary>
    /// When the selected place has references and the user confirms, each referencing fact gets the
    /// place's text appended to its description, has its place cleared and gets HasDescription set
    /// on its fact type. The place is then deleted and the selection cleared. References that are
    /// not facts are left unchanged.
    /// </summary>
    [CommandHandler("MoveToDescription")]
    public void MoveToDescription(object sender, EventArgs e)
    {
      InstrumentationTracer.TraceEvent(TraceEventType.Information, 2, "Places.MoveToDescription", null);
      var dbManager = WorkItem.Services.Get<IDataService>();
      var selectedPlace = (IPlace) WorkItem.RootWorkItem.State["SelectedPlace"];
      if (selectedPlace == null)
        return;
      var reference = dbManager.Places.GetReferences(selectedPlace, false);
      if (reference != null && reference.Count > 0)
      {
        if (DialogResult.Yes ==
            MessageBox.Show(string.Format(GlobalStrings.MovePlaceToDescription, selectedPlace.Name.ToString()),
                            GlobalStrings.MovePlaceToDescriptionTitle,
                            MessageBoxButtons.YesNo, MessageBoxIcon.Question))
        {
          using (CommandMovePlaceToDescription placesCommand =
            FTM.Data.Commands.CommandCreators.FactCommandCreator.Create<CommandMovePlaceToDescription>(null))
          {
            // With exactly one reference, the owning fact container is also handed to the command.
            var changeFewInstances = reference.Count == 1;
            placesCommand.Update(selectedPlace.Name.ToString(), reference.Count);
            foreach (var item in reference)
            {
              if (item is IFact)
              {
                IFact fact = (IFact) item;
                if (changeFewInstances)
                {
                  var owner = (fact as IOwned)?.Owner as IFactContainer;
                  if (owner != null)
                    placesCommand.Update(owner);
                }
                // A fact with text "Church" becomes "Church/" followed by the place's string. An
                // empty text becomes the place string alone.
                var text = fact.Text;
                if (!string.IsNullOrEmpty(text))
                  fact.Text = text + "/" + selectedPlace.ToString();
                else
                  fact.Text = selectedPlace.ToString();

                fact.Place = null;
                var tmpFactType = fact.Type;
                // FactTypeChanged is raised only when the HasDescription flag is newly set on the
                // type. A type that already has it raises nothing.
                if ((tmpFactType.Info & FactTypeInfo.HasDescription) != FactTypeInfo.HasDescription)
                {
                  tmpFactType.Info |= FactTypeInfo.HasDescription;
                  FactTypeChanged.Raise(this,
                                        new
                                          FTM.Shared.EventArgs<IFactType>(tmpFactType));
                }
              }
            }
            // 2014/10/08: Not worth arguing about... delete it...
            var deletedPlace = ((Manager2<PlaceID, IPlace, Place>)dbManager.Places).Delete(selectedPlace);
            PlaceDeleted.Raise(this, deletedPlace);
            WorkItem.RootWorkItem.State["SelectedPlace"] = null;
          }
        }
      }
      else
      {
        // With no references, only a message is shown and the place is kept.
        MessageBox.Show(FTMForm.Instance.ActiveControl, GlobalStrings.CannotMovePlaceToDescription,
                        GlobalStrings.MovePlaceToDescriptionTitle, MessageBoxButtons.OK);
      }
    }

    /// <summary>
    /// Shows the change dialog with the reference count. An added description is applied first.
    /// Renaming happens only when ChangeAllInstances is chosen: an encoded name is preferred, a
    /// plain name is applied only if its string differs from the current one, and a null name runs
    /// DeletePlace, which asks its own confirmation.
    /// </summary>
    [CommandHandler("ChangePlaceName")]
    public void ChangePlaceName(object sender, EventArgs e)
    {
      InstrumentationTracer.TraceEvent(TraceEventType.Information, 2, "Places.ChangePlaceName", null);

// ReSharper disable once UnusedVariable
      IPerson selectedPerson = (IPerson) WorkItem.RootWorkItem.State["SelectedPerson"];
      var dbManager = WorkItem.Services.Get<IDataService>();
      var originalPlace = (IPlace) WorkItem.RootWorkItem.State["SelectedPlace"];
      // The handler returns without showing anything when there is no selection or the data
      // service is missing or disposed.
      if (originalPlace == null || dbManager == null || dbManager.IsDisposed)
        return;

      //Collection of IFact objects associated with selected place.
      IList<object> reference = dbManager.Places.GetReferences(originalPlace, false);

      using (ChangePlaceNameDialog dlg = new ChangePlaceNameDialog(dbManager, originalPlace.Name, null, null, reference.Count))
      {
        if (DialogResult.OK == dlg.ShowDialog())
        {
          if (dlg.AddDesctiption)
            NewDescription(dlg.Description, originalPlace);
          if (dlg.ChangeAllInstances)
          {
            if (dlg.EncodedPlaceName != null)
              InternalChangePlacename(originalPlace, dlg.EncodedPlaceName);
            else
            {
              if (dlg.NewPlaceName != null)
              {
                if (!originalPlace.Name.ToString().Equals(dlg.NewPlaceName.ToString()))
                  InternalChangePlacename(originalPlace, dlg.NewPlaceName);
              }
              else
                WorkItem.Commands["DeletePlace"].Execute();
            }
          }
        }
      }
    }

    /// <summary>
    /// Rewrites the selected place's name with a code taken from its name, or -1.
    /// </summary>
    [CommandHandler("IgnorePlaceWarning")]
    public void IgnorePlaceWarning(object sender, EventArgs e)
    {
      // ReSharper disable once UnusedVariable
      var dbManager = WorkItem.Services.Get<IDataService>();
      var originalPlace = (IPlace) WorkItem.RootWorkItem.State["SelectedPlace"];
      if (originalPlace != null)
      {
        InstrumentationTracer.TraceEvent(TraceEventType.Information, 2, "Places.IgnorePlaceWarning", null);

        // The rewrite runs when Code is null, or when Code is neither -1 nor at least 1. Codes of
        // 1 and above, and -1, are left alone.
        if (!originalPlace.Code.HasValue || (originalPlace.Code != -1 && originalPlace.Code < 1))
        {
          var tmpPlaceName = originalPlace.Name;
          // The new code is the name's own Code when it is non-null and non-zero, otherwise -1. A
          // name code of null or 0 gives -1, while 5 stays 5.
          var newPlaceName = new PlaceName(tmpPlaceName)
            {
              Code = tmpPlaceName.Code != 0 && tmpPlaceName.Code.HasValue
                ? tmpPlaceName.Code.Value : -1
            };
          InternalChangePlacename(originalPlace, newPlaceName);
        }
      }
    }

    /// <summary>
    /// Builds a place command sized to the number of references, then applies the new name through
    /// EditName. A null Places manager or at most one reference gives CommandEditPlace, and more
    /// references give the many-linked variant.
    /// </summary>
    private void InternalChangePlacename(IPlace place, IPlaceName newPlacename)
    {
      var fd = WorkItem.Services.Get<IDataService>();
      IPlaceCommand placesCommand;
      if (fd.Places == null || fd.Places.GetReferenceCount(place) <= 1)
// ReSharper disable once RedundantAssignment
        placesCommand = FTM.Data.Commands.Places.CommandCreators.PlacesCommandCreator.Create<CommandEditPlace>(newPlacename, (int)place.ID);
      else
      {
        var cmd = FTM.Data.Commands.Places.CommandCreators.PlacesCommandCreator.CreateCommandEditPlaceNameForManyLinkedObjects(newPlacename, (int)place.ID);
        placesCommand = cmd;
      }
      try
      {
        // If EditName returns a place with the same ID, only PlaceNameChanged fires. Otherwise the
        // old place is announced as deleted and the returned one is selected.
        var newPlace = place.EditName(newPlacename, _dbManager);
        if (newPlace.ID == place.ID)
          PlaceNameChanged.Raise(this, place);
        else
        {
          PlaceDeleted.Raise(this, place);
          PlaceSelected.Raise(this, newPlace);
        }
      }
      finally
      {
        // The command is disposed in finally, so it is released even when EditName throws.
        placesCommand?.Dispose();
      }
    }

    /// <summary>
    /// Rebuilds the selected place's name from its "FN" string. When PlaceAuthority is initialized
    /// and parses the string, the parsed name is used; otherwise the string is wrapped in a new
    /// PlaceName. The rename runs even if the result equals the current name.
    /// </summary>
    [CommandHandler("ResetPlaceName")]
    public void ResetPlaceName(object sender, EventArgs e)
    {
      // ReSharper disable once UnusedVariable here, we use scope for side-effects only
      var dbManager = WorkItem.Services.Get<IDataService>();
      var originalPlace = (IPlace) WorkItem.RootWorkItem.State["SelectedPlace"];
      if (originalPlace != null)
      {
        var pn = originalPlace.Name;
        IPlaceName newPlaceName;
        var pa = new PlaceAuthority();
        var unencoded = pn.ToString("FN");
        IPlace parsed;

        if (pa.Initialized && pa.TryParsePlace(unencoded, out parsed))
          newPlaceName = parsed.Name;
        else
          newPlaceName = new PlaceName(unencoded);
        InternalChangePlacename(originalPlace, newPlaceName);
      }
    }

    /// <summary>
    /// Edits the selected place's name in PlaceNameInputDialog, starting from a copy of the current
    /// name.
    /// </summary>
    [CommandHandler("ResolvePlaceName")]
    public void ResolvePlaceName(object sender, EventArgs e)
    {
      // ReSharper disable once UnusedVariable
      var dbManager = WorkItem.Services.Get<IDataService>();
      var originalPlace = (IPlace) WorkItem.RootWorkItem.State["SelectedPlace"];
      if (originalPlace != null)
      {
        using (PlaceNameInputDialog dlg = new PlaceNameInputDialog())
        {
          dlg.PlaceName = new PlaceName(originalPlace.Name);
          dlg.SetupPlaceOptions();
          if (DialogResult.OK == dlg.ShowDialog())
          {
            // Choosing Ignore replaces the dialog's name with a copy whose Code is -1.
            if (dlg.Ignore)
              dlg.PlaceName = new PlaceName(dlg.PlaceName) {Code = -1};
            // The rename and its trace event happen only when the resulting name differs from the
            // original.
            if (!originalPlace.Name.Equals(dlg.PlaceName))
            {
              InstrumentationTracer.TraceEvent(TraceEventType.Information, 2, "Places.ResolvePlaceName", null);
              InternalChangePlacename(originalPlace, dlg.PlaceName);
            }
          }
        }
      }
    }

    /// <summary>
    /// Appends a description to each fact that references the place, under one command that covers
    /// the reference count. Text "" becomes "Home", and "Baptism" becomes "Baptism/Home".
    /// </summary>
    private void NewDescription(string description, IPlace selectedPlace)
    {
      IList<object> reference = WorkItem.Services.Get<IDataService>().Places.GetReferences(selectedPlace, false);
      if (reference != null && reference.Count > 0)
      {
        using (FTM.Data.Commands.Places.CommandCreators.PlacesCommandCreator.Create(selectedPlace, description, reference.Count))
        {
          foreach (var item in reference)
          {
            if (item is IFact)
            {
              var fact = item as IFact;
              if (string.IsNullOrEmpty(fact.Text))
                fact.Text = description;
              else
                fact.Text += "/" + description;
              var factType = fact.Type;
              factType.Info |= FactTypeInfo.HasDescription;
              // HasDescription is set on every touched fact type. Only the last one is kept in the
              // field.
              _changedFactType = factType;
            }
          }
        }
      }
      // The event uses the field, not a local variable, so it fires with whatever fact type the
      // field holds, including one set by an earlier call.
      if (_changedFactType != null)
        FactTypeChanged.Raise(this, _changedFactType);
    }

    /// <summary>
    /// After confirmation, the method branches on the place's references. If there are references
    /// and the first is a fact, only that fact's place is cleared through Facts.EditFactPlace and
    /// PlaceDeleted is raised with null. With no references, the place is deleted from the manager
    /// and the deleted place is raised.
    /// </summary>
    [CommandHandler("DeletePlace")]
    public void DeletePlace(object sender, EventArgs e)
    {
      // ReSharper disable once UnusedVariable
      IPerson selectedPerson = (IPerson) WorkItem.RootWorkItem.State["SelectedPerson"];
      var dbManager = WorkItem.Services.Get<IDataService>();
      var selectedPlace = (IPlace) WorkItem.RootWorkItem.State["SelectedPlace"];
      if (selectedPlace != null && dbManager != null && !dbManager.IsDisposed)
      {
        InstrumentationTracer.TraceEvent(TraceEventType.Information, 2, "Places.DeletePlace", null);
        if (DialogResult.Yes ==
            MessageBox.Show(GlobalStrings.DeletePlaceQuestion + selectedPlace.Name.ToString() + "?",
                            GlobalStrings.DeletePlaceTitle,
                            MessageBoxButtons.YesNo, MessageBoxIcon.Question))
        {
          IList<object> reference = dbManager.Places.GetReferences(selectedPlace, false);
          if (reference != null && reference.Count > 0)
          {
            if (reference[0] is IFact)
            {
              var fact = reference[0] as IFact;

              var command = FTM.Data.Commands.Places.CommandCreators.PlacesCommandCreator.Create<CommandDeletePlace>(selectedPlace);
              try
              {
                // Clearing is done on the first referencing fact only. Other references are not
                // touched here.
                Facts.EditFactPlace(fact, null, _dbManager.Places, true);
                PlaceDeleted.Raise(this, (IPlace)null);
              }
              finally
              {
                command?.Dispose();
              }
            }
          }
          else
          {
            // Without references, the command wraps a direct Delete on the manager, and disposal
            // is guaranteed by finally.
            var command = FTM.Data.Commands.Places.CommandCreators.PlacesCommandCreator.Create<CommandDeletePlace>(selectedPlace);
            try
            {
              var deletedPlace = ((Manager2<PlaceID, IPlace, Place>)dbManager.Places).Delete(selectedPlace);
              PlaceDeleted.Raise(this, deletedPlace);
            }
            finally
            {
              command?.Dispose();
            }
          }
          // The selection is cleared whichever branch ran, including when the first reference was
          // not a fact and nothing changed.
          WorkItem.RootWorkItem.State["SelectedPlace"] = null;
        }
      }
    }

    [CommandHandler("IndexOfIndividuals")]
    public void CommandIndexOfIndividuals(object sender, EventArgs e)
    {
      // Without a data service, meaning no tree is open, the command does nothing.
      if (WorkItem.Services.Get<IDataService>() == null)
        return;
      InstrumentationTracer.TraceEvent(TraceEventType.Information, 1, "People.IndexOfIndividuals", null);
      // The find-person dialog runs as a child of the active work item and is seeded with the
      // selected person.
      var wi =
        ((WorkItemActivationService) WorkItem.Services.Get<IWorkItemActivationService>(true)).ActiveWorkItem.WorkItems.
          AddNew
          <ControlledWorkItem<FindPersonDialogController>>();
      var person = (IPerson) WorkItem.RootWorkItem.State["SelectedPerson"];
      wi.Controller.Person = person;
      wi.Run();
      // PersonSelected is raised only when the dialog ends with a person whose ID differs from the
      // previous selection, or with any person when none was selected.
      if (wi.Controller.Person != null && (person == null || person.ID != wi.Controller.Person.ID))
        PersonSelected.Raise(this, Tuple.Create(wi.Controller.Person, false));
    }
  }
}
