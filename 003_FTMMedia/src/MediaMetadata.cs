using System;
using System.IO;
using System.Windows.Media.Imaging;

namespace FTM.Media
{
	/// <summary>
	/// Extracts media metadata from the file
	/// </summary>
	public class MediaMetadata
	{
		/// <summary>
		/// Caption of metadata
		/// </summary>
		public string Caption { get; private set; }

		/// <summary>
		/// Description of metadata
		/// </summary>
		public string Description { get; private set; }

		/// <summary>
		/// Date of metadata
		/// </summary>
		public string Date { get; private set; }

		/// <summary>
		/// Constructor
		/// </summary>
		public MediaMetadata()
		{
		}

		/// <summary>
		/// Read the metadata for the media item
		/// </summary>
		/// <param name="media">IMedia type to check</param>
		/// <returns>Flag indicating if data is found and valid</returns>
		public bool ReadData(TaldaTor.Shared.Interfaces.IMedia media)
		{
			// A null media item or an empty filename returns false without touching the disk.
			return (media != null && !String.IsNullOrEmpty(media.Filename) && ReadData(media.Filename));
		}

		/// <summary>
		/// Read the caption for the filename
		/// </summary>
		/// <param name="filename">The filename that needs its caption info</param>
		/// <returns>Flag indicating if data is found and valid</returns>
		public bool ReadData(string filename)
		{
			// Caption, Description and Date are cleared first, so a reused instance keeps no
			// values from an earlier read.
			Caption = null;
			Description = null;
			Date = null;
			try {
				if (IsValidImage(filename)) {
					using (Stream stream = File.Open(filename,FileMode.Open,FileAccess.Read)) {
						// With BitmapCacheOption.None the decoder reads from the stream on demand,
						// so the metadata has to be read inside the using block. Only the first
						// frame is used, even for multi-page TIFF.
						BitmapDecoder b = BitmapDecoder.Create(stream, BitmapCreateOptions.PreservePixelFormat | BitmapCreateOptions.IgnoreColorProfile, BitmapCacheOption.None);

						if (b != null && b.Frames[0] != null) {
							BitmapMetadata m = b.Frames[0].Metadata as BitmapMetadata;

							if (m != null) {
								Caption = m.Title;
								Description = m.Comment;
								Date = m.DateTaken;
							}
						}
					}
				}
			}
			catch {
				return false;
			}

			// True when any one field has a value; for example, an empty caption and description
			// with a date taken still counts as found.
			return !(String.IsNullOrEmpty(Caption) && String.IsNullOrEmpty(Description)) || (!String.IsNullOrEmpty(Date));
		}

		//-----------------------------
		// Private functions
		//-----------------------------

		/// <summary>
		/// Is the filename a supported type to read metadata
		/// </summary>
		/// <param name="filename">filename to check</param>
		/// <returns>Flag indicating if type is valid</returns>
		private bool IsValidImage(string filename)
		{
			if (Shared.ImageUtils.IsImage(filename)) {
				// Lower-cased so ".JPG" matches; other image types that IsImage accepts still
				// return false.
				string ext = Path.GetExtension(filename).ToLower();
				if (ext == ".tif" || ext == ".tiff" || ext == ".jpg" || ext == ".jpeg") {
					return true;
				}
			}
			return false;
		}
	}
}
