/*
 * Declares what the FamilySearch panel needs from its host. It offers async lookups of the tree
 * name (with a result flag, person id, name and path) and of a person's name by id, plus message
 * boxes, tree download, file browsing and deletion. It also exposes connection state and events
 * for connectivity, settings, file opening, form clearing, login and database opening. Being
 * internal, it is visible only within this assembly.
 */
using FTM.Connectivity;
using FTM.Shared;
using FTM.Shared.Controls.ResearchService;
using FTM.UI.Common.ProgramSettingsInfoChanged;
using System;
using System.Threading.Tasks;

namespace FTM.UI.PlanModule.Views.PlanNewProjectPanel.FamilySearchPanel
{
    internal interface IFamilySearchPanelService
    {
        Task<(bool result, string personID, string personName, string path)> GetFamilySearchTreeName();
        Task<string> GetFSPersonName(string fsId);
        IFamilySearchServices FamilySearchServices { get; }
        void ShowOkMessageBox(string text, string caption);
        bool ShowOkCancelMessageBox(string text, string caption);
        void DownloadTree(FsTreeDownloadArgs args);
        string OpenFileBrowserDialog();
        void DoDeleteFtmFile(string filePath);
        event EventHandler<ConnectionStateChangedEventArgs> ConnectivityChanged;
        event EventHandler<Shared.EventArgs<SettingsChanged>> ProgramSettingsChanged;
        event EventHandler<Shared.EventArgs<Tuple<string,bool>>> OpenFtmFile;
        event EventHandler ClearForms;
        event EventHandler<Shared.EventArgs<bool>> LoginStateChanged;
        event EventHandler<Shared.EventArgs<string>> FtmDatabaseOpened;
        bool IsConnected { get;  }
    }
}
