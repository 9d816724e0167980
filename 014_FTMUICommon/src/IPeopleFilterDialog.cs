namespace FTM.UI.Common
{
    public interface IPeopleFilterDialog
    {
    }
}
