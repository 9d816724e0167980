/*
 * A note whose ID, type, text and privacy flag are copied out of NoteData when it is constructed;
 * reassigning the data's members afterwards does not change the note. The owner can be changed
 * internally but is read-only through IOwned.
 */
using System;

using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared.Data
{
	public class Note : INote, IOwned
	{
		private object _owner;
		private NoteID _id;
		private NoteType _type;
		private string _text;
		private bool _private;

		public Note(object owner, NoteData data)
		{
			_owner = owner;
			_id = data.ID;
			_type = data.Type;
			_text = data.Text;
			_private = data.IsPrivate;
		}

		#region INote
		internal object Owner
		{
			get { return _owner; }
			set { _owner = value; }
		}
		public NoteType Type
		{
			get { return _type; }
		}
		public string Text
		{
			get { return _text; }
			set { _text = value; }
		}
		public bool IsPrivate
		{
			get { return _private; }
			set { _private = value; }
		}
		#endregion
		#region IIdentifiable<NoteID>
		public NoteID ID
		{
			get { return _id; }
		}
		#endregion
		#region IOwned

		object IOwned.Owner
		{
			get { return Owner; }
		}
		#endregion
		#region IEquatable<INote> Members

		/// <summary>
		/// Notes compare equal by ID alone: text and type are ignored, and null is never equal.
		/// </summary>
		bool IEquatable<INote>.Equals(INote other)
		{
			if (other != null)
				return (_id == other.ID);
			else
				return false;
		}

		#endregion
	}
}
