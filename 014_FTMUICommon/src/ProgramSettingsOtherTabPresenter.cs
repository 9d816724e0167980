using Microsoft.Practices.SmartClient.Library;

namespace FTM.UI.Common
{
    public class ProgramSettingsOtherTabPresenter : Presenter<IProgramSettingsOtherTab>
    {
    }
}
