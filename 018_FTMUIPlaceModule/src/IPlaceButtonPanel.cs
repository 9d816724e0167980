namespace FTM.UI.PlaceModule
{
    using ProgramSettingsInfoChanged = FTM.UI.Common.ProgramSettingsInfoChanged;

    /// <summary>
    /// The places button panel reacts to settings changes.
    /// </summary>
    public interface IPlaceButtonPanel
    {
        void PreferencesChanged(ProgramSettingsInfoChanged.SettingsChanged info);
    }
}
