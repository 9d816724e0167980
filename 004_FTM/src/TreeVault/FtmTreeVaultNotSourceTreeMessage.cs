/*
 * Adds a second callback, for opening the source tree, to the no-source-tree message. It passes
 * its own text to the protected base constructor, so the message offers both the create and open
 * actions.
 */
using System;
using System.Windows.Forms;
using FTM.Shared;
using TaldaTor.Shared;

namespace FTM.TreeVault
{
    public class FtmTreeVaultNotSourceTreeMessage : FtmTreeVaultNoSourceTreeMessage, IFtmTreeVaultNotSourceTreeMessage
    {
        private readonly Action _openSourceTreeAction;

        public FtmTreeVaultNotSourceTreeMessage(ITreeVaultSettings settings, Action createAntennaTreeAction, Action openSourceTreeAction) : base(settings, GlobalStrings.ToUseTheConnectWorkspacePleaseOpenYourSourceTreeOrCreateANewAntennaTree, createAntennaTreeAction)
        {
            _openSourceTreeAction = openSourceTreeAction;
        }

        public void OpenSourceTreeAction()
        {
            // If the callback is null, the call does nothing.
            _openSourceTreeAction?.Invoke();
        }
    }
}
