namespace FTM.UI.Common
{
    /// <summary>
    /// A dialog that searches the tree through FindAndReplaceDialogPresenter.
    /// </summary>
    public interface IFindAndReplaceDialog
    {
    }
}
