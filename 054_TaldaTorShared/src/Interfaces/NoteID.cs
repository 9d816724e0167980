/*
 * A strongly typed note id around an int, convertible implicitly both ways.
 */
using System;

namespace TaldaTor.Shared.Interfaces
{
	public struct NoteID : IEquatable<NoteID>, IEquatable<int>
	{
		private int _id;

		private NoteID( int id ) { _id = id; }
		public static implicit operator int( NoteID id ) { return id._id; }
		public static implicit operator NoteID( int id ) { return new NoteID( id ); }
		public override string ToString() { return _id.ToString(); }

		/// <summary>
		/// Matches a boxed NoteID or a boxed int holding the same number; anything else, including
		/// null, gives false.
		/// </summary>
		public override bool Equals(object obj)
		{
			if ( obj is NoteID )
				return Equals( ( NoteID ) obj );
			else
				return obj is int && Equals( ( int ) obj );
		}

		/// <summary>
		/// The number itself, which agrees with Equals and with int's hash.
		/// </summary>
		public override int GetHashCode()
		{
			return _id;
		}

		public bool Equals( NoteID other )
		{
			return _id == other._id;
		}

		public bool Equals( int other )
		{
			return _id == other;
		}
	}
}
