/*
 * Builds the slideshow's image list and writes raw video frames to an AVI file through the Windows
 * AVIFile API. ImageMediaList keeps only entries whose file name passes ImageUtils.IsImage. It
 * wraps each one in a SlideshowMedia with an order index and marks the thumbnail when the file is
 * gone from disk. ImageWriter's constructor opens the file, a stream, a compressed stream built on
 * that stream and an unmanaged frame buffer. Each AddFrame call then copies one bitmap into that
 * buffer and appends it as the next frame. Dispose releases those handles in reverse order of
 * creation and ends the AVIFile session begun at construction.
 */
using TaldaTor.Shared.Interfaces;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using FTM.Shared;
using FTM.Media.Properties;

using VideoTool;

namespace FTM.Media.Views.Slideshow
{
    public class ImageMediaList : MediaList
    {
        internal ImageMediaList()
        {
        }

        /// <summary>
        /// Single adds always pass order 0, so the order index only separates items that arrive
        /// together through AddRange.
        /// </summary>
        public override void Add(IMedia mediaObject)
        {
            AddItem(mediaObject, 0);
        }

        /// <summary>
        /// Orders run 0, 1, 2, ... in enumeration order and restart at 0 on every call, so two
        /// AddRange calls produce overlapping order values.
        /// </summary>
        public override void AddRange(IEnumerable<IMedia> mediaCollection)
        {
            int count = 0;
            foreach (IMedia mediaObject in mediaCollection)
            {
                AddItem(mediaObject, count++);
            }
        }

        /// <summary>
        /// Entries that are not images are dropped without notice. A missing file is still added,
        /// only with its source thumbnail passed through ImageUtils.MarkAsMissing.
        /// </summary>
        private void AddItem(IMedia mediaObject, int order)
        {
            if (ImageUtils.IsImage(mediaObject.Filename))
            {
                SlideshowMedia image = new SlideshowMedia(mediaObject, order);
                if (!File.Exists(mediaObject.Filename))
                {
                    image.Thumbnail = ImageUtils.MarkAsMissing(mediaObject.Thumbnail);
                }
                // base.Add bypasses this class's Add override, which would route the wrapped item
                // back through AddItem.
                base.Add(image);
            }
        }
    }

    /// <summary>
    /// Owns one AVI file, its uncompressed stream, a compressed stream built on it and one
    /// frame-sized unmanaged buffer. The constructor creates all of them, so an instance either can
    /// take frames at once or its constructor has thrown. Every frame must be exactly the movie
    /// size from the options.
    /// </summary>
    class ImageWriter : IDisposable
    {
        /// <summary>
        /// Managed mirror of the AVIFile stream header. Sequential layout with Pack = 1 keeps the
        /// fields in declaration order with no padding, so the marshalled block matches what
        /// AVIFileCreateStream and AVIStreamInfo read and write. The name is marshalled inline as a
        /// fixed 64-character Unicode buffer.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
        public struct AVIStreamHeaderInfo
        {
            [MarshalAs(UnmanagedType.I4)]
            public int type;
            [MarshalAs(UnmanagedType.I4)]
            public int handler;
            [MarshalAs(UnmanagedType.I4)]
            public int flags;
            [MarshalAs(UnmanagedType.I4)]
            public int ñapabilities;
            [MarshalAs(UnmanagedType.I2)]
            public short priority;
            [MarshalAs(UnmanagedType.I2)]
            public short language;
            /// <summary>
            /// Together scale and rate give the stream's speed as rate divided by scale samples per
            /// second.
            /// </summary>
            [MarshalAs(UnmanagedType.I4)]
            public int scale;
            [MarshalAs(UnmanagedType.I4)]
            public int rate;
            [MarshalAs(UnmanagedType.I4)]
            public int start;
            [MarshalAs(UnmanagedType.I4)]
            public int length;
            [MarshalAs(UnmanagedType.I4)]
            public int initialFrames;
            [MarshalAs(UnmanagedType.I4)]
            public int suggestedBufferSize;
            [MarshalAs(UnmanagedType.I4)]
            public int quality;
            [MarshalAs(UnmanagedType.I4)]
            public int sampleSize;
            [MarshalAs(UnmanagedType.Struct)]
            public FrameRect rectFrame;
            [MarshalAs(UnmanagedType.I4)]
            public int editCount;
            [MarshalAs(UnmanagedType.I4)]
            public int formatChangeCount;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string name;
        }

        /// <summary>
        /// Rectangle of four 32-bit edges, embedded inline in the stream header.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct FrameRect
        {
            [MarshalAs(UnmanagedType.I4)]
            public int left;
            [MarshalAs(UnmanagedType.I4)]
            public int top;
            [MarshalAs(UnmanagedType.I4)]
            public int right;
            [MarshalAs(UnmanagedType.I4)]
            public int bottom;
        }

        /// <summary>
        /// Compression settings handed to AVIMakeCompressedStream. The writer fills only handler
        /// and quality and leaves the rest zero.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct AVICompressOptions
        {
            [MarshalAs(UnmanagedType.I4)]
            public int type;
            [MarshalAs(UnmanagedType.I4)]
            public int handler;
            [MarshalAs(UnmanagedType.I4)]
            public int keyFrameEvery;
            [MarshalAs(UnmanagedType.I4)]
            public int quality;
            [MarshalAs(UnmanagedType.I4)]
            public int bytesPerSecond;
            [MarshalAs(UnmanagedType.I4)]
            public int flags;
            [MarshalAs(UnmanagedType.I4)]
            public int format;
            [MarshalAs(UnmanagedType.I4)]
            public int formatSize;
            [MarshalAs(UnmanagedType.I4)]
            public int parameters;
            [MarshalAs(UnmanagedType.I4)]
            public int parametersSize;
            [MarshalAs(UnmanagedType.I4)]
            public int interleaveEvery;
        }

        /// <summary>
        /// Layout of the Windows BITMAPINFOHEADER, 40 bytes in all, describing the frame format
        /// given to AVIStreamSetFormat.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct BitmapHeaderInfo
        {
            [MarshalAs(UnmanagedType.I4)]
            public int size;
            [MarshalAs(UnmanagedType.I4)]
            public int width;
            [MarshalAs(UnmanagedType.I4)]
            public int height;
            [MarshalAs(UnmanagedType.I2)]
            public short planes;
            [MarshalAs(UnmanagedType.I2)]
            public short bitCount;
            [MarshalAs(UnmanagedType.I4)]
            public int compression;
            [MarshalAs(UnmanagedType.I4)]
            public int sizeImage;
            [MarshalAs(UnmanagedType.I4)]
            public int xPelsPerMeter;
            [MarshalAs(UnmanagedType.I4)]
            public int yPelsPerMeter;
            [MarshalAs(UnmanagedType.I4)]
            public int colorsUsed;
            [MarshalAs(UnmanagedType.I4)]
            public int colorsImportant;
        }

        /// <summary>
        /// Flags passed to AVIFileOpen that combine by OR. Read and ShareCompat are 0 and add
        /// nothing when combined. The writer opens with Create, Write and Delete together.
        /// </summary>
        [Flags]
        public enum OpenFileMode
        {
            Read = 0x00000000,
            Write = 0x00000001,
            ReadWrite = 0x00000002,
            ShareCompat = 0x00000000,
            ShareExclusive = 0x00000010,
            ShareDenyWrite = 0x00000020,
            ShareDenyRead = 0x00000030,
            ShareDenyNone = 0x00000040,
            Parse = 0x00000100,
            Delete = 0x00000200,
            Verify = 0x00000400,
            Cancel = 0x00000800,
            Create = 0x00001000,
            Prompt = 0x00002000,
            Exist = 0x00004000,
            Reopen = 0x00008000
        }

        /// <summary>
        /// Video for Windows AVIFile entry points. The writer calls AVIFileInit and AVIFileExit as
        /// a pair around its lifetime. It works through AVIFileOpen, AVIFileCreateStream,
        /// AVIMakeCompressedStream, AVIStreamSetFormat, AVIStreamWrite and the release calls.
        /// </summary>
        [DllImport("avifil32.dll")]
        private static extern void AVIFileInit();

        [DllImport("avifil32.dll")]
        private static extern void AVIFileExit();

        [DllImport("avifil32.dll", CharSet = CharSet.Unicode)]
        private static extern int AVIFileOpen(out IntPtr aviHandler, String fileName, OpenFileMode mode, IntPtr handler);

        [DllImport("avifil32.dll")]
        private static extern int AVIFileRelease(IntPtr aviHandler);

        [DllImport("avifil32.dll")]
        private static extern int AVIFileGetStream(IntPtr aviHandler, out IntPtr streamHandler, int streamType, int streamNumner);

        [DllImport("avifil32.dll")]
        private static extern int AVIFileCreateStream(IntPtr aviHandler, out IntPtr streamHandler, ref AVIStreamHeaderInfo streamInfo);

        [DllImport("avifil32.dll")]
        private static extern int AVIStreamRelease(IntPtr streamHandler);

        [DllImport("avifil32.dll")]
        private static extern int AVIStreamSetFormat(IntPtr streamHandler, int position, ref BitmapHeaderInfo format, int formatSize);

        [DllImport("avifil32.dll")]
        private static extern int AVIStreamStart(IntPtr streamHandler);

        [DllImport("avifil32.dll")]
        private static extern int AVIStreamLength(IntPtr streamHandler);

        [DllImport("avifil32.dll", CharSet = CharSet.Unicode)]
        private static extern int AVIStreamInfo(IntPtr streamHandler, ref AVIStreamHeaderInfo streamInfo, int infoSize);

        [DllImport("avifil32.dll")]
        private static extern IntPtr AVIStreamGetFrameOpen(IntPtr streamHandler, ref BitmapHeaderInfo wantedFormat);

        [DllImport("avifil32.dll")]
        private static extern IntPtr AVIStreamGetFrameOpen(IntPtr streamHandler, int wantedFormat);

        [DllImport("avifil32.dll")]
        private static extern int AVIStreamGetFrameClose(IntPtr getFrameObject);

        [DllImport("avifil32.dll")]
        private static extern IntPtr AVIStreamGetFrame(IntPtr getFrameObject, int position);

        [DllImport("avifil32.dll")]
        private static extern int AVIStreamWrite(IntPtr streamHandler, int start, int samples, IntPtr buffer, int bufferSize, int flags, IntPtr samplesWritten, IntPtr bytesWritten);

        [DllImport("avifil32.dll")]
        private static extern int AVISaveOptions(IntPtr window, int flags, int streams, [In, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)] IntPtr[] streamInterfaces, [In, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)] IntPtr[] options);

        [DllImport("avifil32.dll")]
        private static extern int AVISaveOptionsFree(int streams, [In, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)] IntPtr[] options);

        [DllImport("avifil32.dll")]
        private static extern int AVIMakeCompressedStream(out IntPtr compressedStream, IntPtr sourceStream, ref AVICompressOptions options, IntPtr clsidHandler);

        [DllImport("ntdll.dll", EntryPoint = "memcpy", CallingConvention = CallingConvention.Cdecl)]
        static extern int memcpy(int destination, int source, int count);

        /// <summary>
        /// C runtime memcpy exported by ntdll and declared cdecl. This IntPtr/UIntPtr form copies
        /// each bitmap row into the frame buffer.
        /// </summary>
        [DllImport("ntdll.dll", EntryPoint = "memcpy", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr memcpy(IntPtr destination, IntPtr source, UIntPtr count);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool GetDiskFreeSpaceEx(string directory, out ulong bytesAvailable, out ulong totalBytes, out ulong freeBytes);

        /// <summary>
        /// Packs a four-character code little-endian, with the first character in the lowest byte
        /// and the fourth in the highest. "vids" therefore puts 'v' in bits 0-7 and 's' in bits
        /// 24-31. Each char is cut to its low byte, and a string shorter than four characters makes
        /// the indexing throw.
        /// </summary>
        private static int mmioFOURCC(string value)
        {
            return ((byte)value[0]) | (((byte)value[1]) << 8) | (((byte)value[2]) << 16) | (((byte)value[3]) << 24);
        }

        /// <summary>
        /// Reverses mmioFOURCC for display by taking byte i from bits 8*i to 8*i+7. Any byte that
        /// is not a letter or digit becomes a space, so the result is always four characters.
        /// </summary>
        private static string decode_mmioFOURCC(int code)
        {
            char[] chs = new char[4];
            for (int i = 0; i < 4; i++)
            {
                chs[i] = (char)(byte)((code >> (i << 3)) & 0xFF);
                if (!Char.IsLetterOrDigit(chs[i]))
                    chs[i] = ' ';
            }
            return (new string(chs));
        }

        /// <summary>
        /// -1 asks the codec for its default quality.
        /// </summary>
        private const int DefaultQuality = -1;
        /// <summary>
        /// "DIB " with its trailing space is the four-character code for uncompressed
        /// device-independent bitmaps. It serves as both the stream handler and the compressor.
        /// </summary>
        private static int DefaultCompression = mmioFOURCC("DIB ");

        /// <summary>
        /// "vids" marks the stream as video.
        /// </summary>
        private static int DefaultStreamType = mmioFOURCC("vids");

        private const System.Drawing.Imaging.PixelFormat DefaultPixelFormat = System.Drawing.Imaging.PixelFormat.Format24bppRgb;
        /// <summary>
        /// Must agree with the 24bpp format that AddFrame locks the bitmap in, since the frame
        /// header declares this bit count.
        /// </summary>
        private const int DefaultBitsPerPixel = 24;

        private MovieOptions movieOptions;

        /// <summary>
        /// Native handles created in CreateStream and released in Dispose. IntPtr.Zero marks a
        /// handle that is not yet created or already released.
        /// </summary>
        private IntPtr aviFile = IntPtr.Zero;
        private IntPtr videoStream = IntPtr.Zero;
        private IntPtr compressedStream = IntPtr.Zero;
        private IntPtr copyBuffer = IntPtr.Zero;

        /// <summary>
        /// frameSize and lineStride are fixed at construction. currentPosition is the index where
        /// the next frame is written.
        /// </summary>
        private Size frameSize;
        private int lineStride;
        private int currentPosition;

        internal MovieOptions Options
        {
            get { return movieOptions; }
        }

        /// <summary>
        /// Creation is eager. If a step in CreateStream throws, the handles opened before it stay
        /// set until the finalizer releases them.
        /// </summary>
        internal ImageWriter(MovieOptions options)
        {
            movieOptions = options;
            CreateStream();
        }

        /// <summary>
        /// Releases the same native resources when Dispose was never called. The disposing flag is
        /// not consulted, since every resource held is unmanaged.
        /// </summary>
        ~ImageWriter()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Frees the buffer, then the compressed stream, then the base stream it wraps, then the
        /// file, and finally calls AVIFileExit to balance AVIFileInit. Zeroing each field after
        /// release lets a later call skip handles already freed.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (copyBuffer != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(copyBuffer);
                copyBuffer = IntPtr.Zero;
            }

            if (compressedStream != IntPtr.Zero)
            {
                AVIStreamRelease(compressedStream);
                compressedStream = IntPtr.Zero;
            }

            if (videoStream != IntPtr.Zero)
            {
                AVIStreamRelease(videoStream);
                videoStream = IntPtr.Zero;
            }

            if (aviFile != IntPtr.Zero)
            {
                AVIFileRelease(aviFile);
                aviFile = IntPtr.Zero;
            }
            AVIFileExit();
        }

        /// <summary>
        /// Runs once from the constructor, and the order matters. The file must be open before a
        /// stream can be created in it, and the compressed stream wraps the base stream. The frame
        /// format is set on the compressed stream before any write.
        /// </summary>
        private void CreateStream()
        {
            AVIFileInit();

            frameSize = Options.GetMovieSize();
            currentPosition = 0;

            // Rows of 24-bit pixels take 3 bytes per pixel and are padded up to a multiple of 4
            // bytes, as DIB rows are. For width 800 the 2400 bytes are already aligned, while a
            // width of 321 gives 963, padded by 1 to 964.
            lineStride = (frameSize.Width * 3);
            if ((lineStride % 4) != 0)
            {
                lineStride += 4 - (lineStride % 4);
            }

            if (AVIFileOpen(out aviFile, Options.Video, OpenFileMode.Create | OpenFileMode.Write | OpenFileMode.Delete, IntPtr.Zero) != 0)
            {
                throw new ApplicationException("Failed opening file");
            }

            AVIStreamHeaderInfo streamInfo = new AVIStreamHeaderInfo();
            streamInfo.type = DefaultStreamType;
            streamInfo.handler = DefaultCompression;
            streamInfo.quality = DefaultQuality;
            // A rate of 1 over a scale of 1 gives one frame per second, so each written frame
            // lasts one second of playback.
            streamInfo.scale = 1;
            streamInfo.rate = 1;
            // The suggested buffer is one full padded frame, which for 800x600 is 2400 x 600 =
            // 1,440,000 bytes.
            streamInfo.suggestedBufferSize = (lineStride * frameSize.Height);

            if (AVIFileCreateStream(aviFile, out videoStream, ref streamInfo) != 0)
            {
                throw new ApplicationException("Failed creating stream");
            }

            AVICompressOptions options = new AVICompressOptions();
            options.handler = DefaultCompression;
            options.quality = DefaultQuality;

            if (AVIMakeCompressedStream(out compressedStream, videoStream, ref options, IntPtr.Zero) != 0)
            {
                throw new ApplicationException("Failed creating compressed stream");
            }

            BitmapHeaderInfo frameInfo = new BitmapHeaderInfo();
            // size holds the header's own marshalled size of 40 bytes.
            frameInfo.size = Marshal.SizeOf(frameInfo.GetType());
            frameInfo.width = frameSize.Width;
            frameInfo.height = frameSize.Height;
            frameInfo.planes = 1;
            frameInfo.bitCount = DefaultBitsPerPixel;
            frameInfo.sizeImage = 0; //UNCOMPRESSED
            frameInfo.compression = 0; //BI_RGB

            if (AVIStreamSetFormat(compressedStream, 0, ref frameInfo, Marshal.SizeOf(frameInfo.GetType())) != 0)
            {
                throw new ApplicationException("Failed creating compressed stream");
            }

            // One reusable buffer holds a whole frame in DIB order, and AddFrame overwrites it for
            // every frame.
            copyBuffer = Marshal.AllocHGlobal(lineStride * frameSize.Height);
            if (copyBuffer == IntPtr.Zero)
            {
                throw new ApplicationException("Insufficient memory");
            }
        }

        /// <summary>
        /// Appends one frame at the current position. The bitmap must match the movie size exactly,
        /// while other pixel formats are converted to 24bpp by LockBits.
        /// </summary>
        public void AddFrame(Bitmap bitmap)
        {
            // A zero buffer means CreateStream did not finish or Dispose has already run.
            if (copyBuffer == IntPtr.Zero)
            {
                throw new ApplicationException("AVI file should be successfully opened before writing");
            }
            if ((bitmap.Width != frameSize.Width) || (bitmap.Height != frameSize.Height))
            {
                throw new ApplicationException("Invalid image dimension");
            }

            Rectangle rect = new Rectangle(0, 0, frameSize.Width, frameSize.Height);
            System.Drawing.Imaging.BitmapData bitmapData = bitmap.LockBits(rect, System.Drawing.Imaging.ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            try
            {
                int srcStride = bitmapData.Stride;
                // Each row copies lineStride bytes, the padded width from CreateStream. The source
                // pointer advances by the bitmap's own Stride.
                int copyLength = lineStride;

                // DIB frames are stored bottom-up, so copying starts at the bitmap's last row and
                // walks upward while the destination moves down. With height 600, source row 599
                // goes to buffer row 0 and source row 0 to buffer row 599.
                IntPtr srcPointer = IntPtr.Add(bitmapData.Scan0, srcStride * (frameSize.Height - 1));
                IntPtr dstPointer = copyBuffer;

                for (int y = 0; y < frameSize.Height; y++)
                {
                    memcpy(dstPointer, srcPointer, (UIntPtr)copyLength);
                    dstPointer = IntPtr.Add(dstPointer, copyLength);
                    srcPointer = IntPtr.Add(srcPointer, -srcStride);
                }
            }
            finally
            {
                // Unlocking in finally releases the bitmap lock even when a copy throws.
                bitmap.UnlockBits(bitmapData);
            }

            // Writes one sample of the full padded frame size at currentPosition. The position
            // advances only after a successful write, so after a failed frame the next write
            // targets the same index.
            if (AVIStreamWrite(compressedStream, currentPosition, 1, copyBuffer, (lineStride * frameSize.Height), 0, IntPtr.Zero, IntPtr.Zero) != 0)
            {
                throw new ApplicationException("Failed adding frame");
            }
            currentPosition++;
        }
    }
}
