/*
 * An info-level status message with a fixed upgrade text and an action, stored unchanged, that the
 * caller can run from the message.
 */
using System;
using FTM.Data;
using FTM.Shared;
using TaldaTor.Shared;

namespace FTM.TreeVault
{
    public class FtmUpgradeTreeVaultMediaPlanStatusMessage : FtmStatusMessage, IFtmUpgradeTreeVaultMediaPlanStatusMessage
    {
        public FtmUpgradeTreeVaultMediaPlanStatusMessage(Action linkAction) : base(FtmStatusType.IsInfo, string.Empty, GlobalStrings.UpgradeStatusMessageText, showOccurrenceCount: true)
        {
            LinkAction = linkAction;
        }

        public Action LinkAction { get; }
    }
}
