using System.Collections.Generic;
using System.Drawing;
using System.IO;
using TaldaTor.Shared.Interfaces;

namespace FTM.Media.Views
{
	/// <summary>
	/// The images the media lists show, kept per media: the thumbnail, or for a file not found the
	/// thumbnail with the missing text written over it. Shared by every list.
	/// </summary>
	internal static class MediaCache
	{
		private static readonly Dictionary<IMedia, Image> _images = new Dictionary<IMedia, Image>();

		public static Font MissingFont { get; set; }
		public static string MissingText { get; set; }

		/// <summary>
		/// The cell size in pixels of a thumbnail size.
		/// </summary>
		public static int GetMediaSize(MediaSize size)
		{
			switch (size)
			{
				case MediaSize.Icon: return 32;
				case MediaSize.Small: return 64;
				case MediaSize.Medium: return 96;
				case MediaSize.Large: return 128;
				default: return 192;
			}
		}

		public static Image GetImage(IMedia media)
		{
			lock (_images)
			{
				if (!_images.TryGetValue(media, out Image image))
				{
					image = media.Thumbnail;
					if (image != null && !string.IsNullOrEmpty(media.Filename) && !File.Exists(media.Filename) && MissingText != null)
					{
						image = new Bitmap(image);
						using (Graphics g = Graphics.FromImage(image))
							g.DrawString(MissingText, MissingFont ?? SystemFonts.DefaultFont, Brushes.Red, new RectangleF(0, 0, image.Width, image.Height));
					}
					_images[media] = image;
				}
				return image;
			}
		}

		/// <summary>
		/// Takes the media's image anew (after its file changed).
		/// </summary>
		public static Image LoadImage(IMedia media)
		{
			UpdateMedia(media);
			return GetImage(media);
		}

		/// <summary>
		/// Drops the media's image: the next drawing takes its new thumbnail.
		/// </summary>
		public static void UpdateMedia(IMedia media)
		{
			lock (_images)
				_images.Remove(media);
		}

		public static void ClearCache()
		{
			lock (_images)
				_images.Clear();
		}
	}
}
