using System.Collections.Generic;
using System.IO;
using System.Windows.Media.Imaging;

namespace FTM.Shared.Controls.ImageProcessing
{
    /// <summary>
    ///     Lightweight version of WPF <see cref="BitmapEncoder" />: frames are collected, and
    ///     written with a fresh WPF encoder on Save.
    /// </summary>
    public abstract class BitmapEncoderLite
    {
        public IList<BitmapFrameLite> Frames { get; } = new List<BitmapFrameLite>();

        protected abstract BitmapEncoder CreateNativeEncoder();

        public void Save(Stream stream)
        {
            var encoder = CreateNativeEncoder();
            foreach (var frame in Frames)
            {
                encoder.Frames.Add(BitmapFrame.Create(frame.BitmapSource));
            }

            encoder.Save(stream);
        }
    }

    public class JpegBitmapEncoderLite : BitmapEncoderLite
    {
        protected override BitmapEncoder CreateNativeEncoder()
        {
            return new JpegBitmapEncoder();
        }
    }

    public class GifBitmapEncoderLite : BitmapEncoderLite
    {
        protected override BitmapEncoder CreateNativeEncoder()
        {
            return new GifBitmapEncoder();
        }
    }
}
