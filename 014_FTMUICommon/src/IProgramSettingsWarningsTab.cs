namespace FTM.UI.Common
{
    public interface IProgramSettingsWarningsTab
    {
    }
}
