namespace FTM.UI.PlanModule.Views.PlanNewProjectPanel.ImportFilePanel
{
    /// <summary>
    /// The folder chooser for the new tree's destination; ShowDialog is true when a folder was chosen.
    /// </summary>
    public interface IFolderBrowserDialog
    {
        string SelectedPath { get; set; }
        bool ShowDialog();
    }
}
