using FTM.Media;

namespace FTM.UI.PlanModule.Views.PlanNewProjectPanel.ImportFilePanel
{
    /// <summary>
    /// Internal import contract; BrowseForFile returns the chosen file together with a success
    /// flag.
    /// </summary>
    internal interface IImportFilePanelController
    {
        (string selectedFile, bool result) BrowseForFile(string path2ImportingFile);
        string GetDestinationPath(string path2ImportingFile, string destinationTreePath);
        string Import(bool useInMemoryDatabase, string path2ImportingFile, string destinationTreePath, string destinationTreeName);
    }
}
