/*
 * Presenter for the TreeVault panel. It relays program-settings changes to the view on the UI
 * thread and fetches the widget model stored in the parent work item under a fixed key.
 */
using FTM.Shared;
using FTM.Shared.Controls.WPFUtils;
using FTM.UI.Common;
using FTM.UI.PlanModule.Views.PlanProjectSummaryPanel.TreeVault;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.ObjectBuilder;
using Microsoft.Practices.SmartClient.Library;
using System;

namespace FTM.UI.PlanModule.Views.PlanProjectSummaryPanel
{
  public class PlanProjectTreeVaultPresenter : Presenter<IPlanProjectTreeVaultPanel>
  {
    [EventSubscription("ProgramSettingsChanged", ThreadOption = ThreadOption.UserInterface)]
    public void OnProgramSettingsChanged(object sender, EventArgs<ProgramSettingsInfoChanged.SettingsChanged> e)
    {
      View.PreferencesChanged(e.Data);
    }

    public TreeVaultWidgetViewModel GetModel()
    {
      // This returns null if the key is absent or the stored item is not a
      // TreeVaultWidgetViewModel.
      return WorkItem.Parent.Items.Get("TreeVaultWidgetViewModel_Instance") as TreeVaultWidgetViewModel;
    }

    /// <summary>
    /// This is true only when the connection manager reports Online and the root command
    /// SmkCloudCreateBackup is Enabled. The connection check runs first and short-circuits the
    /// command check.
    /// </summary>
    private bool CanBackupNow()
    {
      return WorkItem.Services.Get<Connectivity.IConnectionManager>().ConnectionState == Connectivity.ConnectionState.Online
        && WorkItem.RootWorkItem.Commands["SmkCloudCreateBackup"].Status == Microsoft.Practices.CompositeUI.Commands.CommandStatus.Enabled;
    }

  }
}
