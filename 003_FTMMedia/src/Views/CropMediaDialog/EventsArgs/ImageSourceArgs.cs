using FTM.Shared.Controls.WPFControls.ImageViewer2.Tools.ProfileCrop;
using System.Collections.Generic;
using System.Windows.Media;

namespace FTM.Media.Views.CropMediaDialog.EventsArgs
{
    ///<summary>
    /// Represents information about loaded image
    ///</summary>
    public class ImageSourceArgs : System.EventArgs
    {
        /// <summary>
        ///   Gets loaded image source
        /// </summary>
        public ImageSource Source { get; private set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="source">image source</param>
        public ImageSourceArgs(ImageSource source)
        {
            // May be null, because the loader raises the event with whatever bitmap it produced,
            // including none.
            Source = source;
        }
    }

    ///<summary>
    /// Represents information about cropping on loaded image
    ///</summary>
    public class CropImageSourceArgs : ImageSourceArgs
    {
        /// <summary>
        ///  Gets a value indicating the size of the original image or cached file is changed
        /// </summary>
        public bool IsImageSizeChanged { get; private set; }

        /// <summary>
        ///  Gets a value indicating original image is changed
        /// </summary>
        public bool IsOriginalImage { get; private set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="source">image source</param>
        public CropImageSourceArgs(ImageSource source, bool isOriginalImage, bool isImageSizeChanged) 
            : base(source)
        {
            // Copied from the model when the event is raised. IsOriginalImage is true when the
            // loaded path is the original file, and false for the cached crop.
            IsImageSizeChanged = isImageSizeChanged;
            IsOriginalImage = isOriginalImage;
        }
    }

    /// <summary>
    /// Represents information for faces detection  
    /// </summary>
    public class CropRectangleArgs : System.EventArgs
    {
        /// <summary>
        /// Gets rect info to create face rectangle
        /// </summary>
        public IEnumerable<FaceHighlightItemData> DetectedFaces { get; private set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="rects">initialize Ocured faces rects</param>
        public CropRectangleArgs(IEnumerable<FaceHighlightItemData> rects)
        {
            // Holds the list built by detection. From the loader it is empty when no face was
            // found and never null.
            DetectedFaces = rects;
        }
    }
}
