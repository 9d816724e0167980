/*
 * Decodes a GIF stream with WPF's GifBitmapDecoder and exposes each frame as a BitmapFrameLite,
 * composited to the full logical-screen size by GifBitmapHelper. Encoders created for it are GIF
 * encoders.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows.Media.Imaging;

namespace FTM.Shared.Controls.ImageProcessing
{
    /// <summary>
    ///     Lightweight version of WPF <see cref="GifBitmapDecoder" />.
    /// </summary>
    public class GifBitmapDecoderLite : BitmapDecoderLite
    {
        private List<BitmapFrameLite> _frames;
        private GifBitmapDecoder _nativeGifBitmapDecoder;

        public override IReadOnlyCollection<BitmapFrameLite> Frames => _frames;

        protected override BitmapEncoderLite DoCreateNewEncoder()
        {
            return new GifBitmapEncoderLite();
        }

        protected override bool DoTryReadFrom(Stream fileStream, string fileExt)
        {
            // OnLoad loads all pixels while the decoder is created, and IgnoreImageCache bypasses
            // any existing cached image. The cast throws when the stream decodes as a format other
            // than GIF.
            SetDecoderData((GifBitmapDecoder) BitmapDecoder.Create(
                fileStream,
                BitmapCreateOptions.IgnoreImageCache,
                BitmapCacheOption.OnLoad));
            return true;
        }

        private void SetDecoderData(GifBitmapDecoder nativeGifDecoder)
        {
            var frames = new List<BitmapFrameLite>();
            // Enumerating the helper's lazy sequence here does all of the compositing now, before
            // the decoder's state is set.
            foreach (var frame in GifBitmapHelper.GetFullSizedFrameBitmaps(nativeGifDecoder))
            {
                frames.Add(new BitmapFrameLite(this, frame));
            }

            // Both fields are assigned only after every frame has been built.
            _nativeGifBitmapDecoder = nativeGifDecoder;
            _frames = frames;
        }
    }
}
