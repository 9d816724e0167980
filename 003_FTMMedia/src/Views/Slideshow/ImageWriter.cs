/*
 * Writes a series of bitmaps, all the same size, to an AVI file through the avifil32 API as 24-bit
 * RGB frames. The constructor opens the file named by MovieOptions.Video, creates a video stream,
 * wraps it in a compressed stream and sets the frame format, then allocates one unmanaged buffer
 * the size of a frame. Each AddFrame call copies a bitmap into that buffer, last row first, and
 * appends it as the next frame. Dispose, or the finalizer, releases the buffer, the streams and
 * the file, and ends the library session that CreateStream began.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace FTM.Media.Views.Slideshow
{
    internal class ImageWriter : IDisposable
	{
		/// <summary>
		/// FOURCC codes packed by mmioFOURCC: one is used as the stream type and the other as the
		/// handler in both the stream header and the compression options.
		/// </summary>
		static int DefaultCompression = mmioFOURCC("DIB ");
		static int DefaultStreamType = mmioFOURCC("vids");
		const int DefaultQuality = -1;
		/// <summary>
		/// LockBits asks for this format, so each pixel is 3 bytes, matching DefaultBitsPerPixel
		/// and the width*3 stride computed in CreateStream.
		/// </summary>
		const PixelFormat DefaultPixelFormat = PixelFormat.Format24bppRgb;
		const int DefaultBitsPerPixel = 24;
		
		private MovieOptions movieOptions;
		/// <summary>
		/// Unmanaged handles set in CreateStream; IntPtr.Zero marks a handle as not held, and
		/// Dispose relies on this to release each one only once.
		/// </summary>
		private IntPtr aviFile = IntPtr.Zero;
		private IntPtr videoStream = IntPtr.Zero;
		private IntPtr compressedStream = IntPtr.Zero;
		/// <summary>
		/// Block of lineStride*height bytes reused for every frame; while it is zero, AddFrame
		/// refuses to write.
		/// </summary>
		private IntPtr copyBuffer = IntPtr.Zero;
		private Size frameSize;
		/// <summary>
		/// Bytes per frame row: width*3 rounded up to a multiple of 4.
		/// </summary>
		private int lineStride;
		/// <summary>
		/// Index of the next frame to write; it advances only after a successful write.
		/// </summary>
		private int currentPosition;

        #region WIN API's

        [DllImport("avifil32.dll", EntryPoint = "AVIFileInit")]
		static extern private void AVIFileInit();

		[DllImport("avifil32.dll", EntryPoint="AVIFileExit")]
		static extern private void AVIFileExit();
		
		[DllImport("avifil32.dll", EntryPoint="AVIFileOpen", CharSet=CharSet.Unicode)]
		static extern private int AVIFileOpen(out IntPtr aviHandler, string fileName, OpenFileMode mode, IntPtr handler);
		
		[DllImport("avifil32.dll", EntryPoint="AVIFileRelease")]
		static extern private int AVIFileRelease(IntPtr aviHandler);
		
		[DllImport("avifil32.dll", EntryPoint="AVIFileGetStream")]
		static extern private int AVIFileGetStream(IntPtr aviHandler, out IntPtr streamHandler, Int32 streamType, Int32 streamNumner);
		
		[DllImport("avifil32.dll", EntryPoint="AVIFileCreateStream")]
		static extern private int AVIFileCreateStream(IntPtr aviHandler, out IntPtr streamHandler, ref AVIStreamHeaderInfo streamInfo);
		
		[DllImport("avifil32.dll", EntryPoint="AVIStreamRelease")]
		static extern private int AVIStreamRelease(IntPtr streamHandler);
		
		[DllImport("avifil32.dll", EntryPoint="AVIStreamSetFormat")]
		static extern private int AVIStreamSetFormat(IntPtr streamHandler, int position, ref BitmapHeaderInfo format, int formatSize);
		
		[DllImport("avifil32.dll", EntryPoint="AVIStreamStart")]
		static extern private int AVIStreamStart(IntPtr streamHandler);
		
		[DllImport("avifil32.dll", EntryPoint="AVIStreamLength")]
		static extern private int AVIStreamLength(IntPtr streamHandler);
		
		[DllImport("avifil32.dll", EntryPoint="AVIStreamInfo", CharSet=CharSet.Unicode)]
		static extern private int AVIStreamInfo(IntPtr streamHandler, ref AVIStreamHeaderInfo streamInfo, int infoSize);
		
		[DllImport("avifil32.dll", EntryPoint="AVIStreamGetFrameOpen")]
		static extern private IntPtr AVIStreamGetFrameOpen(IntPtr streamHandler, ref BitmapHeaderInfo wantedFormat);
		
		[DllImport("avifil32.dll", EntryPoint="AVIStreamGetFrameOpen")]
		static extern private IntPtr AVIStreamGetFrameOpen(IntPtr streamHandler, int wantedFormat);
		
		[DllImport("avifil32.dll", EntryPoint="AVIStreamGetFrameClose")]
		static extern private int AVIStreamGetFrameClose(IntPtr getFrameObject);
		
		[DllImport("avifil32.dll", EntryPoint="AVIStreamGetFrame")]
		static extern private IntPtr AVIStreamGetFrame(IntPtr getFrameObject, int position);
		
		[DllImport("avifil32.dll", EntryPoint="AVIStreamWrite")]
		static extern private int AVIStreamWrite(IntPtr streamHandler, Int32 start, Int32 samples, IntPtr buffer, Int32 bufferSize, Int32 flags, IntPtr samplesWritten, IntPtr bytesWritten);
		
		[DllImport("avifil32.dll", EntryPoint="AVISaveOptions")]
		static extern private int AVISaveOptions(IntPtr window, Int32 flags, Int32 streams, [In, MarshalAs(UnmanagedType.LPArray, SizeParamIndex=0)] IntPtr[] streamInterfaces, [In, MarshalAs(UnmanagedType.LPArray, SizeParamIndex=0)]  IntPtr[] options);
		
		[DllImport("avifil32.dll", EntryPoint="AVISaveOptionsFree")]
		static extern private int AVISaveOptionsFree(int streams, [In, MarshalAs(UnmanagedType.LPArray, SizeParamIndex=0)]  IntPtr[] options);
		
		[DllImport("avifil32.dll", EntryPoint="AVIMakeCompressedStream")]
		static extern private int AVIMakeCompressedStream(out IntPtr compressedStream, IntPtr sourceStream, ref AVICompressOptions options, IntPtr clsidHandler);

		/// <summary>
		/// Used by AddFrame to copy one row at a time from the locked bitmap into copyBuffer.
		/// </summary>
		[DllImport("ntdll.dll", EntryPoint="memcpy", CallingConvention = CallingConvention.Cdecl)]
		static extern private IntPtr memcpy(IntPtr destination, IntPtr source, int count);

		[DllImport("kernel32.dll", SetLastError = true)]
		static extern private bool GetDiskFreeSpaceEx(string directory, out ulong bytesAvailable, out ulong totalBytes, out ulong freeBytes);

        #endregion

        #region Stucts

        /// <summary>
        /// These managed copies of native structures are laid out in sequence with 1-byte packing,
        /// so field order and sizes match what the avifil32 calls read and write.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack=1)]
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
		};

		[StructLayout(LayoutKind.Sequential, Pack=1, CharSet=CharSet.Unicode)]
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
			/// <summary>
			/// Marshalled as a fixed buffer of 64 Unicode characters inside the structure.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst=64)]
			public string name;
		};

		[StructLayout(LayoutKind.Sequential, Pack=1)]
		public struct BitmapHeaderInfo
		{
			/// <summary>
			/// Must hold the structure's own byte count; CreateStream fills it with Marshal.SizeOf.
			/// </summary>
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
		};

		[StructLayout(LayoutKind.Sequential, Pack=1)]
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
		};

        #endregion

		/// <summary>
		/// Packs the first four characters into an int with the first character in the lowest byte,
		/// keeping only the low byte of each char; "ABCD" gives 0x44434241. A string shorter than
		/// four characters throws.
		/// </summary>
		private static int mmioFOURCC(string value)
		{
			return
				((byte)value[0]) |
				((byte)value[1] << 8) |
				((byte)value[2] << 16) |
				((byte)value[3] << 24);
		}

		/// <summary>
		/// Reverses mmioFOURCC by taking byte i from bits 8*i upward. Any byte that is not a letter
		/// or digit becomes a space, so 0x44434241 gives "ABCD" and a zero byte gives ' '.
		/// </summary>
		private static string decode_mmioFOURCC(int code)
		{
			char[] chs = new char[4];

			for (int i = 0; i < 4; i++)
			{
				chs[i] = (char)((byte)(code >> (i << 3)));
				if (!char.IsLetterOrDigit(chs[i]))
				{
					chs[i] = ' ';
				}
			}

			return new string(chs);
		}

		/// <summary>
		/// Flags passed to AVIFileOpen; CreateStream combines Create and Write. Read and
		/// ShareCompat are both zero.
		/// </summary>
		[Flags]
		public enum OpenFileMode
		{
			Read            = 0x00000000,
			Write           = 0x00000001,
			ReadWrite       = 0x00000002,
			ShareCompat     = 0x00000000,
			ShareExclusive  = 0x00000010,
			ShareDenyWrite  = 0x00000020,
			ShareDenyRead   = 0x00000030,
			ShareDenyNone   = 0x00000040,
			Parse           = 0x00000100,
			Delete          = 0x00000200,
			Verify          = 0x00000400,
			Cancel          = 0x00000800,
			Create          = 0x00001000,
			Prompt          = 0x00002000,
			Exist           = 0x00004000,
			Reopen          = 0x00008000,
		};

		internal MovieOptions Options
		{
			get { return movieOptions; }
		}

		/// <summary>
		/// All native objects are set up here, so a writer that constructs without throwing is
		/// ready for AddFrame. If CreateStream throws, the handles it already obtained stay in the
		/// fields for the finalizer to release.
		/// </summary>
		internal ImageWriter(MovieOptions options) 
		{
			movieOptions = options;
			CreateStream();
		}

		/// <summary>
		/// Runs only when Dispose was not called, because Dispose suppresses finalization.
		/// </summary>
		~ImageWriter()
		{
			Dispose(false);
		}

		#region IDisposable

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Releases in the reverse order of creation: the buffer, then the compressed stream built
		/// on videoStream, then the source stream, then the file. Zeroing each field turns a second
		/// release of it into a no-op. AVIFileExit runs on each call, pairing with the AVIFileInit
		/// in CreateStream.
		/// </summary>
		void Dispose(bool disposing)
		{
			if( copyBuffer != IntPtr.Zero) 
			{
				Marshal.FreeHGlobal(copyBuffer);
				copyBuffer = IntPtr.Zero;
			}
			if( compressedStream != IntPtr.Zero ) 
			{
				AVIStreamRelease(compressedStream);
				compressedStream = IntPtr.Zero;
			}
			if( videoStream != IntPtr.Zero ) 
			{
				AVIStreamRelease(videoStream);
				videoStream = IntPtr.Zero;
			}
			if( aviFile != IntPtr.Zero ) 
			{
				AVIFileRelease(aviFile);
				aviFile = IntPtr.Zero;
			}
			AVIFileExit();
		}

		#endregion

		private void CreateStream() 
		{
			// Starts the library session; it must come before any other avifil32 call.
			AVIFileInit();
			frameSize = Options.GetMovieSize();
			currentPosition = 0;
			lineStride = frameSize.Width*3;
			// Rows are padded to multiples of 4 bytes as DIB rows require. For width 641, 641*3 is
			// 1923 and 1923%4 is 3, so 1 byte is added, giving 1924.
			if (lineStride % 4 != 0) 
			{
				lineStride += (4-(lineStride%4));
			}
			if (AVIFileOpen(out aviFile, Options.Video, OpenFileMode.Create | OpenFileMode.Write, IntPtr.Zero) != 0) 
			{
				throw new ApplicationException("Failed opening file");
			}

			AVIStreamHeaderInfo streamHeaderInfo = new AVIStreamHeaderInfo();
			streamHeaderInfo.type = DefaultStreamType;
			streamHeaderInfo.handler = DefaultCompression;
			streamHeaderInfo.quality = DefaultQuality;
			// Rate over scale is 1, so the stream plays one frame per second and each AddFrame
			// call adds one second of video.
			streamHeaderInfo.scale = 1;
			streamHeaderInfo.rate = 1;
			streamHeaderInfo.suggestedBufferSize = lineStride*frameSize.Height;
			if (AVIFileCreateStream(aviFile, out videoStream, ref streamHeaderInfo) != 0) 
			{
				throw new ApplicationException("Failed creating stream");
			}

			AVICompressOptions compressOptions = new AVICompressOptions();
			compressOptions.handler = DefaultCompression;
			compressOptions.quality = DefaultQuality;
			// Frames are written to this compressed stream, which feeds videoStream, and the input
			// format below is set on it.
			if (AVIMakeCompressedStream(out compressedStream, videoStream, ref compressOptions, IntPtr.Zero) != 0) 
			{
				throw new ApplicationException("Failed creating compressed stream");
			}

			// Describes the input frames: width by height, 1 plane, 24 bits, BI_RGB. A positive
			// height means bottom-up rows, which is why AddFrame copies the last bitmap row first;
			// sizeImage 0 is allowed for BI_RGB.
			BitmapHeaderInfo bitmapHeaderInfo = new BitmapHeaderInfo();
			bitmapHeaderInfo.size = Marshal.SizeOf(bitmapHeaderInfo.GetType());
			bitmapHeaderInfo.width = frameSize.Width;
			bitmapHeaderInfo.height = frameSize.Height;
			bitmapHeaderInfo.planes = 1;
			bitmapHeaderInfo.bitCount = DefaultBitsPerPixel;
			bitmapHeaderInfo.sizeImage = 0;
			bitmapHeaderInfo.compression = 0x0000; // BI_RGB;
			if (AVIStreamSetFormat(compressedStream, 0, ref bitmapHeaderInfo, Marshal.SizeOf(bitmapHeaderInfo.GetType())) != 0) 
			{
				throw new ApplicationException("Failed creating compressed stream");
			}

			copyBuffer = Marshal.AllocHGlobal(lineStride*frameSize.Height);
			if (copyBuffer == IntPtr.Zero) 
			{
				throw new ApplicationException("Insufficient memory");
			}
		}

		public void AddFrame(Bitmap bitmap) 
		{
			if (copyBuffer == IntPtr.Zero) 
			{
				throw new ApplicationException("AVI file should be successfully opened before writing");
			}
			// The bitmap must match the size fixed at creation exactly; nothing is scaled.
			if (bitmap.Width != frameSize.Width || bitmap.Height != frameSize.Height) 
			{
				throw new ApplicationException("Invalid image dimension");
			}
			Rectangle r = new Rectangle(0, 0, frameSize.Width, frameSize.Height);
			// LockBits converts to 24bpp RGB if needed; its stride is also padded to 4 bytes, so
			// for a matching width it equals lineStride.
			BitmapData image = bitmap.LockBits(r, System.Drawing.Imaging.ImageLockMode.ReadOnly, DefaultPixelFormat);
			try 
			{
				int srcStride = image.Stride;		
				int dstStride = lineStride;
				// LockBits gives rows top-down and the buffer needs them bottom-up, so src starts
				// at the last row and moves back one row per pass while dest moves forward. For
				// height 3, bitmap rows 2, 1 and 0 land in buffer rows 0, 1 and 2.
				IntPtr src = image.Scan0 + srcStride*(frameSize.Height-1);
				IntPtr dest = copyBuffer;
				for (int i = 0; i < frameSize.Height; i++) 
				{
					memcpy(dest, src, dstStride);
					dest += dstStride;
					src -= srcStride;
				}
			} 
			finally 
			{
				// Unlocking in finally keeps the bitmap usable even if a copy throws.
				bitmap.UnlockBits(image);
			}
			// Writes one sample at currentPosition with flags 0. The position advances only when
			// the call returns 0, so after a failure the next write reuses the same index.
			if (AVIStreamWrite(compressedStream, currentPosition, 1, copyBuffer, lineStride*frameSize.Height, 0, IntPtr.Zero, IntPtr.Zero) != 0) 
			{
				throw new ApplicationException("Failed adding frame");
			}
			currentPosition += 1;
		}
	}
}
