namespace FTM.UI.Common
{
    public interface IProgramSettingsDatesTab
    {
    }
}
