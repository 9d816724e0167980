using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using FTM.Shared.Controls;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.Data
{
	/// <summary>
	/// A person's photo cut to the person's crop: the source media with the crop kept in the
	/// person's record; its file is the person's profile picture.
	/// </summary>
	public class FtmCroppedMedia : IFtmCroppedMedia
	{
		private readonly IMedia _source;
		private readonly string _profilePath;

		public FtmCroppedMedia(IMedia source, ICropShape cropShape, string profilePath)
		{
			_source = source;
			CropShape = cropShape;
			_profilePath = profilePath;
		}

		public IMedia SourceMedia => _source;

		public ICropShape CropShape { get; }

		public bool IsImageSizeChanged
		{
			get
			{
				CropRect crop = CropShape as CropRect;
				if (crop == null || crop.ImageWidth <= 0 || !File.Exists(_source.Filename))
					return true;
				try
				{
					using (Image image = Image.FromFile(_source.Filename))
						return image.Width != (int)crop.ImageWidth || image.Height != (int)crop.ImageHeight;
				}
				catch (Exception)
				{
					return true;
				}
			}
		}

		public bool HasThumbnailOnly => !File.Exists(_source.Filename) && !File.Exists(_profilePath);

		public bool IsOriginalImageChanged
		{
			get
			{
				string hash = CropShape?.OriginalFileHash;
				if (string.IsNullOrEmpty(hash))
					return false;
				string fileHash = _source.FileHash;
				return fileHash != null && fileHash != hash;
			}
		}

		/// <summary>
		/// The profile picture; it is written by the person, so setting it is ignored.
		/// </summary>
		public string Filename
		{
			get { return _profilePath; }
			set { }
		}

		public MediaID ID => _source.ID;

		public MediaID PID => _source.PID;

		public Image Thumbnail
		{
			get { return _source.Thumbnail; }
			set { _source.Thumbnail = value; }
		}

		public string Caption
		{
			get { return _source.Caption; }
			set { _source.Caption = value; }
		}

		public string Date
		{
			get { return _source.Date; }
			set { _source.Date = value; }
		}

		public string Description
		{
			get { return _source.Description; }
			set { _source.Description = value; }
		}

		public DateTime FileModifiedTime
		{
			get { return _source.FileModifiedTime; }
			set { _source.FileModifiedTime = value; }
		}

		public string Type
		{
			get { return _source.Type; }
			set { _source.Type = value; }
		}

		public bool IsPrivate
		{
			get { return _source.IsPrivate; }
			set { _source.IsPrivate = value; }
		}

		public bool IsValid => _source.IsValid;

		public bool IsFolder => false;

		public FileTypeEnum FileType => _source.FileType;

		public string FileHash => File.Exists(_profilePath) ? _source.FileHash : null;

		public IList<string> Categories => _source.Categories;

		public IList<IMedia> ChildMedia => new List<IMedia>();

		public int ParentId { get => _source.ParentId; set => _source.ParentId = value; }

		public IMedia Parent => _source.Parent;

		public void MediaFileContentChanged()
		{
			_source.MediaFileContentChanged();
		}

		public void MediaItemUpdateCreationDateToNowUtc()
		{
			_source.MediaItemUpdateCreationDateToNowUtc();
		}

		public override string ToString()
		{
			return _source.ToString();
		}
	}
}
