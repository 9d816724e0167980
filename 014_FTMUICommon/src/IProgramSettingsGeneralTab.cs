namespace FTM.UI.Common
{
    public interface IProgramSettingsGeneralTab
    {
        void GeneralTabInit();

        void GeneralTabSave();
    }
}
