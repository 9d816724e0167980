using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Media.Imaging;

namespace FTM.Shared.Controls.ImageProcessing
{
    /// <summary>
    ///     Represent a WPF bitmap frame read by a <see cref="BitmapDecoderLite" />.
    /// </summary>
    public class BitmapFrameLite
    {
        public BitmapFrameLite(BitmapDecoderLite decoder, BitmapSource bitmapSource)
        {
            if (bitmapSource == null)
            {
                throw new ArgumentNullException(nameof(bitmapSource));
            }

            Decoder = decoder;
            BitmapSource = bitmapSource;
        }

        public BitmapDecoderLite Decoder { get; }

        public BitmapSource BitmapSource { get; }
    }

    /// <summary>
    ///     Lightweight version of WPF <see cref="BitmapDecoder" />: the decoded frames, and the
    ///     encoder that writes the format that was read.
    /// </summary>
    public abstract class BitmapDecoderLite
    {
        /// <summary>
        /// Implementations may throw; TryReadFrom turns any exception into false.
        /// </summary>
        protected abstract bool DoTryReadFrom(Stream stream, string fileExt);

        /// <summary>
        /// Null when there is no lightweight encoder for the format that was read.
        /// </summary>
        protected abstract BitmapEncoderLite DoCreateNewEncoder();

        public abstract IReadOnlyCollection<BitmapFrameLite> Frames { get; }

        /// <summary>
        /// Tries the GIF decoder first, so animated GIFs keep their composed frames, then WPF's own
        /// decoders; returns the first decoder that reads the stream, or null.
        /// </summary>
        public static BitmapDecoderLite Create(Stream stream, string fileExt)
        {
            var decoderChoices = new List<Type>
            {
                typeof(GifBitmapDecoderLite),
                typeof(NativeBitmapDecoderLite)
            };

            foreach (var type in decoderChoices)
            {
                // Each attempt reads from the start of the stream.
                if (stream.CanSeek)
                {
                    stream.Seek(0, SeekOrigin.Begin);
                }

                BitmapDecoderLite decoder = (BitmapDecoderLite) Activator.CreateInstance(type);
                if (decoder.TryReadFrom(stream, fileExt))
                {
                    return decoder;
                }
            }

            return null;
        }

        public bool TryReadFrom(Stream stream, string fileExt)
        {
            try
            {
                return DoTryReadFrom(stream, fileExt);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// True when what was read is a JPEG, whose encoder is the JPEG one.
        /// </summary>
        public bool IsJpegStream()
        {
            return DoCreateNewEncoder() is JpegBitmapEncoderLite;
        }
    }

    /// <summary>
    ///     Decoder using WPF's own decoders (BMP, PNG, JPEG, TIFF, ICO, WMP).
    /// </summary>
    public sealed class NativeBitmapDecoderLite : BitmapDecoderLite
    {
        private List<BitmapFrameLite> _frames;
        private bool _isJpeg;

        public override IReadOnlyCollection<BitmapFrameLite> Frames => _frames;

        protected override BitmapEncoderLite DoCreateNewEncoder()
        {
            return _isJpeg ? new JpegBitmapEncoderLite() : null;
        }

        protected override bool DoTryReadFrom(Stream stream, string fileExt)
        {
            // OnLoad decodes every frame now, so the stream may be closed afterwards.
            var decoder = BitmapDecoder.Create(stream, BitmapCreateOptions.IgnoreImageCache, BitmapCacheOption.OnLoad);
            var frames = new List<BitmapFrameLite>();
            foreach (var frame in decoder.Frames)
            {
                frames.Add(new BitmapFrameLite(this, frame));
            }

            _isJpeg = decoder is JpegBitmapDecoder;
            _frames = frames;
            return frames.Count > 0;
        }
    }
}
