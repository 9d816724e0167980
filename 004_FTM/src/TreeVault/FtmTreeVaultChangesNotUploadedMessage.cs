using System;
using FTM.Data;
using FTM.Shared;
using TaldaTor.Shared;

namespace FTM.TreeVault
{
    public class FtmTreeVaultChangesNotUploadedMessage : FtmTreeVaultBaseMessage, IFtmTreeVaultChangesNotUploadedMessage
    {
        private readonly Action _loginAction;

        /// <summary>
        /// Tells that the tree's changes wait for the user to sign in to the cloud backup.
        /// </summary>
        public FtmTreeVaultChangesNotUploadedMessage(ITreeVaultSettings settings, Action loginAction) : base(settings, GlobalStrings.TreeVaultChangesNotSavedMessage)
        {
            _loginAction = loginAction;
        }

        public void LoginAction()
        {
            // With no action assigned, calling LoginAction does nothing.
            _loginAction?.Invoke();
        }
    }
}
