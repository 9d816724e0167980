using System.Drawing;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PlaceModule
{
    using ProgramSettingsInfoChanged = FTM.UI.Common.ProgramSettingsInfoChanged;

    /// <summary>
    /// The selected person's panel: the places of that person's (and relatives') facts.
    /// </summary>
    public interface IPlacesPersonFactsView
    {
        void GetSelectedPeopleAndFacts(out SelectedPersonFactEventArgs peopleFactArgs, out Color[] colors);
        void PreferencesChanged(ProgramSettingsInfoChanged.SettingsChanged info);
        void ReceiveFocus();
        void RefreshLinksList();
        void SelectPersonFromList(PersonID personID);
    }
}
