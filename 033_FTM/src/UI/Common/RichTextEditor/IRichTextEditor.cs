namespace FTM.UI.Common.RichTextEditor
{
    /// <summary>
    /// The rich-text editor as its presenter sees it: told when the program settings change.
    /// </summary>
    public interface IRichTextEditor
    {
        void PreferencesChanged(ProgramSettingsInfoChanged.SettingsChanged info);
    }
}
