using System.Collections.Generic;
using System.Linq;
using FTM.Data;
using FTM.UI.Common.Services;
using FTM.UI.Common.TreeVaultInviteGuest.ViewModels;
using Microsoft.Practices.CompositeUI;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.TreeSharingModule.Controls.StatsPopup
{
    /// <summary>
    /// What the guest stats read: the sharing service's guests (none without the service) and the
    /// open tree.
    /// </summary>
    public abstract class GuestStatsBase
    {
        protected GuestStatsBase(WorkItem workItem)
        {
            var sharing = workItem?.RootWorkItem.Services.Get<ITreeVaultSharingBaseService>() as ITreeVaultSharingService;
            GuestRecords = sharing?.Guests?.ToList() ?? new List<PersonViewModel>();
            DataManager = workItem?.Services.Get<IDataService>() as DataManager;
        }

        protected IList<PersonViewModel> GuestRecords { get; }

        protected DataManager DataManager { get; }
    }
}
