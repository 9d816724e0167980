using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using FTM.Shared;
using FTM.Shared.Helpers;
using FTM.Shared.Services;
using FTM.UI.Common.Services;
using FTM.UI.Common.TreeVault;
using Microsoft.Practices.CompositeUI;
using Sync.JALTALOR.Utils;
using Sync.SMK.Utils;
using SMK = Sync.SMK;
using CodeEnum = Sync.SMK.SydeNor.Model.Error.CodeEnum;

namespace FTM.TreeVault
{
    /// <summary>
    /// Tells the user why the tree's upload or sync to the cloud failed. An account locked by its
    /// next of kin is signed out; a refused tree (FORBIDDEN) is an ended subscription, or else a
    /// full account whose tree the user may replace, after which the upload is repeated; any other
    /// error goes to the client's user message adapter.
    /// </summary>
    internal class TreeVaultExceptionHandler
    {
        public class ProcessResult
        {
            /// <summary>
            /// The cause is gone (the account's tree was replaced): the upload may run again.
            /// </summary>
            public bool NeedRepeat { get; set; }
        }

        private readonly WorkItem _workItem;
        private readonly Func<Task<bool>> _replaceTree;
        private readonly ExpirationHandler _expirationHandler;

        public TreeVaultExceptionHandler(WorkItem workItem, Func<Task<bool>> replaceTree, ExpirationHandler expirationHandler)
        {
            _workItem = workItem;
            _replaceTree = replaceTree;
            _expirationHandler = expirationHandler;
        }

        public async Task<ProcessResult> ProcessTreeVaultException(Exception ex, string syncId)
        {
            var result = new ProcessResult();
            if (ex is OperationCanceledException)
            {
                return result;
            }

            var messageBoxService = _workItem.Services.Get<IFTMMessageBoxService>();
            if (ex.HasErrorCode(CodeEnum.L2300150))
            {
                GetLockedByNokDialog(messageBoxService).ShowDialog();
                var cloudSyncService = _workItem.Services.Get<SMK.ICloudSyncService>();
                if (cloudSyncService != null)
                {
                    await cloudSyncService.SSOLogoutAsync(CancellationToken.None);
                }
            }
            else if (ex.HasErrorCode(CodeEnum.FORBIDDEN))
            {
                var expired = await _expirationHandler.CheckTreeVaultIsExpired(LastCheckExpirationPolicy.ForceUpdate, CancellationToken.None, true);
                if (expired == false && messageBoxService.ShowReplaceDialog())
                {
                    result.NeedRepeat = await _replaceTree();
                }
            }
            else
            {
                ExceptionToUserMessageAdapter.Process(ex);
            }

            return result;
        }

        /// <summary>
        /// The account's next of kin has taken it over: the user can't use it any more.
        /// </summary>
        public static IMessageBox GetLockedByNokDialog(IFTMMessageBoxService messageBoxService)
        {
            var closeButton = MessageBoxPredefinedButtonInfoFactory.CreateClose();
            return messageBoxService.CreateStandardDialog(GlobalStrings.TreeVaultAccountManagerNOKTitle,
                GlobalStrings.UserHasBeenLockedByNOKMessage,
                null,
                MessageBoxService.Image.TreeVaultAlert,
                new[] { closeButton },
                closeButton, Process.GetCurrentProcess().MainWindowHandle);
        }
    }
}
