using FTM.UI.Common.ProgramSettingsInfoChanged;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.SourceModule
{
    /// <summary>
    /// The people and places a source is linked to, driven by SourcesPeoplePlaceViewPresenter.
    /// </summary>
    public interface ISourcesPeoplePlaceView
    {
        /// <summary>
        /// Reads the links of the selected source again.
        /// </summary>
        void RefreshLinksList();

        /// <summary>
        /// Redraws the list as it is.
        /// </summary>
        void InvalidateLinksList();

        void ShowLoadingMessage();

        void SelectPerson(IPerson person);

        void PreferencesChanged(SettingsChanged info);
    }
}
