/*
 * Decodes an image stream into GDI+ bitmaps by trying decoder types in a fixed order:
 * System.Drawing first, then jp2lib. Create rewinds a seekable stream before each attempt and
 * returns the first decoder whose TryReadFrom succeeds, or null. TryReadFrom turns any exception
 * from a decoder's DoTryReadFrom into false, so a failed attempt just moves on to the next type. A
 * successful decoder exposes its result as frames, each holding its own copy of the decoded bitmap
 * with the property items carried over.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using FTM.Shared.Controls.ImageProcessing.BitmapCodecsLite;
using jp2lib;

namespace FTM.Shared.Controls.ImageProcessing
{
    /// <summary>
    ///     Represent an Gdi+ bitmap frame.
    /// </summary>
    public class GdiBitmapFrameLite
    {
        public GdiBitmapFrameLite(GdiBitmapDecoderLite decoder, Bitmap bitmap)
        {
            if (bitmap == null)
            {
                throw new ArgumentNullException(nameof(bitmap));
            }

            Decoder = decoder;
            // Copies the pixels into a new bitmap of the same size, so the frame stays valid after
            // the source is disposed (the native decoder disposes its Image when its using block
            // ends); the loop below copies the property items onto the new bitmap.
            Bitmap = new Bitmap(bitmap, bitmap.Width, bitmap.Height);
            if (bitmap.PropertyItems?.Length > 0)
            {
                foreach (var item in bitmap.PropertyItems)
                {
                    Bitmap.SetPropertyItem(item);
                }
            }
        }

        public GdiBitmapDecoderLite Decoder { get; }

        public Bitmap Bitmap { get; private set; }
    }

    /// <summary>
    ///     Basic class repreenting a lightweight version of Gdi+ Bitmap class.
    /// </summary>
    public abstract class GdiBitmapDecoderLite
    {
        protected abstract bool DoTryReadFrom(Stream stream, string fileExt);

        public abstract IReadOnlyCollection<GdiBitmapFrameLite> Frames { get; }

        public static GdiBitmapDecoderLite Create(Stream stream, string fileExt)
        {
            // Drops the first character, e.g. ".jp2" becomes "jp2". A null or one-character
            // extension is passed on unchanged.
            if (fileExt?.Length > 1)
            {
                fileExt = fileExt.Substring(1);
            }

            // Order matters: System.Drawing is tried first, and jp2lib only when it fails.
            var decoderChoices = new List<Type>
            {
                typeof(GdiNativeBitmapDecoderLite),
                typeof(GdiJp2BitmapDecoderLite)
            };

            // A non-seekable stream can't be rewound, so a later decoder reads from wherever the
            // previous attempt stopped.
            var canSeek = stream?.CanSeek == true;
            long startPosition = canSeek ? stream.Position : 0;

            foreach (var type in decoderChoices)
            {
                if (canSeek)
                {
                    stream.Position = startPosition;
                }

                // Each attempt gets a fresh instance, so the returned decoder holds only frames
                // from its own successful read.
                GdiBitmapDecoderLite decoder = (GdiBitmapDecoderLite) Activator.CreateInstance(type);
                if (decoder.TryReadFrom(stream, fileExt))
                {
                    return decoder;
                }
            }

            // Reached when every decoder type reported failure.
            return null;
        }

        public bool TryReadFrom(Stream stream, string fileExt)
        {
            try
            {
                // Any exception, including a bad cast or an unreadable format, becomes false
                // rather than escaping to Create.
                return DoTryReadFrom(stream, fileExt);
            }
            catch
            {
                return false;
            }
        }
    }

    /// <summary>
    ///     Decoder using jp2lib for reading JP2 file to Image.
    /// </summary>
    public sealed class GdiJp2BitmapDecoderLite : GdiBitmapDecoderLite
    {
        /// <summary>
        /// Stays null until a read succeeds, so Frames returns null before that.
        /// </summary>
        private List<GdiBitmapFrameLite> _frames;

        /// <summary>
        /// Calls Jp2LibraryAssemblyResolver.Start once, before the first instance is created or any
        /// static member is used.
        /// </summary>
        static GdiJp2BitmapDecoderLite()
        {
            Jp2LibraryAssemblyResolver.Start();
        }
        
        protected override bool DoTryReadFrom(Stream stream, string fileExt)
        {
            // The extension is passed to jp2lib along with the stream; a null result means the
            // stream wasn't decoded.
            Bitmap bitmap = (Bitmap) GDIBitmapCreationStrategy.CastToImage(
                ConvertJP2.ImageFromFile(stream, new GDIBitmapCreationStrategy(), fileExt));

            if (bitmap != null)
            {
                _frames = new List<GdiBitmapFrameLite>
                {
                    new GdiBitmapFrameLite(this, bitmap)
                };

                return true;
            }

            return false;
        }

        public override IReadOnlyCollection<GdiBitmapFrameLite> Frames => _frames;
    }

    /// <summary>
    ///     Decoder using native System.Drawing classes for reading image.
    /// </summary>
    public sealed class GdiNativeBitmapDecoderLite : GdiBitmapDecoderLite
    {
        /// <summary>
        /// Starts empty, so Frames is an empty collection rather than null before a successful
        /// read.
        /// </summary>
        private readonly List<GdiBitmapFrameLite> _frames=new List<GdiBitmapFrameLite>();

        protected override bool DoTryReadFrom(Stream stream, string fileExt)
        {
            using (var image = Image.FromStream(stream))
            {
                if (image is Bitmap bitmap)
                {
                    // When an orientation tag is present, the bitmap is rotated and the tag
                    // removed, so the orientation isn't applied a second time later. An exception
                    // here is swallowed, and the read still counts as a success.
                    if (ImageUtils.TryGetOrientationTag(bitmap, out var flip))
                    {
                        try
                        {
                            bitmap.RotateFlip(flip);
                            ImageUtils.RemoveOrientationTag(bitmap);
                        }
                        catch
                        {
                            // sometimes fail, skip it
                        }
                    }

                    SetDecodedData(bitmap);

                    return true;
                }

                // Image likes an icon
                var icon = new Icon(stream);
                // Reached when Image.FromStream gave a non-Bitmap image: the stream is read as an
                // icon instead and converted to a bitmap. An exception from Icon becomes false in
                // TryReadFrom.
                SetDecodedData(icon.ToBitmap());
                return true;
            }
        }

        private void SetDecodedData(Bitmap bitmap)
        {
            // Appends to the list rather than replacing it.
            _frames.Add(new GdiBitmapFrameLite(this, bitmap));
        }

        public override IReadOnlyCollection<GdiBitmapFrameLite> Frames => _frames;
    }
}
