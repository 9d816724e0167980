/*
 * Presenter for the Fenbera panel. It forwards program-settings changes to its view on the UI
 * thread and supplies the widget model from the parent work item.
 */
using FTM.Shared;
using FTM.UI.Common;
using FTM.UI.PlanModule.Views.PlanProjectSummaryPanel.Fenbera;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.SmartClient.Library;

namespace FTM.UI.PlanModule.Views.PlanProjectSummaryPanel
{
  public class PlanProjectFenberaPresenter : Presenter<IPlanProjectFenberaPanel>
  {
    [EventSubscription("ProgramSettingsChanged", ThreadOption = ThreadOption.UserInterface)]
    public void OnProgramSettingsChanged(object sender, EventArgs<ProgramSettingsInfoChanged.SettingsChanged> e)
    {
      View.PreferencesChanged(e.Data);
    }

    public FenberaWidgetViewModel GetModel()
    {
      // The model is looked up by string key. The result is null when nothing is stored under the
      // key or the stored item has another type.
      return WorkItem.Parent.Items.Get("FenberaWidgetViewModel_Instance") as FenberaWidgetViewModel;
    }

  }
}
