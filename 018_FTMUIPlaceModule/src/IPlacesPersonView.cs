using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PlaceModule
{
    using ProgramSettingsInfoChanged = FTM.UI.Common.ProgramSettingsInfoChanged;

    /// <summary>
    /// The person's card above the person's places: picture, life dates and relationship.
    /// </summary>
    public interface IPlacesPersonView
    {
        void PersonSelected(IPerson person);
        void PreferencesChanged(ProgramSettingsInfoChanged.SettingsChanged info);
        void RefreshPersonBioArea();
        void UpdateRelationship(string relationship);
    }
}
