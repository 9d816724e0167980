namespace FTM.UI.PlaceModule
{
    using ProgramSettingsInfoChanged = FTM.UI.Common.ProgramSettingsInfoChanged;

    /// <summary>
    /// The places tab's edit area: shows either the selected place's links or the selected person's places.
    /// </summary>
    public interface IPlacesCollectionEditNavView
    {
        void PreferencesChanged(ProgramSettingsInfoChanged.SettingsChanged info);
        void ShowLinksView();
        void ShowPersonView();
    }
}
