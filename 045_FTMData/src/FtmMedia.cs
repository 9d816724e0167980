/*
 * Presents a media file record as an IMedia, with notes, tags, categories, folder hierarchy and
 * hash access. Property setters write to the record and save it, but do nothing when the provider
 * reports read-only. The constructor builds the note and tag managers and weakly subscribes to the
 * media link manager's MediaLinkSaved event. Matching events are forwarded to the owning
 * IMediaManager, and Dispose removes the subscription. Equality and hashing go by the record ID,
 * so separate wrappers of one file compare equal.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using FTM.Shared;
using TaldaTor.Shared;
using TaldaTor.Shared.Data;
using FTM.Data.DB;
using TaldaTor.Shared.Interfaces;
using FTM.Data.DF;
using FTM.Data.NextDB;
using FTM.Data.NextDB.Managers;

namespace FTM.Data
{
	public class FtmMedia : BaseManaged23<IDbMediaFile>, IMedia, IMediaServiceContainer, IMediaFileHashService, ICloneable, INoteContainer, ITaggable, IEquatable<IMedia>
	{
		private NoteManager _notes;
		private TagManager _tags;
		protected IManagersProvider _managersProvider;
		protected IMediaManager _ftmMediaManager;

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				WeakEventManagerHelper.RemoveHandler<IDbMediaLinkManager, DataEventArgs>(_managersProvider.NextDB.DbMediaLinkManager,
																			  "MediaLinkSaved",
																			  DB_MediaLinkSaved);
				if (_notes != null && _notes != null)
					_notes.Dispose();
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// A thumbnail kept only while the provider is read-only, where it cannot be saved. Being
		/// weak, it can be collected, and the getter then falls back to Record.Thumbnail.
		/// </summary>
		readonly WeakReference<Image> _readonlyImageRef =
			new WeakReference<Image>(null);

		internal FtmMedia(IManagersProvider managersProvider, IDbMediaFile dbMediaFile, IMediaManager ftmMediaManager)
			: base(dbMediaFile)
		{
			_managersProvider = managersProvider;
			// Initialize subscribes before _ftmMediaManager is assigned. DB_MediaLinkSaved uses ?.
			// so that an event arriving in that window is dropped rather than throwing.
			Initialize();
			_ftmMediaManager = ftmMediaManager;
		}

		private void Initialize()
		{
			_notes = new FtmNoteManager<IDbMediaFile>(this, _managersProvider.NextDB.DbNoteManager, _managersProvider);
			_tags = new FtmTagManager<IDbMediaFile>(_managersProvider, this);

			//These events can only be attached upon successful initialization
			WeakEventManagerHelper.AddHandler<IDbMediaLinkManager, DataEventArgs>(_managersProvider.NextDB.DbMediaLinkManager,
																			  "MediaLinkSaved",
																			  DB_MediaLinkSaved);
		}

		private void DB_MediaLinkSaved(object sender, DataEventArgs e)
		{
			// Links with no old values (new links) are always forwarded. Otherwise the media ID
			// held at index 3 of the old values must equal this media's ID.
			if (e.OldValues == null || (int)e.OldValues[3] == ID)
			{
				_ftmMediaManager?.DB_MediaLinkSaved(sender, e);
			}
		}

		public override string ToString()
		{
			// The caption is shown only if it is non-empty and the setting prefers captions;
			// otherwise the file name is shown without its directory.
			if (!String.IsNullOrEmpty(Record.Caption) && FTM.Shared.Settings.Default.UseMediaCaptionInsteadOfFilename)
			{
				return Record.Caption;
			}
			return Path.GetFileName(Record.FileName);
		}

		#region IMedia Members

		MediaID IIdentifiable<MediaID>.ID
		{
			get { return Record.ID; }
		}

		MediaID IMedia.PID
		{
			get { return Record.PID; }
		}

		string IMedia.Filename
		{
			get
			{
				return Record.FileName;
			}
			set
			{
				if (_managersProvider.CheckReadOnly())
					return;
				Record.FileName = value;
				// Both thumbnail copies depict the old file, so both are cleared before saving.
				_readonlyImageRef.SetTarget(null);
				Record.Thumbnail = null;
				Record.SaveWithoutTimeStamp();
			}
		}

		Image IMedia.Thumbnail
		{
			get
			{
				var imageNonObsolete = Record.Thumbnail;
				Image imageObsolete;
				_readonlyImageRef.TryGetTarget(out imageObsolete);

				// Example: read-only, with the record thumbnail null and a weak image still alive,
				// returns the weak image. In every other case the record thumbnail is returned,
				// even when it is null.
				if (_managersProvider.IsReadOnly && imageNonObsolete == null && imageObsolete != null)
				{
					return imageObsolete;
				}
				else
				{
					return imageNonObsolete;
				}
			}
			set
			{
				if (_managersProvider.IsReadOnly)
				{
					// In read-only mode the image is held only in memory and the record is not
					// touched.
					_readonlyImageRef.SetTarget(value);
					return;
				}
				_readonlyImageRef.SetTarget(null);

				Record.Thumbnail = value;
				Record.SaveWithoutTimeStamp();
			}
		}

		DateTime IMedia.FileModifiedTime { 
			get
			{
				return Record.FileModifiedTime;
			}
			set
			{
				if (_managersProvider.IsReadOnly)
					return;
				Record.FileModifiedTime = value;
				Record.Save();
			}
		}

		string IMedia.Caption
		{
			get
			{
				return Record.Caption;
			}
			set
			{
				if (_managersProvider.CheckReadOnly())
					return;
				Record.Caption = value;
				Record.Save();
			}
		}

		string IMedia.Date
		{
			get
			{
				return Record.FileDate;
			}
			set
			{
				if (_managersProvider.CheckReadOnly())
					return;
				Record.FileDate = value;
				Record.Save();
			}
		}

		string IMedia.Description
		{
			get
			{
				return Record.Description;
			}
			set
			{
				if (_managersProvider.CheckReadOnly())
					return;
				Record.Description = value;
				Record.Save();
			}
		}

		string IMedia.Type
		{
			get
			{
				return null;
			}
			set
			{

			}
		}

		bool IMedia.IsPrivate
		{
			get
			{
				return Record.IsPrivate;
			}
			set
			{
				if (_managersProvider.CheckReadOnly())
					return;
				Record.IsPrivate = value;
				Record.Save();
			}
		}

		bool IMedia.IsValid
		{
			get
			{
				return Record != null && Record.IsValid;
			}
		}

		bool IMedia.IsFolder => Record.IsFolder;

		/// <summary>
		/// Anything that is not a folder is reported as Picture.
		/// </summary>
		FileTypeEnum IMedia.FileType => Record.IsFolder ? FileTypeEnum.Folder : FileTypeEnum.Picture;

		/// <summary>
		/// The media whose parent is this folder.
		/// </summary>
		public IList<IMedia> ChildMedia
		{
			get
			{
				// A non-folder gets an empty list. A folder scans every media item from the global
				// manager, keeping FtmMedia items whose ParentId equals this ID.
				var children = new List<IMedia>();
				if (Record.IsFolder)
					foreach (IMedia media in _managersProvider.MediaManager.GetAll())
						if (media is FtmMedia ftmMedia && ftmMedia.Record.ParentId == ID)
							children.Add(media);
				return children;
			}
		}

		public int ParentId
		{
			get { return Record.ParentId; }
			set
			{
				Record.ParentId = value;
				Record.SaveWithoutTimeStamp();
			}
		}

		/// <summary>
		/// A ParentId of 0 means no parent.
		/// </summary>
		public IMedia Parent => Record.ParentId == 0 ? null : _managersProvider.MediaManager.Get(Record.ParentId);

		private bool _hashCalculationDisabled;

		/// <summary>
		/// The MD5 of the file; null when the file is missing or while the calculation is
		/// switched off (the file is being deleted).
		/// </summary>
		public string FileHash
		{
			get { return _hashCalculationDisabled ? null : Record.FileHash; }
		}

		/// <summary>
		/// The media object serves as its own hash service, so Enable and DisableCalculation toggle
		/// what FileHash on this instance returns.
		/// </summary>
		public IMediaFileHashService GetHashService()
		{
			return this;
		}

		void IMediaFileHashService.EnableCalculation()
		{
			_hashCalculationDisabled = false;
		}

		void IMediaFileHashService.DisableCalculation()
		{
			_hashCalculationDisabled = true;
		}

		/// <summary>
		/// The hash is read from the file on each read of FileHash, so nothing kept needs refreshing.
		/// </summary>
		void IMediaFileHashService.UpdateFileHash()
		{
		}

		#endregion

		#region ICategorized<string> Members

		IList<string> ICategorized<string>.Categories
		{
			get
			{
				// Each read builds a new case-insensitively sorted list from the tags currently
				// linked in the database. Edits to that list write through via the handlers below.
				// Separate reads give independent lists.
				var tmpList = new List<IDbTag>(_managersProvider.NextDB.DbTagManager.GetTags(Record));
				var categorys = new ManagedCollection<string>(
					tmpList.ConvertAll(t => t.Name));
				categorys.Sort((x, y) => String.Compare(x, y, true));

				categorys.ItemAdded += new EventHandler<EventArgs<string>>(categories_ItemAdded);
				categorys.ItemRemoved += new EventHandler<EventArgs<string>>(categories_ItemRemoved);
				categorys.ItemReplaced += new EventHandler<EventArgs<Replacement<string>>>(categories_ItemReplaced);
				categorys.ItemsCleared += new EventHandler<System.EventArgs>(categories_ItemsCleared);
				return categorys;
			}
		}

		void categories_ItemAdded(object sender, EventArgs<string> e)
		{
			// The list is re-sorted after each change so it stays case-insensitively ordered.
			if (_managersProvider.CheckReadOnly())
				return;
			(sender as ManagedCollection<string>).Sort((x, y) => String.Compare(x, y, true));

			// The name is looked up among existing media-file tags. An unknown name stays in the
			// list, but no link is written.
			var tag = _managersProvider.NextDB.DbTagManager.GetTag(e.Data, NextDbUtil.MediaFile);
			if (tag != null)
			{
				_managersProvider.NextDB.DbTagLinkManager.AttachTag(Record, tag);
			}
		}

		void categories_ItemRemoved(object sender, EventArgs<string> e)
		{
			if (_managersProvider.CheckReadOnly())
				return;
			(sender as ManagedCollection<string>).Sort((x, y) => String.Compare(x, y, true));

			var tag = _managersProvider.NextDB.DbTagManager.GetTag(e.Data, NextDbUtil.MediaFile);
			if (tag != null)
			{
				_managersProvider.NextDB.DbTagLinkManager.DetachTag(Record, tag);
			}
		}

		void categories_ItemReplaced(object sender, EventArgs<Replacement<string>> e)
		{
			if (_managersProvider.CheckReadOnly())
				return;
			(sender as ManagedCollection<string>).Sort((x, y) => String.Compare(x, y, true));

			// Each side of the replacement is handled independently. A missing old tag still lets
			// the new one attach, and vice versa.
			var tagOld = _managersProvider.NextDB.DbTagManager.GetTag(e.Data.Old, NextDbUtil.MediaFile);
			var tagNew = _managersProvider.NextDB.DbTagManager.GetTag(e.Data.New, NextDbUtil.MediaFile);

			if (tagOld != null)
			{
				_managersProvider.NextDB.DbTagLinkManager.DetachTag(Record, tagOld);
			}
			if (tagNew != null)
			{
				_managersProvider.NextDB.DbTagLinkManager.AttachTag(Record, tagNew);
			}
		}

		void categories_ItemsCleared(object sender, System.EventArgs e)
		{
			if (_managersProvider.CheckReadOnly())
				return;

			// Clearing detaches every tag linked in the database, not just the names that were in
			// the list.
			foreach (var tagXref in _managersProvider.NextDB.DbTagManager.GetTags(Record))
				_managersProvider.NextDB.DbTagLinkManager.DetachTag(Record, tagXref);
		}

		#endregion

		#region IManaged implementation

		void IMedia.MediaFileContentChanged()
		{
			Record.MediaFileContentChanged();
		}

		void IMedia.MediaItemUpdateCreationDateToNowUtc()
		{
			Record.MediaItemUpdateCreationDateToNowUtc();
		}

		#endregion

		#region INoteContainer Members

		NoteManager INoteContainer.Notes
		{
			get { return _notes; }
		}

		#endregion

		#region IEquatable<IMedia> Members

		public override bool Equals(object obj)
		{
			IMedia media = obj as IMedia;
			if (media != null)
			{
				// Non-IMedia objects fall back to the base equality.
				return (this as IEquatable<IMedia>).Equals(media);
			}
			else
			{
				return base.Equals(obj);
			}
		}

		bool IEquatable<IMedia>.Equals(IMedia other)
		{
			// Only record IDs are compared, so an FtmMedia and an FtmLinkedMedia for the same file
			// are equal, which keeps them consistent with GetHashCode.
			return other != null && Record.ID == other.ID;
		}

		#endregion

		public override int GetHashCode()
		{
			return Record.ID;
		}

		public object Clone()
		{
			// The clone is always a plain FtmMedia sharing this record. It gets new note and tag
			// managers and its own event subscription.
			return new FtmMedia(_managersProvider, Record, _ftmMediaManager);
		}

		#region ITaggable Members

		TagManager ITaggable.Tags
		{
			get { return _tags; }
		}
		#endregion

		private const int MaxThumbnailSize = 128;
	}
}
