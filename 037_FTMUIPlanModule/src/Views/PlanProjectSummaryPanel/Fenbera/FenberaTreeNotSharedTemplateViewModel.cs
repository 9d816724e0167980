using System;
using System.Collections.Generic;
using FTM.Services;
using FTM.Shared.ViewModels;
using FTM.UI.Common.ProgramSettingsInfoChanged;
using FTM.WPFControls;
using Microsoft.Practices.CompositeUI;

namespace FTM.UI.PlanModule.Views.PlanProjectSummaryPanel.Fenbera
{
    /// <summary>
    /// A view model for the tree that is not shared (not linked to an online tree): it shows the
    /// online state only; there are no invitees and no media to report.
    /// </summary>
    public class FenberaTreeNotSharedTemplateViewModel : ViewModelBase, IFenberaSharingViewModel
    {
        private readonly IFenberaWidget _fenberaWidget;

        public FenberaTreeNotSharedTemplateViewModel(IFenberaWidget fenberaWidget, WorkItem workItem)
        {
            _fenberaWidget = fenberaWidget ?? throw new ArgumentNullException(nameof(fenberaWidget));
            WorkItem = workItem ?? throw new ArgumentNullException(nameof(workItem));
        }

        public SyncIconControl SyncIconControl { get; set; }

        public WorkItem WorkItem { get; }

        public SyncUIStates SyncState
        {
            get => Get<SyncUIStates>();
            private set => Set(value);
        }

        public void OnlineStateChanged(SyncUIStates syncUIStates)
        {
            SyncState = syncUIStates;
        }

        public void UpdateUIComponentsState()
        {
        }

        public void UpdateMediaStatus(int first, int second)
        {
        }

        public void UpdateMediaDetailsLink(string link, bool doSomething)
        {
        }

        public void PreferencesChanged(SettingsChanged settings)
        {
        }

        public void UpdateInvitePanel(List<TreeInvitee> invitees)
        {
        }

        public void HideMediaStatus()
        {
        }
    }
}
