using System.Drawing;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.Common
{
    public interface IThumbnailView
    {
        void UpdatePersonMedia(IMedia media);

        void UpdatePersonPhoto(Image photo);
    }
}
