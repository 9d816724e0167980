// Stand-in for jp2lib, the JPEG 2000 reader that FTM.Shared.Controls' GdiJp2BitmapDecoderLite
// calls: only the members it calls. Reading JPEG 2000 is the library's whole work and
// System.Drawing has no codec for it, so no stream is decoded here: ImageFromFile answers null,
// which the decoder takes as "not read".
using System.Drawing;
using System.IO;

namespace jp2lib
{
    /// <summary>
    /// Builds the decoded picture as a System.Drawing image.
    /// </summary>
    public class GDIBitmapCreationStrategy
    {
        public static Image CastToImage(object image)
        {
            return image as Image;
        }
    }

    public static class ConvertJP2
    {
        /// <summary>
        /// The picture in the stream, made by the strategy, or null when it cannot be read.
        /// </summary>
        public static object ImageFromFile(Stream stream, GDIBitmapCreationStrategy strategy, string fileExt)
        {
            return null;
        }
    }
}
