/*
 * A cloud tree status message that carries a callback for creating a tree. The public constructor
 * uses a fixed text, while the protected one lets subclasses supply their own text and keep the
 * same callback.
 */
using System;
using FTM.Data;
using FTM.Shared;

namespace FTM.TreeVault
{
    public class FtmTreeVaultNoSourceTreeMessage : FtmTreeVaultBaseMessage, IFtmTreeVaultNoSourceTreeMessage
    {
        private readonly Action _createAntennaTreeAction;

        protected FtmTreeVaultNoSourceTreeMessage(TaldaTor.Shared.ITreeVaultSettings settings, string message, Action createAntennaTreeAction) : base(settings, message)
        {
            _createAntennaTreeAction = createAntennaTreeAction;
        }

        public FtmTreeVaultNoSourceTreeMessage(TaldaTor.Shared.ITreeVaultSettings settings, Action createAntennaTreeAction) : base(settings, GlobalStrings.ToUseTheConnectWorkspacePleaseCreateAnAntennaTree)
        {
            _createAntennaTreeAction = createAntennaTreeAction;
        }

        public void CreateAntennaTreeAction()
        {
            // If the callback is null, the call does nothing.
            _createAntennaTreeAction?.Invoke();
        }
    }
}
