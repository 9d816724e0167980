using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text;
using LINQPad;
using Newtonsoft.Json;

namespace Fenbera.PersonModel
{
    /// <summary>
    /// Defines the gids and Identifier on the gids at the database level
    /// </summary>
    public class GID : ICustomMemberProvider
    {
        /// <summary>
        /// Null means the part was never given. The public properties report null as 0, so null and
        /// 0 compare equal.
        /// </summary>
        private int? _collectionId;
        private int? _groupId;
        private long? _identifier;
        /// <summary>
        /// Cached text form, built lazily by Value and cleared whenever Parse changes the parts.
        /// </summary>
        private string _value;


        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="GID" /> class.
        /// </summary>
        public GID()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GID" /> class.
        /// </summary>
        /// <param name="collectionId"> </param>
        public GID(int collectionId)
        {
            _identifier = null;
            _collectionId = collectionId;
            _groupId = null;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GID" /> class.
        /// </summary>
        /// <param name="value">The value to construct the GID object with.  Note that this value cannot be null.</param>
        /// <exception cref="System.ArgumentNullException">value;The value of an GID cannot be null</exception>
        public GID(string value)
        {
            if (value == null)
                throw new ArgumentNullException("value", "The value of an GID cannot be null");

            _identifier = null;
            _collectionId = null;
            _groupId = null;
            // Parse may throw FormatException or OverflowException on a part that is not a number.
            Parse(value);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GID" /> class.
        /// </summary>
        /// <param name="collectionId">The collection id.</param>
        /// <param name="groupId">The group id.</param>
        public GID(int collectionId, int groupId)
        {
            _identifier = null;
            _collectionId = collectionId;
            _groupId = groupId;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GID" /> class.
        /// </summary>
        /// <param name="identifier"> </param>
        /// <param name="collectionId"> </param>
        public GID(long identifier, int collectionId)
        {
            _identifier = identifier;
            _collectionId = collectionId;
            _groupId = null;
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="GID" /> class.
        /// </summary>
        /// <param name="identifier"> </param>
        /// <param name="collectionId"> </param>
        /// <param name="groupId"> </param>
        public GID(long identifier, int collectionId, int groupId)
        {
            _identifier = identifier;
            _collectionId = collectionId;
            _groupId = groupId;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GID" /> class.
        /// </summary>
        /// <param name="identifier">The identifier.</param>
        /// <param name="collectionId">The collection.</param>
        /// <param name="groupId">The group.</param>
        public GID(string identifier, string collectionId = null, string groupId = null)
        {
            // An empty or null part stays unset; any other text must parse or the constructor
            // throws.
            if (!string.IsNullOrEmpty(identifier))
                _identifier = long.Parse(identifier);

            if (!string.IsNullOrEmpty(collectionId))
                _collectionId = int.Parse(collectionId);

            if (!string.IsNullOrEmpty(groupId))
                _groupId = int.Parse(groupId);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the collection id.
        /// </summary>
        /// <value> The collection id. </value>
        [JsonIgnore]
        public int CollectionId { get { return _collectionId ?? 0; } }

        /// <summary>
        /// Gets the group id.
        /// </summary>
        /// <value> The group id. </value>
        [JsonIgnore]
        public int GroupId { get { return _groupId ?? 0; } }

        /// <summary>
        /// Gets the identifier.
        /// </summary>
        /// <value> The identifier. </value>
        [JsonIgnore]
        public long Identifier { get { return _identifier ?? 0; } }

        /// <summary>
        /// Gets a value indicating whether this instance has a valid GID id.
        /// </summary>
        /// <value> <c>true</c> if this instance is assigned; otherwise <c>false</c> . </value>
        [JsonIgnore]
        public bool IsAssigned
        {
            get
            {
                // Assigned means a non-zero identifier or collection. A GID holding only a group
                // id counts as unassigned.
                return _identifier != null && _identifier != 0
                       || _collectionId != null && _collectionId != 0;
            }
        }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>The value.</value>
        [JsonProperty("v")]
        public string Value
        {
            get
            {
                if (_value == null)
                {
                    // Zero and null parts are left out. For example, 5 with collection 9000 and
                    // group 7 gives "5:9000:7", and group 7 alone gives "::7".
                    var stringBuilder = new StringBuilder((_identifier == null || _identifier == 0 ? string.Empty : _identifier.Value.ToString(CultureInfo.InvariantCulture)));

                    if (_collectionId != null && _collectionId != 0)
                        stringBuilder.Append(":" + _collectionId);

                    if (_groupId != null && _groupId != 0)
                    {
                        // The extra colon keeps the group in the third slot when there is no
                        // collection, so Parse reads it back as a group.
                        if (_collectionId == null || _collectionId == 0)
                            stringBuilder.Append(":");
                        stringBuilder.Append(":" + _groupId);
                    }

                    _value = stringBuilder.ToString();
                }
                // An all-empty GID gives null here, never an empty string.
                return _value.Length > 0 ? _value : null;
            }
            set
            {
                // A blank value is ignored and keeps the current parts.
                if (!string.IsNullOrWhiteSpace(value))
                {
                    // Parse only overwrites the parts it finds, so parts missing from the new
                    // string keep their old values.
                    Parse(value);
                    _value = null;
                }
            }
        }

        #endregion

		#region Public Methods

        /// <summary>
        /// Use the Equality operator to determine if values are equal
        /// </summary>
        public override bool Equals(object other)
        {
            // Equality treats a null part and 0 as the same, matching Value, which omits both.
            return other is GID && (GID)other == this;
        }

        /// <summary>
        /// Gets the collection id.
        /// </summary>
        /// <returns></returns>
        public string GetCollectionId()
        {
            return _collectionId == null ? null : _collectionId.ToString();
        }

        /// <summary>
        /// Gets the group id.
        /// </summary>
        public string GetGroupId()
        {
            return _groupId == null ? null : _groupId.ToString();
        }

        /// <summary>
        /// Gets the Hash Code.
        /// </summary>
        public override int GetHashCode()
        {
            // The hash uses the same zero-defaulted parts as ==, so GIDs that compare equal get
            // equal hashes.
            return ((Identifier.GetHashCode() * 31 + CollectionId.GetHashCode()) * 37) + GroupId.GetHashCode();
        }

        /// <summary>
        /// Gets the identifier.
        /// </summary>
        /// <returns></returns>
        public string GetIdentifier()
        {
            return _identifier == null ? null : _identifier.ToString();
        }

        /// <summary>
        /// Defines the member names
        /// </summary>
        /// <returns></returns>
        public IEnumerable<string> GetNames()
        {
            // This and the next two methods are for LINQPad: they show the GID as one unnamed
            // string column.
            return new[] { "" };
        }

        /// <summary>
        /// Defines the member types
        /// </summary>
        /// <returns></returns>
        public IEnumerable<Type> GetTypes()
        {
            return new[] { typeof(string) };
        }

        /// <summary>
        /// Defines the member values
        /// </summary>
        /// <returns></returns>
        public IEnumerable<object> GetValues()
        {
            return new[] { Value };
        }

        /// <summary>
        /// Determines whether the specified instances of the GID class are equal.
        /// </summary>
        /// <param name="left"> The left parameter to compare. </param>
        /// <param name="right"> The right parameter to compare. </param>
		public static bool operator ==(GID left, GID right)
        {
            if ((object)left == null && (object)right == null)
                return true;

            if ((object)left == null || (object)right == null)
                return false;

            return left.Identifier == right.Identifier
                    && left.CollectionId == right.CollectionId
                    && left.GroupId == right.GroupId;
        }

        /// <summary>
        /// Determines whether the specified instances of the GID class are not equal.
        /// </summary>
        /// <param name="left"> The left parameter to compare. </param>
        /// <param name="right"> The right parameter to compare. </param>
		public static bool operator !=(GID left, GID right)
        {
            if ((object)left == null && (object)right == null)
                return false;

            if ((object)left == null || (object)right == null)
                return true;

            return left.Identifier != right.Identifier
                    || left.CollectionId != right.CollectionId
                    || left.GroupId != right.GroupId;
        }

        #endregion

		#region Private Methods

        /// <summary>
        /// Parses the string value of a gid
        /// </summary>
        /// <param name="value"> </param>
        /// <exception cref="FormatException">Thrown when any value cannot be converted into an integer.</exception>
        private void Parse(string value)
        {
            value = value.Trim();

            // With colons, "5:9000:7" gives identifier 5, collection 9000 and group 7; any part
            // past the third is ignored.
            var items = value.Split(':');

            // String.Split always returns at least one item, so this check never triggers.
            if (items.Length == 0)
                return;

            if (!string.IsNullOrEmpty(items[0]))
                _identifier = long.Parse(items[0]);

            // ignore processing for a single value string.
            if (items.Length <= 1)
                return;

            if (!string.IsNullOrEmpty(items[1]))
                _collectionId = int.Parse(items[1]);

            if (items.Length > 2 && !string.IsNullOrEmpty(items[2]))
                _groupId = int.Parse(items[2]);
        }

        /// <summary>
        /// Returns a string representation of the GID. Format is [identifier]:[collectionId]:[groupId]
        /// </summary>
        public override string ToString()
        {
            return Value ?? string.Empty;
        }

        #endregion
    }

    /// <summary>
    /// A typed GID that pairs the identifier with a detail object, which reads the parts back
    /// through GidRef.
    /// </summary>
    public abstract class GID<T> : GID, IDetailGidProvider<T>, IGidParser<T> where T : DetailGidBase
    {
        private T detail;

        public abstract IDetailGidProvider<T> CreateGid(GID id);

        public abstract bool IsParsable(GID id);

        /// <summary>
        /// Constructs a Gid wrapper for a Component
        /// </summary>
        /// <param name="detailId"></param>
        /// <param name="collectionId"></param>
        protected GID(T detailId, int collectionId)
            : base(collectionId)
        {
            // Binding links both ways, so Detail and detailId.GidRef refer to each other.
            BindDetailIdInstance(this, detailId);
        }

        /// <summary>
        /// Constructs a GID wrapper for a component specified in a GID string
        /// </summary>
        /// <param name="detailId"></param>
        /// <param name="value"></param>
        protected GID(T detailId, string value)
            : base(value)
        {
            BindDetailIdInstance(this, detailId);
        }
        /// <summary>
        /// Constructs a GId wrapper for a component specified by collection and group ids
        /// </summary>
        /// <param name="detailId"></param>
        /// <param name="collectionId"></param>
        /// <param name="groupId"></param>
        protected GID(T detailId, int collectionId, int groupId)
            : base(collectionId, groupId)
        {
            BindDetailIdInstance(this, detailId);
        }

        /// <summary>
        /// Constructs a GID wrapper for a component specified by identifier and collection ids
        /// </summary>
        /// <param name="detailId"></param>
        /// <param name="identifier"></param>
        /// <param name="collectionId"></param>
        protected GID(T detailId, long identifier, int collectionId)
            : base(identifier, collectionId)
        {
            BindDetailIdInstance(this, detailId);
        }

        /// <summary>
        /// Constructs a GID wrapper for a component specified by identifier, collection, and group ids
        /// </summary>
        /// <param name="detailId"></param>
        /// <param name="identifier"></param>
        /// <param name="collectionId"></param>
        /// <param name="groupId"></param>
        protected GID(T detailId, long identifier, int collectionId, int groupId)
            : base(identifier, collectionId, groupId)
        {
            BindDetailIdInstance(this, detailId);
        }

		private void BindDetailIdInstance(GID<T> parent, T detailId)
        {
            parent.detail = detailId;
            // This overwrites any earlier binding, so one detail instance must not be shared
            // between two GIDs.
            detailId.GidRef = parent;
        }

        /// <summary>
        /// The collection Id of this GID, if any
        /// </summary>
        [JsonIgnore]
        public new int CollectionId
        {
            get { return base.CollectionId; }
        }

        /// <summary>
        /// Collection specific Id data
        /// </summary>
        [JsonIgnore]
        public T Detail
        {
            get { return detail; }
        }

        /// <summary>
        /// The group Id of this GID, if any
        /// </summary>
        [JsonIgnore]
        public new int GroupId
        {
            get { return base.GroupId; }
        }

        /// <summary>
        /// The identifier of this GID, if any
        /// </summary>
        [JsonIgnore]
        public new long Identifier
        {
            get { return base.Identifier; }
        }

    
    }

}
