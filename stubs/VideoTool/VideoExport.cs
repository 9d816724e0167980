// Stand-in for VideoTool's VideoExport, the video encoder the media module's MediaEncoder calls
// (slide-show movie export): only the members it calls. Decoding and encoding are the library's
// codecs; this stand-in has none: a media source never loads (no length is read), and an export
// takes the movie's settings and frames and writes no movie file.
using System.Drawing;

namespace VideoTool
{
    public class VideoExport
    {
        public void InitializeMediaInfo()
        {
        }

        public void OpenMedia(string fileName)
        {
        }

        /// <summary>
        /// False: no decoder reads the source.
        /// </summary>
        public bool WaitForSourceLoaded()
        {
            return false;
        }

        /// <summary>
        /// The source's length in 100-nanosecond units: none is read.
        /// </summary>
        public long GetSourceDuration()
        {
            return 0;
        }

        public void PrepareVideoExport(string outputFile, uint width, uint height, uint framesPerSecond)
        {
        }

        public void AddSound(string fileName, long start, long length, bool loop)
        {
        }

        public void InitializeVideoExport(bool highQuality)
        {
        }

        public void WriteImage32bppARGB(Bitmap image)
        {
        }

        public void FinalizeVideoExport()
        {
        }
    }
}
