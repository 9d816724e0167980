/*
 * Callbacks into the UI to download, show online, remove, open and locate a member tree, to queue
 * work through UIBeginInvoke, and to refresh the download. RemoveTree and IsTreeNowOpen return a
 * bool, and GetTreeClientFilename returns a string.
 */
using FTM.Services;
using System;

namespace FTM.UI.PlanModule.Views.PlanNewProjectPanel.DownloadTreePanel.ViewModel
{
    /// <summary>
    /// Interface that implements call backs to the UI layer/
    /// </summary>
    public interface IDownloadTreeCallback
    {
        void DownloadTree(MemberTreeAttributes tree);
        void ShowOnlineTree(MemberTreeAttributes tree);
        bool RemoveTree(MemberTreeAttributes tree);
        void OpenTree(MemberTreeAttributes tree);
        string GetTreeClientFilename(MemberTreeAttributes tree);
        void UIBeginInvoke(Action action);
        void RefreshDownload();
        bool IsTreeNowOpen(MemberTreeAttributes tree);
    }
}
