namespace FTM.UI.Common
{
    public interface IPeopleCollectionEditFactsSelectFactsDialog
    {
    }
}
