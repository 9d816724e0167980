/*
 * Connects a shared note API to the database note records of one container record of type DBT.
 * Notes are created, fetched, listed, attached and deleted through the database note manager, and
 * each record is wrapped as an FtmNote through Inflate and InnerInflate. A handler on the note
 * manager's NoteSaved event removes and disposes cached notes when a save carries no new values.
 * The create, delete, attach and detach overrides return null when the managers provider reports
 * read-only. The static helpers copy type, text and privacy between NoteData and database notes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using IDbNote = FTM.Data.DB.IDbNote;
using IDbNoteManager = FTM.Data.NextDB.Managers.IDbNoteManager;
using NoteManager = TaldaTor.Shared.NoteManager;
using NoteData = TaldaTor.Shared.Interfaces.NoteData;
using INote = TaldaTor.Shared.Interfaces.INote;
using INoteContainer = TaldaTor.Shared.Interfaces.INoteContainer;
using NoteContainerType = TaldaTor.Shared.Interfaces.NoteContainerType;
using NoteType = TaldaTor.Shared.Interfaces.NoteType;
using NoteID = TaldaTor.Shared.Interfaces.NoteID;
using System.ComponentModel;
using FTM.Shared;

namespace FTM.Data
{
	internal class FtmNoteManager<DBT> : NoteManager, IEditableObject 
		where DBT: DB.IDbDataObject
	{
		private readonly BaseManaged23<DBT> _container;
		private readonly IManagersProvider _managersProvider;
		private readonly IDbNoteManager _noteManager;

		public FtmNoteManager(BaseManaged23<DBT> container, IDbNoteManager noteManager, IManagersProvider managersProvider)
			: base(CacheFactory.CreateDefaultCache<INote>())
		{
			this._container = container;
			this._noteManager = noteManager;
			_managersProvider = managersProvider;

			// The same handler is removed in Dispose when disposing is true.
			WeakEventManagerHelper.AddHandler<IDbNoteManager, FTM.Data.DB.DataEventArgs>(_noteManager, "NoteSaved", new EventHandler<FTM.Data.DB.DataEventArgs>(DB_NoteSaved));
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				WeakEventManagerHelper.RemoveHandler<IDbNoteManager, FTM.Data.DB.DataEventArgs>(_noteManager, "NoteSaved", new EventHandler<FTM.Data.DB.DataEventArgs>(DB_NoteSaved));
			}

			base.Dispose(disposing);
		}

		private void DB_NoteSaved(object sender, FTM.Data.DB.DataEventArgs e)
		{
			// Only saves that report no new values evict the note from the cache, and the removed
			// entry is disposed if it is disposable.
			if (e.NewValues == null)
			{
				string key = null == this.Cache ? null : this.GetCacheKey((NoteID)e.Data.ID);
				if (null != key)
				{
					IDisposable disposable = this.Cache.Remove(key) as IDisposable;
					if (null != disposable)
					{
						disposable.Dispose();
					}
				}
			}
		}

		protected override INote InnerCreate(NoteData data)
		{
			if (_managersProvider.CheckReadOnly()) return null;

			// A missing NoteData gives category "0", and the note is initialized from default
			// note data.
			IDbNote dbNote = _noteManager.CreateNote(_container.Record, ((int)(data?.Type ?? 0)).ToString());
			// The helper also saves the new record before it is inflated.
			InitializeDbNoteWithNoteData(dbNote, data ?? new NoteData());
			return Inflate((NoteID)dbNote.ID, dbNote);
		}

		protected override NoteData InnerDelete(INote item)
		{
			if (_managersProvider.CheckReadOnly()) return null;

			FtmNote note = (FtmNote)item;
			NoteData noteData = new NoteData();
			// The snapshot is taken before Remove, so the caller gets the note's last values.
			InitializeNoteDataWithDbNote(noteData, note.Record);
			note.Record.Remove();
			return noteData;
		}

		protected override IList<INote> InnerGetAll()
		{
			// Every record returned for the container is wrapped through Inflate.
			return new List<IDbNote>(new List<IDbNote>(_managersProvider.NextDB.DbNoteManager.GetNotes(_container.Record)))
				.ConvertAll<INote>((IDbNote dbNote) => this.Inflate((NoteID)dbNote.ID, dbNote));
		}

		protected override INote InnerGet(NoteID id)
		{
			INote note = null;
			IDbNote dbNote = _noteManager.Get((int)id);
			if (null != dbNote)
			{
				note = this.Inflate((NoteID)dbNote.ID, dbNote);
			}
			return note;
		}

		public override INote Attach(INote item)
		{
			if (_managersProvider.CheckReadOnly()) return null;
			// A container may hold only one note of each type, so attaching a second one throws.
			if ((_container as INoteContainer).Notes.Find(item.Type) != null)
			{
				throw new InvalidOperationException("Container already has a note of this type");
			}

			IDbNote dbNote = ((FtmNote)item).Record;
			dbNote.Attach(_container.Record);
			return Inflate((NoteID)dbNote.ID, dbNote);
		}

		public override INote Detach(INote item)
		{
			if (_managersProvider.CheckReadOnly()) return null;
			// Unless read-only, where it returns null, this always throws.
			throw new InvalidOperationException("cannot detach notes");
		}

		protected override INote InnerInflate(NoteID id, object dbObj)
		{
			return new FtmNote(_managersProvider, dbObj as IDbNote, _container);
		}

		#region IEditableObject Members

		/// <summary>
		/// Edits are not buffered; all three edit methods do nothing.
		/// </summary>
		void IEditableObject.BeginEdit()
		{
		}

		void IEditableObject.CancelEdit()
		{
		}

		void IEditableObject.EndEdit()
		{
		}

		#endregion

		public static IDbNote InitializeDbNoteWithNoteData(IDbNote dest, NoteData src)
		{
			// The type is stored as its numeric value in text, for example a type with value 3
			// becomes "3", which Enum.Parse turns back into the same type.
			dest.Category = ((int)src.Type).ToString();
			// A null text leaves the record's existing text unchanged.
			if (src.Text != null)
				dest.Text = src.Text;
			dest.Private = src.IsPrivate;
			dest.Save();
			return dest;
		}

		public static NoteData InitializeNoteDataWithDbNote(NoteData dest, IDbNote src)
		{
			dest.ID = (NoteID) src.ID;
			dest.Text = src.Text;
			// A null or empty category maps to NoteType.Unknown.
			dest.Type = (string.IsNullOrEmpty(src.Category)) ? NoteType.Unknown : (NoteType)Enum.Parse(typeof(NoteType), src.Category);
			dest.IsPrivate = src.Private;
			return dest;
		}

		#region NoteContainer Members

		public override int Count
		{
			// The count is read from the database on every access.
			get { return _managersProvider.NextDB.DbNoteManager.GetNotesCount(_container.Record); }
		}

		#endregion
	}
}
