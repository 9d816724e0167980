using FTM.Shared.ViewModels;
using TaldaTor.Shared;

namespace FTM.UI.Common.ProblematicMedia.ViewModels
{
    /// <summary>
    /// The media an online-tree sync could not send: the sync manager that holds them and the
    /// tree's media.
    /// </summary>
    public class ProblematicMediaViewModel : ViewModelBase
    {
        private readonly FTM.Sync.Manager.SyncManager _syncManager;
        private readonly MediaManager _mediaManager;

        public ProblematicMediaViewModel(FTM.Sync.Manager.SyncManager syncManager, MediaManager mediaManager)
        {
            _syncManager = syncManager;
            _mediaManager = mediaManager;
        }
    }
}
