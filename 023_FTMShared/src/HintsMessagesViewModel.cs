/*
 * Declares the contracts for tree status messages: a layout, a message with a clickable link span,
 * and Tree Vault messages that can be suppressed and offer actions. The Tree Vault interfaces
 * build on one another, so a not-source-tree message also offers everything a no-source-tree
 * message does.
 */
using System;
using TaldaTor.Shared;

namespace FTM.Shared {
    public interface IFtmTreeStatusMessage {

        StatusMessageLayout Layout { get; }
    }

    public interface IFtmTreeStatusLinkMessage {

        string Message { get; }

        /// <summary>
        /// LinkStart and LinkLength mark the link inside Message as a character offset and a
        /// length.
        /// </summary>
        int LinkStart { get; }

        int LinkLength { get; }

        Action LinkAction { get; }
    }

    public interface IFtmTreeVaultBaseMessage {

        void DoNotShow();
    }

    public interface IFtmTreeVaultChangesNotUploadedMessage : IFtmTreeVaultBaseMessage {

        void LoginAction();
    }

    public interface IFtmTreeVaultNoSourceTreeMessage : IFtmTreeVaultBaseMessage {

        void CreateAntennaTreeAction();
    }

    public interface IFtmTreeVaultNotSourceTreeMessage : IFtmTreeVaultNoSourceTreeMessage {

        void OpenSourceTreeAction();
    }

    public interface IFtmUpgradeTreeVaultMediaPlanStatusMessage {

        Action LinkAction { get; }
    }
}
