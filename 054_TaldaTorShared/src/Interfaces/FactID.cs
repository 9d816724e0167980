/*
 * Identifies a fact by a number or by a non-numeric string, and is built implicitly from either.
 * Strings that parse as integers become numeric ids, so "42" and 42 compare equal and hash alike.
 * Any other string is kept as text beside a zero number.
 */
using System;

namespace TaldaTor.Shared.Interfaces
{
	[Serializable]
	public struct FactID : IEquatable<FactID>, IEquatable<int>
	{
		public static readonly FactID None = (FactID)0;
		public static readonly FactID Any = (FactID)int.MaxValue;
		// The name the event grid gives None.
		public static readonly FactID Empty = None;

		int _id;
		string _sid;

		/// <summary>
		/// When TryParse fails it sets _id to 0, so every string key pairs with a zero number.
		/// </summary>
		FactID(string id)
		{
			if (!int.TryParse(id, out _id))
			{
				_sid = id;
			}
			else
			{
				_sid = null;
			}
		}

		FactID(int id)
		{
			_id = id;
			_sid = null;
		}

		/// <summary>
		/// A string-keyed id converts to 0 here, so the number alone cannot tell it apart from
		/// None.
		/// </summary>
		public static implicit operator int(FactID id)
		{
			return id._id;
		}

		public static implicit operator FactID(int id)
		{
			return new FactID(id);
		}

		public static implicit operator FactID(string id)
		{
			return new FactID(id);
		}

		public bool IsValid
		{
			get
			{
				return !string.IsNullOrEmpty(_sid) || _id > 0;
			}
		}

		public override string ToString()
		{
			if (string.IsNullOrEmpty(_sid))
			{
				return _id.ToString();
			}
			return _sid;
		}

		public static bool operator ==(FactID x, FactID y)
		{
			return x.Equals(y);
		}

		public static bool operator !=(FactID x, FactID y)
		{
			return !x.Equals(y);
		}

		public override bool Equals(object obj)
		{
			if (obj is FactID)
			{
				return Equals((FactID)obj);
			}
			if (obj is int)
			{
				return Equals((int)obj);
			}
			return false;
		}
		/// <summary>
		/// XORs the string's hash into the number. A numeric id hashes to its own value, so 7
		/// hashes to 7.
		/// </summary>
		public override int GetHashCode()
		{
			int r = _id;
			if (_sid != null)
			{
				unchecked
				{
					r ^= _sid.GetHashCode();
				}
			}
			return r;
		}

		public bool Equals(FactID other)
		{
			return _id == other._id && _sid == other._sid;
		}

		/// <summary>
		/// Matches only numeric ids, so "abc" never equals 0 even though its number is 0.
		/// </summary>
		public bool Equals(int other)
		{
			return string.IsNullOrEmpty(_sid) && _id == other;
		}
	}
}
