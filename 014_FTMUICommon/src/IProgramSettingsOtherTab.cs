namespace FTM.UI.Common
{
    public interface IProgramSettingsOtherTab
    {
        void GeneralTabInit();
    }
}
