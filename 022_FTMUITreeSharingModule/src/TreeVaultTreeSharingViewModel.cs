using System;
using System.Reflection;
using System.Threading;
using FTM.Shared.ViewModels;
using Microsoft.Practices.CompositeUI;
using Sync.SMK;

namespace FTM.UI.TreeSharingModule
{
    /// <summary>
    /// Base of the tree sharing dialogs' view models, the scripting objects of the hosted sharing
    /// pages: the application version and the session token the pages ask for. A token refresh
    /// the page asks for ends with window.tokenIsReady raised through InvokeScriptReqested (not
    /// raised when the refresh fails), as the Invitations tab does.
    /// </summary>
    public abstract class TreeVaultTreeSharingViewModel : BaseViewModelWithDispatcher
    {
        private readonly ICloudSyncManagementService _cloudSyncManagementService;

        public event EventHandler<InvokeScriptEventArgs> InvokeScriptReqested;

        protected TreeVaultTreeSharingViewModel(WorkItem workItem)
        {
            _cloudSyncManagementService = workItem?.Services.Get<ICloudSyncManagementService>();
        }

        public string GetAppVersion()
        {
            return Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }

        public string GetToken()
        {
            return _cloudSyncManagementService?.GetToken();
        }

        public async void NeedRefreshToken()
        {
            if (_cloudSyncManagementService == null)
                return;

            try
            {
                await _cloudSyncManagementService.UpdateSessionToken(default(CancellationToken));
            }
            catch
            {
                return;
            }

            Execute(() => InvokeScriptReqested?.Invoke(this, new InvokeScriptEventArgs { ScriptName = "window.tokenIsReady" }));
        }
    }
}
