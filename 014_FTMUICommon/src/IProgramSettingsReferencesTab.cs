namespace FTM.UI.Common
{
    public interface IProgramSettingsReferencesTab
    {
    }
}
