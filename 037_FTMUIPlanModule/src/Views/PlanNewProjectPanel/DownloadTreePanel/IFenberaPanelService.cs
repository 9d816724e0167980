/*
 * Declares the services the download tree panel relies on, each acting on a MemberTreeAttributes
 * tree. It covers async download, opening, showing online, removal, open-state checks and the
 * client filename. It also gives a nullable connection state, events for connectivity, login and
 * file opening, and the sync manager and endpoint in use.
 */
using FTM.Connectivity;
using FTM.Services;
using FTM.Shared;
using FTM.Sync.Manager;
using System;
using System.Threading.Tasks;

namespace FTM.UI.PlanModule.Views.PlanNewProjectPanel.DownloadTreePanel
{


    public interface IFenberaPanelService
    {
        Task<bool> DownloadTree( MemberTreeAttributes tree);
        void ShowOnlineTree(MemberTreeAttributes tree);
        bool RemoveTree(MemberTreeAttributes tree);
        void OpenTree(MemberTreeAttributes tree);
        string GetTreeClientFilename(MemberTreeAttributes tree);
        bool IsTreeNowOpen(MemberTreeAttributes tree);
        ConnectionState? GetConnectionState();

        event EventHandler<ConnectionStateChangedEventArgs> ConnectivityChanged;
        event EventHandler<Shared.EventArgs<bool>> LoginStateChanged;
        event EventHandler<Shared.EventArgs<string>> OpeningFtmFile;
        SyncManager SyncManager { get; }
        Endpoint EndPoint { get; }
    }
}
