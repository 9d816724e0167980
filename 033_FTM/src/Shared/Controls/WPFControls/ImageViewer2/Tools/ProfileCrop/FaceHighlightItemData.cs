using System.Windows;

namespace FTM.Shared.Controls.WPFControls.ImageViewer2.Tools.ProfileCrop
{
    /// <summary>
    /// A face found on the image, as the area the profile-crop tool highlights (in the image's pixels).
    /// </summary>
    public class FaceHighlightItemData
    {
        public Rect Rect { get; private set; }

        public FaceHighlightItemData(Rect rect)
        {
            Rect = rect;
        }
    }
}
