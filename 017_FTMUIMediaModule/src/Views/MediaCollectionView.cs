/*
 * Media version of the shared collection view. The injected presenter gets this view assigned as
 * its View, and the details action runs the work item's Media_ViewDetails command.
 */
using FTM.UI.Common;
using Microsoft.Practices.ObjectBuilder;
using Microsoft.Practices.SmartClient.Library;

namespace FTM.UI.MediaModule.Views
{
  internal class MediaCollectionView : CollectionView, IMediaCollectionView
  {
    private MediaCollectionViewPresenter _presenter;

    [CreateNew]
    public MediaCollectionViewPresenter Presenter
    {
      set { _presenter = value; _presenter.View = this; }
    }

    protected override void ViewDetails()
    {
      _presenter.WorkItem.Commands["Media_ViewDetails"].Execute();
    }
  }

  internal class MediaCollectionViewPresenter : Presenter<IMediaCollectionView>
  {
  }
}
