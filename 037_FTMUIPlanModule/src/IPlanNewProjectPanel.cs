/*
 * Contract for the new-tree page: it opens each of the page's views and clears its forms. It also
 * reacts to changes in the tree, login, connection, preferences and sync state.
 */
using System;

namespace FTM.UI.PlanModule
{
    using FTM.Connectivity;
    using System.Windows.Forms;
    using Constants;
    using FTM.UI.Common.ProgramSettingsInfoChanged;
    using FTM.Shared;

    public interface IPlanNewProjectPanel
    {
        void ClearForms();
        void OpenNewTreeView();
        /// <summary>
        /// One overload takes a flag that decides whether browsing starts at once, and the other
        /// opens the view with a given file name.
        /// </summary>
        void OpenImportView(bool launchBrowse);
        void OpenImportView(string filename);
        void OpenCloudSyncView();
        void MRUChanged();
        void OpenDownloadView();
        void OpenFamilySearchView();
        void OpenGedzView();
        void ConnectionStateChanged(ConnectionState cs);
        void LoginStateChanged(bool isUserLoggedIn);
        void PreferencesChanged(SettingsChanged info);
        void DownloadFromFenbera();
        string TreeName { set; }
        void FtmDatabaseOpened();
        void FtmDatabaseClosed();
        void HandleSyncComplete(EventArgs<FtmSyncState> args);
    }
}
