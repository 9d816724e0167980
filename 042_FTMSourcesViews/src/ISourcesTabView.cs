using ProgramSettingsInfoChanged = FTM.UI.Common.ProgramSettingsInfoChanged;
using TaldaTor.Shared.Interfaces;

namespace FTM.Sources.Views
{
    /// <summary>
    /// The citations tab of a fact, driven by SourcesTabViewPresenter.
    /// </summary>
    public interface ISourcesTabView
    {
        void Enable(bool enable);

        /// <summary>
        /// Shows the citations of the fact; refresh reads them again from the tree.
        /// </summary>
        void DisplaySources(IFact fact, bool refresh);

        void SelectSource(ICitation source);

        void PreferencesChanged(ProgramSettingsInfoChanged.SettingsChanged info);
    }
}
