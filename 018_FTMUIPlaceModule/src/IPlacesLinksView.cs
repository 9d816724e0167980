namespace FTM.UI.PlaceModule
{
    using ProgramSettingsInfoChanged = FTM.UI.Common.ProgramSettingsInfoChanged;

    /// <summary>
    /// The selected place's panel: its name, location and the facts linked to it.
    /// </summary>
    public interface IPlacesLinksView
    {
        void EnableGetPointFromMap(bool enable);
        void PreferencesChanged(ProgramSettingsInfoChanged.SettingsChanged info);
        void ReceiveFocus();
        void RefreshLinksList();
        void SetLatLongFromMapClick(float? lat, float? lon);
        void ShowLoadingPicture(bool show);
    }
}
