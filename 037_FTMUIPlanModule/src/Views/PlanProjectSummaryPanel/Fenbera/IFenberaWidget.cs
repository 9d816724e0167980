/*
 * Fenbera summary widget contract. It answers queries on sync availability and state, last change
 * dates, privacy, invitees and read-only status. It also offers actions to show options, unlink,
 * navigate, invite, download incrementally and log out.
 */
using System;
using System.Collections.Generic;
using FTM.Services;
using FTM.Shared;

namespace FTM.UI.PlanModule.Views.PlanProjectSummaryPanel.Fenbera
{
    public interface IFenberaWidget
    {
        bool IsSyncAvailable { get; }
        /// <summary>
        /// Indicates whether sync is already running
        ///  </summary>
        bool SyncIsInProgress { get; }
        FtmSyncState CurrentSyncState { get; }

        DateTime? GetOnlineTreeModificationDate(FtmSyncState syncState);
        /// <summary>
        /// Returns only a bool for the given sync state, not a change record.
        /// </summary>
        bool GetLastAtmChange(FtmSyncState syncState);
        DateTime GetLastFtmChange();
        void ShowSyncOptions();

        void UnlinkTree();
        void NavigateToTreePrivacy();
        void NavigateToOnlineTree();
        void ShowInviteManager();
        bool IsPrivatized();
        List<TreeInvitee> GetInvitees();
        void ShowSyncIsInvalid();
        void DoIncrementalSyncDownload();
        void CheckOnlieStateChanged();
        void Logout();
        bool IsReadOnly();
    }
}
