using TaldaTor.Shared.Interfaces;

namespace FTM.Sources.Views
{
    /// <summary>
    /// The master repository list: the repository it shows and the details shown for it.
    /// </summary>
    public interface IMasterRepositoryView
    {
        IRepository SelectedRepository { get; set; }

        void UpdateRepositoryInfo();
    }
}
