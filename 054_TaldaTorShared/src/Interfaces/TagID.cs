/*
 * Identifies a tag by a number or a non-numeric string, converting implicitly from int or string
 * just as FactID does. It also defines an ordering, so tags can be sorted.
 */
using System;

namespace TaldaTor.Shared.Interfaces
{
	public struct TagID : IEquatable<TagID>, IEquatable<int>, IComparable<TagID>
	{
		public static readonly TagID None = (TagID)0;
		public static readonly TagID Any = (TagID)int.MaxValue;

		int _id;
		string _sid;

		/// <summary>
		/// A string that parses, such as "12", becomes numeric id 12 with no text. Otherwise _id is
		/// left at 0 and the string is kept.
		/// </summary>
		TagID(string id)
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

		TagID(int id)
		{
			_id = id;
			_sid = null;
		}
		public static implicit operator int(TagID id)
		{
			return id._id;
		}

		public static implicit operator TagID(int id)
		{
			return new TagID(id);
		}

		public static implicit operator TagID(string id)
		{
			return new TagID(id);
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

		public static bool operator ==(TagID x, TagID y)
		{
			return x.Equals(y);
		}

		public static bool operator !=(TagID x, TagID y)
		{
			return !x.Equals(y);
		}

		public override bool Equals(object obj)
		{
			if (obj is TagID)
			{
				return Equals((TagID)obj);
			}
			if (obj is int)
			{
				return Equals((int)obj);
			}
			return false;
		}
		/// <summary>
		/// Numeric ids hash to their own value, so they stay consistent with Equals(int) through
		/// the object overload.
		/// </summary>
		public override int GetHashCode()
		{
			var r = _id;
			if (_sid != null)
			{
				unchecked
				{
					r ^= _sid.GetHashCode();
				}
			}
			return r;
		}

		public bool Equals(TagID other)
		{
			return _id == other._id && _sid == other._sid;
		}

		/// <summary>
		/// Orders by number first and uses a culture-sensitive string compare only on ties, where a
		/// null string sorts first. So -3 precedes None (0, null), None precedes "abc" (0, "abc"),
		/// and "abc" precedes 5.
		/// </summary>
		public int CompareTo(TagID other)
		{
			var c = _id.CompareTo(other._id);
			return c == 0 ? string.Compare(_sid, other._sid) : c;
		}

		public bool Equals(int other)
		{
			return string.IsNullOrEmpty(_sid) && _id == other;
		}
	}
}
