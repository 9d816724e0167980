namespace FTM.UI.PublishModule.Views.Dialogs
{
    /// <summary>
    /// Interface for the Standard pedigree layout option page, in support of shared page code in SelectPersonsPage
    /// </summary>
    public interface IStandardPedigreeLayout
    {
        /// <summary>
        /// Notifies the page that the number of columns may have changed and the layout should be updated to allow for
        /// that possibility
        /// </summary>
        void NotifyColumnChange();
    }
}
