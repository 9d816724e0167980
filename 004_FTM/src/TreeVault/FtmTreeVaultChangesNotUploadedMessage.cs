using System;
using FTM.Data;
using FTM.Shared;
using TaldaTor.Shared;

namespace FTM.TreeVault
{
    public class FtmTreeVaultChangesNotUploadedMessage : FtmTreeVaultBaseMessage, IFtmTreeVaultChangesNotUploadedMessage
    {
        private readonly Action _loginAction;
        public void LoginAction()
        {
            // With no action assigned, calling LoginAction does nothing.
            _loginAction?.Invoke();
        }
    }
}
