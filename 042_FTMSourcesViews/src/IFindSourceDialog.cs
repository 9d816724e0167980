namespace FTM.Sources.Views
{
    /// <summary>
    /// The find-a-source dialog, driven by FindSourceDialogPresenter.
    /// </summary>
    public interface IFindSourceDialog
    {
    }
}
