

/*
 * Import panel controller: browse for a file, derive the destination path, then run the import,
 * which returns a string.
 */
namespace FTM.UI.PlanModule.Views.PlanNewProjectPanel.ImportFilePanel
{
    internal interface IImportFilePanelController
    {
        (string ImportedFilePath, bool IsOpened) BrowseForFile(string path2ImportingFile);
        string GetDestinationPath(string path2ImportingFile, string destinationTreePath);
        string Import(bool useInMemoryDatabase, string path2ImportingFile, string destinationTreePath, string destinationTreeName);
    }
}
