namespace FTM.UI.SourceModule
{
    /// <summary>
    /// The sources workspace: the collection view its presenter drives.
    /// </summary>
    public interface ISourceCollectionView
    {
    }
}
