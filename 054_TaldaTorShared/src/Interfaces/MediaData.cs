using System;
using System.Drawing;

namespace TaldaTor.Shared.Interfaces
{
	/// <summary>
	/// Copyable snapshot of a media item.
	/// </summary>
	public class MediaData : ICloneable
	{
		public MediaID ID;
		public MediaID PID;
		public string Caption;
		public string Date;
		public string Description;
		public string Filename;
		public Image Thumbnail;
		public string Type;
		public bool IsPrivate;
		/// <summary>
		/// The kind of record to make (a folder or album holds other media).
		/// </summary>
		public FileTypeEnum FileType;
		/// <summary>
		/// The folder or album the new media goes into (0: the top).
		/// </summary>
		public int ParentID;

		public MediaData() { }

		/// <summary>
		/// Unlike the other data constructors, this one does not check for null input.
		/// </summary>
		public MediaData( IMedia mediaItem )
		{
			this.ID = mediaItem.ID;
            this.PID = mediaItem.PID;
            this.Caption = mediaItem.Caption;
			this.Date = mediaItem.Date;
			this.Description = mediaItem.Description;
			this.Filename = mediaItem.Filename;
			this.Thumbnail = mediaItem.Thumbnail;
			this.Type = mediaItem.Type;
			this.IsPrivate = mediaItem.IsPrivate;
		}

        /// <summary>
        /// Null counts as empty. Thumbnail, Type and IsPrivate are ignored, so an item with only a
        /// thumbnail is still empty.
        /// </summary>
        public static bool IsEmpty(MediaData data)
        {
            if (data == null) return true;

            return (string.IsNullOrEmpty(data.Caption) &&
                    string.IsNullOrEmpty(data.Date) &&
                    string.IsNullOrEmpty(data.Description) &&
                    string.IsNullOrEmpty(data.Filename) );
        }
        
        /// <summary>
        /// Shallow copy: the clone shares the same Thumbnail Image instance.
        /// </summary>
        public object Clone()
		{
			return this.MemberwiseClone();
		}
	}
}
