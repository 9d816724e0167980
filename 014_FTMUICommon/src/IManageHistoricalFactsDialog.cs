namespace FTM.UI.Common
{
    public interface IManageHistoricalFactsDialog
    {
    }
}
