using FTM.UI.Common.ProgramSettingsInfoChanged;
using TaldaTor.Shared;

namespace FTM.UI.Common
{
    public interface IPeopleMiniNavView
    {
        void PreferencesChanged(SettingsChanged info);

        void Update(FamilyInfo family);
    }
}
