/*
 * Wraps record identifiers in small value types so that one kind of ID cannot be passed where
 * another is expected, while still converting freely to and from plain numbers. SourceID, MediaID
 * and PersonID hold either a number or, when the input text does not parse as an int, that text.
 * PlaceID, RelationshipID and RepositoryID hold only a number. Every type treats values above zero
 * as valid, and None and Any are fixed sentinel values. Equality, hashing and ToString all follow
 * which of the two forms a value holds.
 */
using System;
using System.ComponentModel;

namespace TaldaTor.Shared.Interfaces
{
    #region SourceID
    /// <summary>
    /// An ID built from text such as "42" becomes the number 42 with no text, so it equals
    /// (SourceID)42; text such as "abc" keeps _id at 0 and stores "abc".
    /// </summary>
    public struct SourceID : IEquatable<SourceID>, IEquatable<int>
    {
        /// <summary>
        /// Holds the number when _sid is null; it stays 0 when the ID holds text.
        /// </summary>
        private int _id;
        private string _sid;
        /// <summary>
        /// A default(SourceID) and an ID built from a null string both have _id 0 and _sid null, so
        /// both equal None.
        /// </summary>
        public static readonly SourceID None = 0;
        public static readonly SourceID Any = int.MaxValue;

        private SourceID(string id)
        {
            // TryParse sets _id to 0 when parsing fails, which is why a text ID always carries a
            // number of 0.
            if (int.TryParse(id, out _id))
                _sid = null;
            else
                _sid = id;
        }

        private SourceID(int id)
        {
            _id = id;
            _sid = null;
        }

        /// <summary>
        /// A text ID converts to 0 here, so callers needing the text must use ToString instead.
        /// </summary>
        public static implicit operator int(SourceID id)
        {
            return id._id;
        }

        public static implicit operator SourceID(int id)
        {
            return new SourceID(id);
        }

        public static implicit operator SourceID(string id)
        {
            return new SourceID(id);
        }

        /// <summary>
        /// Text IDs count as valid whatever they hold; numeric IDs must be above zero, so None and
        /// negatives are invalid while Any (int.MaxValue) passes.
        /// </summary>
        public bool IsValid
        {
            get
            {
                if (string.IsNullOrEmpty(_sid))
                    return _id > 0;
                return true;
            }
        }

        /// <summary>
        /// Gives back the text, or the number's decimal form, so converting the result back through
        /// the string operator rebuilds an equal ID.
        /// </summary>
        public override string ToString()
        {
            if (string.IsNullOrEmpty(_sid))
                return _id.ToString();
            return _sid;
        }

        public static bool operator ==(SourceID x, SourceID y)
        {
            return x.Equals(y);
        }

        public static bool operator !=(SourceID x, SourceID y)
        {
            return !x.Equals(y);
        }

        /// <summary>
        /// For numeric IDs the hash is the number itself; for text IDs _id is 0, so the hash is
        /// just the string's hash, which keeps equal values hashing alike.
        /// </summary>
        public override int GetHashCode()
        {
            var hash = _id;
            if (_sid != null)
                hash ^= _sid.GetHashCode();
            return hash;
        }

        public override bool Equals(object obj)
        {
            if (obj is SourceID)
                return Equals((SourceID)obj);
            // A boxed int is matched through Equals(int), so id.Equals((object)5) is true for
            // numeric 5 but false for any text ID.
            if (obj is int)
                return Equals((int)obj);
            return false;
        }

        public bool Equals(SourceID other)
        {
            // Both parts must match, with the text compared by the ordinal string equality
            // operator, so "ABC" and "abc" are different IDs.
            return _id == other._id && _sid == other._sid;
        }

        /// <summary>
        /// A text ID never equals a bare int, even 0, although its int conversion gives 0.
        /// </summary>
        public bool Equals(int other)
        {
            return string.IsNullOrEmpty(_sid) && _id == other;
        }
    }
    #endregion

    #region MediaID
    /// <summary>
    /// Same two-form ID as SourceID, with an added ordering so media IDs can be sorted.
    /// </summary>
    public struct MediaID : IEquatable<MediaID>, IEquatable<int>, IComparable<MediaID>
    {
        private int _id;
        private string _sid;
        public static readonly MediaID None = 0;
        public static readonly MediaID Any = int.MaxValue;

        private MediaID(string id)
        {
            if (int.TryParse(id, out _id))
                _sid = null;
            else
                _sid = id;
        }

        private MediaID(int id)
        {
            _id = id;
            _sid = null;
        }

        public static implicit operator int(MediaID id)
        {
            return id._id;
        }

        public static implicit operator MediaID(int id)
        {
            return new MediaID(id);
        }

        public static implicit operator MediaID(string id)
        {
            return new MediaID(id);
        }

        public bool IsValid
        {
            get
            {
                if (string.IsNullOrEmpty(_sid))
                    return _id > 0;
                return true;
            }
        }

        public override string ToString()
        {
            if (string.IsNullOrEmpty(_sid))
                return _id.ToString();
            return _sid;
        }

        public static bool operator ==(MediaID x, MediaID y)
        {
            return x.Equals(y);
        }

        public static bool operator !=(MediaID x, MediaID y)
        {
            return !x.Equals(y);
        }

        public override bool Equals(object obj)
        {
            if (obj is MediaID)
                return Equals((MediaID)obj);
            if (obj is int)
                return Equals((int)obj);
            return false;
        }

        public override int GetHashCode()
        {
            var hash = _id;
            if (_sid != null)
                hash ^= _sid.GetHashCode();
            return hash;
        }

        public bool Equals(MediaID other)
        {
            return _id == other._id && _sid == other._sid;
        }

        public int CompareTo(MediaID other)
        {
            // Text IDs all carry _id 0, so they sort between negative and positive numbers; for
            // example -1 comes before "abc", which comes before 1.
            var idComp = _id.CompareTo(other._id);
            if (idComp != 0)
                return idComp;
            // Among text keys the order comes from string.Compare, which is culture-sensitive
            // rather than ordinal.
            return string.Compare(_sid, other._sid);
        }

        public bool Equals(int other)
        {
            return string.IsNullOrEmpty(_sid) && _id == other;
        }
    }
    #endregion

    #region PersonID
    /// <summary>
    /// Routes component-model conversions, such as those used by property grids or binders, through
    /// PersonIDConverter.
    /// </summary>
    [TypeConverter(typeof(PersonIDConverter))]
    public struct PersonID : IEquatable<PersonID>, IEquatable<int>, IComparable<PersonID>
    {
        private int _id;
        private string _sid;
        public static readonly PersonID None = 0;
        public static readonly PersonID Any = int.MaxValue;

        private PersonID(string id)
        {
            if (int.TryParse(id, out _id))
                _sid = null;
            else
                _sid = id;
        }

        private PersonID(int id)
        {
            _id = id;
            _sid = null;
        }

        public static implicit operator int(PersonID id)
        {
            return id._id;
        }

        /// <summary>
        /// Requires the ID to hold text that the Guid constructor can parse; a numeric ID has null
        /// text, which the Guid constructor rejects with an ArgumentNullException.
        /// </summary>
        public static explicit operator Guid(PersonID id)
        {
            return new Guid(id._sid);
        }

        public static implicit operator PersonID(int id)
        {
            return new PersonID(id);
        }

        public static implicit operator PersonID(string id)
        {
            return new PersonID(id);
        }

        public static implicit operator PersonID(Guid id)
        {
            // Guid.ToString uses the hyphenated form, which int.TryParse never accepts, so the
            // result is always a text ID and converts back through the explicit Guid operator.
            return new PersonID(id.ToString());
        }

        public bool IsValid
        {
            get
            {
                if (string.IsNullOrEmpty(_sid))
                    return _id > 0;
                return true;
            }
        }

        public override string ToString()
        {
            if (string.IsNullOrEmpty(_sid))
                return _id.ToString();
            return _sid;
        }

        public static bool operator ==(PersonID x, PersonID y)
        {
            return x.Equals(y);
        }

        public static bool operator !=(PersonID x, PersonID y)
        {
            return !x.Equals(y);
        }

        public override bool Equals(object obj)
        {
            if (obj is PersonID)
                return Equals((PersonID)obj);
            if (obj is int)
                return Equals((int)obj);
            return false;
        }

        public override int GetHashCode()
        {
            var hash = _id;
            if (_sid != null)
                hash ^= _sid.GetHashCode();
            return hash;
        }

        public bool Equals(PersonID other)
        {
            return _id == other._id && _sid == other._sid;
        }

        public int CompareTo(PersonID other)
        {
            var idComp = _id.CompareTo(other._id);
            if (idComp != 0)
                return idComp;
            // Ties on the number fall back to string.Compare on the text, matching MediaID's
            // ordering.
            return string.Compare(_sid, other._sid);
        }

        public bool Equals(int other)
        {
            return string.IsNullOrEmpty(_sid) && _id == other;
        }
    }
    #endregion

    #region PlaceID
    /// <summary>
    /// Number-only ID: no text form exists, so equality, hashing and ToString all come straight
    /// from the int.
    /// </summary>
    public struct PlaceID : IEquatable<PlaceID>, IEquatable<int>
    {
        private int _id;
        public static readonly PlaceID None = 0;
        public static readonly PlaceID Any = int.MaxValue;

        private PlaceID(int id)
        {
            _id = id;
        }

        /// <summary>
        /// The number the ID wraps, as the int conversion gives it.
        /// </summary>
        public int Value
        {
            get { return _id; }
        }

        public static implicit operator int(PlaceID id)
        {
            return id._id;
        }

        public static implicit operator PlaceID(int id)
        {
            return new PlaceID(id);
        }

        public bool IsValid
        {
            get
            {
                return _id > 0;
            }
        }

        public override string ToString()
        {
            return _id.ToString();
        }

        public static bool operator ==(PlaceID x, PlaceID y)
        {
            return x.Equals(y);
        }

        public static bool operator !=(PlaceID x, PlaceID y)
        {
            return !x.Equals(y);
        }

        public override bool Equals(object obj)
        {
            if (obj is PlaceID)
                return Equals((PlaceID)obj);
            if (obj is int)
                return Equals((int)obj);
            return false;
        }

        public override int GetHashCode()
        {
            // The hash is the wrapped number, consistent with equality comparing only _id.
            return _id;
        }

        public bool Equals(PlaceID other)
        {
            return _id == other._id;
        }

        public bool Equals(int other)
        {
            // With no text form, any int equal to the wrapped number matches, including 0 for
            // None.
            return _id == other;
        }
    }
    #endregion

    #region RelationshipID
    /// <summary>
    /// Unlike the other ID types, the int constructor is public, so new RelationshipID(5) and the
    /// implicit conversion from 5 give the same value.
    /// </summary>
    public struct RelationshipID : IEquatable<RelationshipID>, IEquatable<int>
    {
        private int _id;
        public static readonly RelationshipID None = 0;
        public static readonly RelationshipID Any = int.MaxValue;

        public RelationshipID(int id)
        {
            _id = id;
        }

        public static implicit operator int(RelationshipID id)
        {
            return id._id;
        }

        public static implicit operator RelationshipID(int id)
        {
            return new RelationshipID(id);
        }

        public bool IsValid
        {
            get
            {
                // Only numbers above zero are valid, so None and negatives are not, while Any is.
                return _id > 0;
            }
        }

        public override string ToString()
        {
            return _id.ToString();
        }

        public static bool operator ==(RelationshipID x, RelationshipID y)
        {
            return x.Equals(y);
        }

        public static bool operator !=(RelationshipID x, RelationshipID y)
        {
            return !x.Equals(y);
        }

        public override bool Equals(object obj)
        {
            if (obj is RelationshipID)
                return Equals((RelationshipID)obj);
            if (obj is int)
                return Equals((int)obj);
            return false;
        }

        public override int GetHashCode()
        {
            return _id;
        }

        public bool Equals(RelationshipID other)
        {
            return _id == other._id;
        }

        public bool Equals(int other)
        {
            return _id == other;
        }
    }
    #endregion

    #region RepositoryID
    /// <summary>
    /// Number-only ID with the same rules as PlaceID but without a Value property; the wrapped
    /// number is reached through the implicit int conversion.
    /// </summary>
    public struct RepositoryID : IEquatable<RepositoryID>, IEquatable<int>
    {
        private int _id;
        public static readonly RepositoryID None = 0;
        public static readonly RepositoryID Any = int.MaxValue;

        private RepositoryID(int id)
        {
            _id = id;
        }

        public static implicit operator int(RepositoryID id)
        {
            return id._id;
        }

        public static implicit operator RepositoryID(int id)
        {
            return new RepositoryID(id);
        }

        public bool IsValid
        {
            get
            {
                // Zero, negatives and default(RepositoryID) are invalid; Any counts as valid
                // because it is above zero.
                return _id > 0;
            }
        }

        public override string ToString()
        {
            return _id.ToString();
        }

        public static bool operator ==(RepositoryID x, RepositoryID y)
        {
            return x.Equals(y);
        }

        public static bool operator !=(RepositoryID x, RepositoryID y)
        {
            return !x.Equals(y);
        }

        public override bool Equals(object obj)
        {
            if (obj is RepositoryID)
                return Equals((RepositoryID)obj);
            if (obj is int)
                return Equals((int)obj);
            return false;
        }

        public override int GetHashCode()
        {
            return _id;
        }

        public bool Equals(RepositoryID other)
        {
            return _id == other._id;
        }

        /// <summary>
        /// Matches any int equal to the wrapped number, so repositoryId.Equals(0) is true exactly
        /// when it equals None.
        /// </summary>
        public bool Equals(int other)
        {
            return _id == other;
        }
    }
    #endregion
}
