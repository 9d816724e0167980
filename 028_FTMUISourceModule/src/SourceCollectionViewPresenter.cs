using Microsoft.Practices.SmartClient.Library;

namespace FTM.UI.SourceModule
{
    public class SourceCollectionViewPresenter : Presenter<ISourceCollectionView>
    {
    }
}
