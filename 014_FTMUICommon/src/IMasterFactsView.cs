namespace FTM.UI.Common
{
    public interface IMasterFactsView
    {
    }
}
