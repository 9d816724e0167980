/*
 * Fenbera sharing view model contract. Callers push online state, two media counts, a details
 * link, settings changes and invitee lists into it, and it holds a settable SyncIconControl and a
 * WorkItem.
 */
using System.Collections.Generic;
using FTM.Services;
using FTM.UI.Common.ProgramSettingsInfoChanged;
using Microsoft.Practices.CompositeUI;
using FTM.WPFControls;

namespace FTM.UI.PlanModule.Views.PlanProjectSummaryPanel.Fenbera
{
    public interface IFenberaSharingViewModel
    {
        void OnlineStateChanged(SyncUIStates syncUIStates);
        void UpdateUIComponentsState();
        void UpdateMediaStatus(int first, int second);
        void UpdateMediaDetailsLink(string link, bool doSomething);
        void PreferencesChanged(SettingsChanged settings);
        void UpdateInvitePanel(List<TreeInvitee> invitees);
        void HideMediaStatus();
        SyncIconControl SyncIconControl { get; set; }
        WorkItem WorkItem { get; }
    }
}
