/*
 * Wraps a MediaData as a single picture item, forwarding most properties to that data, and keeps
 * ordering and categories in its own fields. The thumbnail is tied to the file on disk. Unless
 * ShowThumbnailsNotOnFileSystem is set, changing Filename, or reading Thumbnail when the file is
 * missing, clears the stored thumbnail. Modification time and hash are read straight from the file
 * system.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Drawing;

using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared.Data
{
	public class Media : IMedia, ICategorized<string>, IOrdered
	{
		private int _order;
		private MediaData _data;
		private bool _showThumbsNotOnFileSystem;

		/// <summary>
		/// The caption wins when it is non-empty; otherwise only the file name part of the path is
		/// shown, e.g. a Filename of "photos/a.jpg" gives "a.jpg".
		/// </summary>
		public override string ToString()
		{
			if (!string.IsNullOrEmpty(_data.Caption))
				return _data.Caption;

			return Path.GetFileName(_data.Filename);
		}

		/// <summary>
		/// All later reads and writes go to the object returned by md.Clone(), not to md.
		/// </summary>
		public Media(MediaData md)
		{
			Initialize((MediaData)md.Clone());
		}

		private void Initialize(MediaData data)
		{
			_data = data;
		}

		public MediaID PID
		{
			get { return _data.PID; }
		}

		private List<string> _categories = new List<string>();
		public string Filename
		{
			get
			{
				return _data.Filename;
			}
			set
			{
				_data.Filename = value;

				if (_showThumbsNotOnFileSystem == false)
				{
					_data.Thumbnail = null;
				}
			}
		}
		public bool ShowThumbnailsNotOnFileSystem
		{
			get
			{
				return _showThumbsNotOnFileSystem;
			}
			set
			{
				_showThumbsNotOnFileSystem = value;
			}
		}
		public Image Thumbnail
		{
			get
			{
				// This getter has a side effect: the cleared thumbnail stays null even if the file
				// later reappears.
				if (File.Exists(_data.Filename) == false && _showThumbsNotOnFileSystem == false)
				{
					_data.Thumbnail = null;
				}
				return _data.Thumbnail;
			}
			set
			{
				_data.Thumbnail = value;
			}
		}
		public string Caption
		{
			get
			{
				return _data.Caption;
			}
			set
			{
				_data.Caption = value;
			}
		}
		public string Date
		{
			get
			{
				return _data.Date;
			}
			set
			{
				_data.Date = value;
			}
		}
		public string Description
		{
			get
			{
				return _data.Description;
			}
			set
			{
				_data.Description = value;
			}
		}
		public DateTime FileModifiedTime
		{
			get
			{
				FileInfo info = new FileInfo(_data.Filename);
				return info.LastWriteTime;
			}
			// Sets the file's last-write time on disk; read-only files are left unchanged without
			// an error.
			set
			{
				FileInfo info = new FileInfo(_data.Filename);
				if (info.IsReadOnly == false)
				{
					info.LastWriteTime = value;
				}
			}
		}
		public string Type
		{
			get
			{
				return _data.Type;
			}
			set
			{
				_data.Type = value;
			}
		}
		public bool IsPrivate
		{
			get
			{
				return _data.IsPrivate;
			}
			set
			{
				_data.IsPrivate = value;
			}
		}

		bool IMedia.IsValid
		{
			get
			{
				return true;
			}
		}

		// MediaData names one file.
		bool IMedia.IsFolder => false;

		FileTypeEnum IMedia.FileType => FileTypeEnum.Picture;

		IList<IMedia> IMedia.ChildMedia => new List<IMedia>();

		int IMedia.ParentId { get; set; }

		IMedia IMedia.Parent => null;

		/// <summary>
		/// Lowercase hex MD5 of the file contents, 32 characters long; null when there is no file
		/// name or the file does not exist.
		/// </summary>
		string IMedia.FileHash
		{
			get
			{
				string filename = ((IMedia)this).Filename;
				if (string.IsNullOrEmpty(filename) || !File.Exists(filename))
					return null;
				using (var md5 = System.Security.Cryptography.MD5.Create())
				using (var stream = File.OpenRead(filename))
					return BitConverter.ToString(md5.ComputeHash(stream)).Replace("-", "").ToLowerInvariant();
			}
		}

		void IMedia.MediaFileContentChanged()
		{
		}

		void IMedia.MediaItemUpdateCreationDateToNowUtc()
		{
		}

		public MediaID ID
		{
			get
			{
				return _data.ID;
			}
		}

		public IList<string> Categories
		{
			get { return _categories; }
		}

		public int Order
		{
			get
			{
				return _order;
			}
			set
			{
				_order = value;
			}
		}
	}
}
