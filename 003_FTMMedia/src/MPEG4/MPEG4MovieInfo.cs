using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Media;

namespace MPEG4
{
	/// <summary>
	/// What an MPEG-4 (ISO base media) file says of itself: the file type box, the movie header's
	/// duration and matrix, and each track's kind, duration and size.
	/// </summary>
	public class MPEG4MovieInfo : IMPEG4MovieInfo
	{
		private readonly List<string> _compatibleBrands = new List<string>();
		private readonly List<IMPEG4TrackInfo> _tracks = new List<IMPEG4TrackInfo>();

		public string MajorBrand { get; private set; }
		public uint MinorVersion { get; private set; }
		public IEnumerable<string> CompartibleBrands => _compatibleBrands;
		public IEnumerable<IMPEG4TrackInfo> Tracks => _tracks;
		public TimeSpan Duration { get; private set; }
		public Matrix TransformMatrix { get; private set; } = Matrix.Identity;

		/// <summary>
		/// Reads the file's boxes; a file with no movie box gives an empty info.
		/// </summary>
		public static MPEG4MovieInfo ReadMovieInfo(string path)
		{
			var info = new MPEG4MovieInfo();
			using (var reader = new BinaryReader(File.OpenRead(path)))
			{
				foreach (var box in ReadBoxes(reader, 0, reader.BaseStream.Length))
				{
					reader.BaseStream.Position = box.Start;
					if (box.Type == "ftyp")
					{
						info.MajorBrand = ReadType(reader);
						info.MinorVersion = ReadUInt32(reader);
						while (reader.BaseStream.Position + 4 <= box.End)
							info._compatibleBrands.Add(ReadType(reader));
					}
					else if (box.Type == "moov")
					{
						foreach (var child in ReadBoxes(reader, box.Start, box.End))
						{
							reader.BaseStream.Position = child.Start;
							if (child.Type == "mvhd")
							{
								info.Duration = ReadHeader(reader, out Matrix matrix);
								info.TransformMatrix = matrix;
							}
							else if (child.Type == "trak")
								info._tracks.Add(TrackInfo.Read(reader, child));
						}
					}
				}
			}
			return info;
		}

		private struct Box
		{
			public string Type;
			public long Start;
			public long End;
		}

		private static List<Box> ReadBoxes(BinaryReader reader, long start, long end)
		{
			var boxes = new List<Box>();
			long position = start;
			while (position + 8 <= end)
			{
				reader.BaseStream.Position = position;
				long size = ReadUInt32(reader);
				string type = ReadType(reader);
				long header = 8;
				if (size == 1)
				{
					size = (long)ReadUInt64(reader);
					header = 16;
				}
				else if (size == 0)
					size = end - position;
				if (size < header)
					break;
				boxes.Add(new Box { Type = type, Start = position + header, End = Math.Min(position + size, end) });
				position += size;
			}
			return boxes;
		}

		/// <summary>
		/// Reads a movie or media header (mvhd/mdhd) at the reader's box start: its duration, and
		/// for the movie header its matrix.
		/// </summary>
		private static TimeSpan ReadHeader(BinaryReader reader, out Matrix matrix)
		{
			byte version = reader.ReadByte();
			reader.ReadBytes(3);
			ulong duration;
			uint timescale;
			if (version == 1)
			{
				reader.ReadBytes(16);
				timescale = ReadUInt32(reader);
				duration = ReadUInt64(reader);
			}
			else
			{
				reader.ReadBytes(8);
				timescale = ReadUInt32(reader);
				duration = ReadUInt32(reader);
			}
			matrix = Matrix.Identity;
			if (reader.BaseStream.Position + 52 <= reader.BaseStream.Length)
			{
				reader.ReadBytes(16); // rate, volume, reserved
				double a = ReadFixed(reader), b = ReadFixed(reader);
				ReadUInt32(reader);
				double c = ReadFixed(reader), d = ReadFixed(reader);
				ReadUInt32(reader);
				double x = ReadFixed(reader), y = ReadFixed(reader);
				if (a != 0 || b != 0 || c != 0 || d != 0)
					matrix = new Matrix(a, b, c, d, x, y);
			}
			return timescale == 0 ? TimeSpan.Zero : TimeSpan.FromSeconds((double)duration / timescale);
		}

		private static double ReadFixed(BinaryReader reader)
		{
			return (int)ReadUInt32(reader) / 65536.0;
		}

		private static uint ReadUInt32(BinaryReader reader)
		{
			byte[] b = reader.ReadBytes(4);
			return b.Length < 4 ? 0 : (uint)(b[0] << 24 | b[1] << 16 | b[2] << 8 | b[3]);
		}

		private static ulong ReadUInt64(BinaryReader reader)
		{
			return (ulong)ReadUInt32(reader) << 32 | ReadUInt32(reader);
		}

		private static string ReadType(BinaryReader reader)
		{
			return Encoding.ASCII.GetString(reader.ReadBytes(4));
		}

		private class TrackInfo : IMPEG4TrackInfo
		{
			public MPEG4TrackType TrackType { get; private set; }
			public string TrackTypeId { get; private set; }
			public double Width { get; private set; }
			public double Height { get; private set; }
			public TimeSpan Duration { get; private set; }
			public Matrix TransformMatrix { get; private set; } = Matrix.Identity;

			internal static TrackInfo Read(BinaryReader reader, Box trak)
			{
				var track = new TrackInfo();
				foreach (var box in ReadBoxes(reader, trak.Start, trak.End))
				{
					if (box.Type == "tkhd")
					{
						reader.BaseStream.Position = box.End - 8;
						track.Width = ReadFixed(reader);
						track.Height = ReadFixed(reader);
					}
					else if (box.Type == "mdia")
					{
						foreach (var child in ReadBoxes(reader, box.Start, box.End))
						{
							reader.BaseStream.Position = child.Start;
							if (child.Type == "mdhd")
								track.Duration = ReadHeader(reader, out _);
							else if (child.Type == "hdlr")
							{
								reader.ReadBytes(8);
								track.TrackTypeId = ReadType(reader);
								track.TrackType = track.TrackTypeId == "vide" ? MPEG4TrackType.Video
									: track.TrackTypeId == "soun" ? MPEG4TrackType.Audio : MPEG4TrackType.Custom;
							}
						}
					}
				}
				return track;
			}
		}
	}
}
