using System.Drawing;
using TaldaTor.Shared.Interfaces;

namespace FTM.Media.Views.Slideshow
{
    /// <summary>
    /// A picture of the slide show: the tree's media, its place in the show and the thumbnail shown
    /// (marked when the file is missing).
    /// </summary>
    public class SlideshowMedia
    {
        public SlideshowMedia(IMedia original, int order)
        {
            Original = original;
            Order = order;
            Thumbnail = original.Thumbnail;
        }

        public IMedia Original { get; }
        public int Order { get; }
        public Image Thumbnail { get; set; }
    }
}
