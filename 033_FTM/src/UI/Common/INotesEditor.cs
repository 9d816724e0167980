namespace FTM.UI.Common
{
    /// <summary>
    /// The notes editor as its presenter sees it: told when the program settings change, so it can
    /// recolour and follow the read-only state of the tree.
    /// </summary>
    public interface INotesEditor
    {
        void PreferencesChanged(ProgramSettingsInfoChanged.SettingsChanged info);
    }
}
