/*
 * An error status message whose text contains a clickable span that runs LinkAction. It reports
 * the LinkLabel layout and marks itself as not stoppable through CanBeStoppedShowing.
 */
using System;
using FTM.Data;
using FTM.Shared;

namespace FTM.TreeVault
{
    public class FtmTreeVaultLinkStatusMessage : FtmStatusMessage, IFtmTreeStatusMessage, IFtmTreeStatusLinkMessage
    {
        public FtmTreeVaultLinkStatusMessage(string text, int linkStart, int linkLength, Action linkAction) : base(FtmStatusType.IsError, string.Empty, text, showOccurrenceCount: true)
        {
            LinkAction = linkAction;
            // LinkStart and LinkLength are stored as given; nothing here checks that the span lies
            // inside the text.
            LinkStart = linkStart;
            LinkLength = linkLength;
            CanBeStoppedShowing = false;
        }

        public int LinkStart { get; }
        public int LinkLength { get; }
        public Action LinkAction { get; }

        StatusMessageLayout IFtmTreeStatusMessage.Layout => StatusMessageLayout.LinkLabel;

        /// <summary>
        /// The explicit interface member hands out the base Message so link consumers see the same
        /// text.
        /// </summary>
        string IFtmTreeStatusLinkMessage.Message => Message;
    }
}
