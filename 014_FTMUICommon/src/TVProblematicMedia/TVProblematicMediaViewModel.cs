using System.Collections.Generic;
using FTM.Shared.ViewModels;
using Microsoft.Practices.CompositeUI;
using TaldaTor.Shared;

namespace FTM.UI.Common.TVProblematicMedia.ViewModels
{
    /// <summary>
    /// The media the cloud copy refused (their ids), and whether the account may be upgraded to
    /// take larger media.
    /// </summary>
    public class TVProblematicMediaViewModel : ViewModelBase
    {
        private readonly MediaManager _mediaManager;
        private readonly WorkItem _workItem;

        public TVProblematicMediaViewModel(bool upgradeToExtra, MediaManager mediaManager, IList<long> errorMediaIds, WorkItem workItem)
        {
            UpgradeToExtra = upgradeToExtra;
            _mediaManager = mediaManager;
            ErrorMediaIds = errorMediaIds ?? new List<long>();
            _workItem = workItem;
        }

        public bool UpgradeToExtra { get; }

        public IList<long> ErrorMediaIds { get; }
    }
}
