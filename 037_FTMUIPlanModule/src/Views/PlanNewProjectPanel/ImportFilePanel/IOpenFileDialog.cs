namespace FTM.UI.PlanModule.Views.PlanNewProjectPanel.ImportFilePanel
{
    /// <summary>
    /// The file chooser the import panel browses with; ShowDialog is true when a file was chosen.
    /// </summary>
    public interface IOpenFileDialog
    {
        string FileName { get; set; }
        string InitialDirectory { get; set; }
        string Filter { get; set; }
        string Title { get; set; }
        bool RestoreDirectory { get; set; }
        bool ShowDialog();
    }
}
