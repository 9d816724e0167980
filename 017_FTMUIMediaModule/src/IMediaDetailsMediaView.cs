/*
 * A details view that shows a media item's caption and object and takes focus.
 */
namespace FTM.UI.MediaModule
{
  using TaldaTor.Shared.Interfaces;

  public interface IMediaDetailsMediaView
  {
    void DisplayImageCaption(IMedia media);
    void DisplayMediaObject(IMedia media);
    void ReceiveFocus();
  }
}
