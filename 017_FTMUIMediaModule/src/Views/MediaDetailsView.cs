using FTM.UI.Common;
using Microsoft.Practices.ObjectBuilder;
using Microsoft.Practices.SmartClient.Library;

namespace FTM.UI.MediaModule.Views
{
  /// <summary>
  /// The media workspace's details layout: the viewer in the centre, the notes and links below,
  /// the media details on the right.
  /// </summary>
  internal class MediaDetailsView : DetailsView, IMediaDetailsView
  {
    private MediaDetailsViewPresenter _presenter;

    [CreateNew]
    public MediaDetailsViewPresenter Presenter
    {
      set { _presenter = value; _presenter.View = this; }
    }

    protected override void ViewCollection()
    {
      // The collection layout is opened through the workspace's command.
      _presenter.WorkItem.Commands["Media_View"].Execute();
    }
  }

  /// <summary>
  /// The media workspace's details view: the one its presenter drives.
  /// </summary>
  public interface IMediaDetailsView
  {
  }

  internal class MediaDetailsViewPresenter : Presenter<IMediaDetailsView>
  {
  }
}
