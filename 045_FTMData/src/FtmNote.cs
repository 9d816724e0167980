/*
 * Wraps a note record as an INote belonging to an owner supplied at construction. The note weakly
 * subscribes to NoteSaved, reacts only to saves of its own ID by calling the base OnRecordSaved,
 * and unsubscribes on Dispose. Text and privacy writes are skipped when the provider is read-only,
 * and are otherwise saved immediately.
 */
using System;
using System.ComponentModel;
using FTM.Shared;
using TaldaTor.Shared;
using TaldaTor.Shared.Data;
using DB = FTM.Data.DB;
using TaldaTor.Shared.Interfaces;
using FTM.Data.NextDB.Managers;

namespace FTM.Data
{
	class FtmNote : BaseManaged23<DB.IDbNote>, INote, IOwned
	{
		#region IOwned Implementation
		private object _owner;
		private IManagersProvider _managersProvider;
		#endregion

		internal FtmNote(IManagersProvider managersProvider, DB.IDbNote dbNote, object owner)
			: base(dbNote)
		{
			_owner = owner;
			_managersProvider = managersProvider;

			//These events can only be attached upon successful initialization
			WeakEventManagerHelper.AddHandler<IDbNoteManager, DB.DataEventArgs>(_managersProvider.NextDB.DbNoteManager,
																								"NoteSaved",
																								DB_NoteSaved);
		}

		private void DB_NoteSaved(object sender, DB.DataEventArgs e)
		{
			// Every note instance receives every note save, so this ID check limits the refresh to
			// its own record.
			if (ID.Equals(e.Data.ID))
			{
				OnRecordSaved(e);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				WeakEventManagerHelper.RemoveHandler<IDbNoteManager, DB.DataEventArgs>(_managersProvider.NextDB.DbNoteManager,
																									"NoteSaved",
																									DB_NoteSaved);
			}
			base.Dispose(disposing);
		}

		#region INote Members

		NoteID IIdentifiable<NoteID>.ID
		{
			get { return ID; }
		}

		NoteType INote.Type
		{
			get
			{
				if (String.IsNullOrEmpty(Record.Category))
				{
					return NoteType.Note;
				}

				// An empty category means a plain note. Any other value must match a NoteType
				// member name, otherwise Enum.Parse throws an ArgumentException.
				return (NoteType)Enum.Parse(typeof(NoteType), Record.Category);
			}
		}

		bool INote.IsPrivate
		{
			get
			{
				return Record.Private;
			}
			set
			{
				if (_managersProvider.CheckReadOnly())
					return;
				Record.Private = value;
				Record.Save();
			}
		}

		string INote.Text
		{
			get
			{
				return Record.Text;
			}
			set
			{
				if (_managersProvider.CheckReadOnly())
					return;
				Record.Text = value;
				Record.Save();
			}
		}

		#endregion

		public object Owner
		{
			get { return _owner; }
		}

		#region IEquatable<IIdentifiable<NoteID>> Members

		bool IEquatable<INote>.Equals(INote other)
		{
			// Notes are equal when their IDs match, whatever their text or owner.
			return other != null && ID == other.ID;
		}

		#endregion
	}
}
