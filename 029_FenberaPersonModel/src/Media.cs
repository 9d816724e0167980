/*
 * A media item in the person model, serialized to JSON under short property names, with null
 * values left out except for the media id. Identity rests on MediaId. Equality uses MediaId and
 * Type, and the hash uses MediaId alone. Every MediaId assignment passes the old and new hash to
 * the registered callbacks, so holders keyed by the hash can re-file the item. Type is a cached
 * enum view over the stored TypeString.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Fenbera.PersonModel
{
	public class Media : EntityBase, IHashCodeChangedNotification
	{
		/// <summary>
		/// Pairs of a callback and the object passed back to it. The list is created on first
		/// registration, so null means no callback has been registered.
		/// </summary>
		private List<Tuple<IdentiferChangedCallback, object>> _idChangedCallback;

		private string _mediaId;

		private MediaType? _type;

		private string _typeString;

		public Media()
			: base()
		{
		}

		public Media(string mediaId, GID treeGid, string uid)
		{
			this.MediaId = mediaId;
			this.TreeGid = treeGid;
			this.UserId = uid;
		}

		[JsonProperty(PropertyName = "cat", NullValueHandling = NullValueHandling.Ignore)]
		public string Category { get; set; }

		[JsonProperty(PropertyName = "ccd", NullValueHandling = NullValueHandling.Ignore)]
		[JsonConverter(typeof(IsoDateTimeConverter))]
		public DateTime? ClonedDate { get; set; }

		[JsonProperty(PropertyName = "coid", NullValueHandling = NullValueHandling.Ignore)]
		public string CloneObjectId { get; set; }

		[JsonProperty(PropertyName = "cpid", NullValueHandling = NullValueHandling.Ignore)]
		public long? ClonePersonId { get; set; }

		[JsonProperty(PropertyName = "ctid", NullValueHandling = NullValueHandling.Ignore)]
		public int? CloneTreeId { get; set; }

		[JsonProperty(PropertyName = "cuid", NullValueHandling = NullValueHandling.Ignore)]
		public string CloneUserId { get; set; }

		[JsonProperty(PropertyName = "cd", NullValueHandling = NullValueHandling.Ignore)]
		[JsonConverter(typeof(IsoDateTimeConverter))]
		public DateTime? CreatedDate { get; set; }

		[JsonProperty(PropertyName = "d", NullValueHandling = NullValueHandling.Ignore)]
		public string Date { get; set; }

		[JsonProperty(PropertyName = "desc", NullValueHandling = NullValueHandling.Ignore)]
		public string Description { get; set; }

		[JsonProperty(PropertyName = "fext", NullValueHandling = NullValueHandling.Ignore)]
		public string FileExt { get; set; }

		[JsonProperty(PropertyName = "h", NullValueHandling = NullValueHandling.Ignore)]
		public long? Height { get; set; }

		[JsonProperty(PropertyName = "mid")]
		public string MediaId
		{
			get
			{
				return this._mediaId;
			}
			set
			{                
				// The hash is taken before the assignment because GetHashCode depends only on
				// MediaId. Each callback then gets its own object plus the old and new hash.
				// Callbacks run on every assignment, even one that leaves the value unchanged.
				var oldHash = this.GetHashCode();
				this._mediaId = value;
				if (this._idChangedCallback != null)
				{
					foreach (var callbackTuple in this._idChangedCallback)
					{
						callbackTuple.Item1(callbackTuple.Item2, oldHash, this.GetHashCode());
					}
				}
			}
		}

		[JsonProperty(PropertyName = "meta", NullValueHandling = NullValueHandling.Ignore)]
		public string Metadata { get; set; }

		[JsonProperty(PropertyName = "md", NullValueHandling = NullValueHandling.Ignore)]
		[JsonConverter(typeof(IsoDateTimeConverter))]
		public DateTime? ModifiedDate { get; set; }

		[JsonProperty(PropertyName = "n", NullValueHandling = NullValueHandling.Ignore)]
		public string Name { get; set; }

		[JsonProperty(PropertyName = "p", NullValueHandling = NullValueHandling.Ignore)]
		public string Place { get; set; }

		[JsonProperty(PropertyName = "s", NullValueHandling = NullValueHandling.Ignore)]
		public long? Size { get; set; }

		[JsonProperty(PropertyName = "st", NullValueHandling = NullValueHandling.Ignore)]
		public string SubType { get; set; }

		[JsonProperty(PropertyName = "tgid", NullValueHandling = NullValueHandling.Ignore)]
		public GID TreeGid { get; set; }

		[JsonIgnore]
		public MediaType Type
		{
			get
			{
				// Parses TypeString once and caches the result in _type until TypeString is set
				// again.
				return (MediaType)(this._type = this._type ?? EnumHelper.ToEnum<MediaType>(this.TypeString));
			}
			set
			{
				// TypeString is set first because its setter clears _type. The cache is then
				// filled with the value just given; reversing the two lines would leave the cache
				// empty.
				this.TypeString = EnumHelper.ToEnumString<MediaType>(value);
				this._type = value;
			}
		}

		[JsonProperty(PropertyName = "t", NullValueHandling = NullValueHandling.Ignore)]
		public string TypeString
		{
			get
			{
				return this._typeString;
			}
			set
			{
				// The long top-level names are folded, ignoring case, into one-letter codes, so
				// "Image" is stored as "p". Any other value, including null or an existing
				// one-letter code, is stored unchanged.
				switch (value?.ToLower())
				{
					case "application":
						value = "s";
						break;

					case "image":
						value = "p";
						break;

					case "audio":
						value = "a";
						break;

					case "video":
						value = "v";
						break;
				}
				this._typeString = value;
				// Clearing the cached enum makes the next read of Type parse the new string.
				this._type = null;
			}
		}

		[JsonProperty(PropertyName = "uid", NullValueHandling = NullValueHandling.Ignore)]
		public string UserId { get; set; }

		[JsonProperty(PropertyName = "w", NullValueHandling = NullValueHandling.Ignore)]
		public long? Width { get; set; }

		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}

			Media other = obj as Media;
			if (other == null)
			{
				return false;
			}

			return this.MediaId == other.MediaId && this.Type == other.Type;
		}

		public override int GetHashCode()
		{
			// Only MediaId feeds the hash, which keeps it consistent with Equals, since equal
			// items always share a MediaId. A null MediaId hashes to 0.
			return this.MediaId == null ? 0 : this.MediaId.GetHashCode();
		}

		public override void Overlay(EntityBase from)
		{
			var media = from as Media;
			if (media != null)
			{
				// Each value from the other media wins when it is not null, otherwise the current
				// value stays. ClonedDate, CreatedDate and ModifiedDate are not part of this
				// merge.
				this.Category = media.Category ?? this.Category;
				this.CloneObjectId = media.CloneObjectId ?? this.CloneObjectId;
				this.ClonePersonId = media.ClonePersonId ?? this.ClonePersonId;
				this.CloneTreeId = media.CloneTreeId ?? this.CloneTreeId;
				this.CloneUserId = media.CloneUserId ?? this.CloneUserId;
				this.Date = media.Date ?? this.Date;
				this.Description = media.Description ?? this.Description;
				this.FileExt = media.FileExt ?? this.FileExt;
				// Going through the MediaId setter fires the identifier-changed callbacks, even
				// when the value does not change.
				this.MediaId = media.MediaId ?? this.MediaId;
				this.Metadata = media.Metadata ?? this.Metadata;
				this.Name = media.Name ?? this.Name;
				this.Place = media.Place ?? this.Place;
				this.Size = media.Size ?? this.Size;
				this.Width = media.Width ?? this.Width;
				this.Height = media.Height ?? this.Height;
				this.SubType = media.SubType ?? this.SubType;
				this.TreeGid = media.TreeGid ?? this.TreeGid;
				// Passing through TypeString's setter normalizes the code and resets the cached
				// Type.
				this.TypeString = media.TypeString ?? this.TypeString;
				this.UserId = media.UserId ?? this.UserId;
			}

			// Runs whether or not from is a Media.
			base.Overlay(from);
		}

		public void RemoveIdentifierChangedCallback(object container, IdentiferChangedCallback idChangedCallback)
		{
			if (this._idChangedCallback != null  && container != null)
			{
				// Tuple equality compares both items, so this removes the first entry with the
				// same delegate and container. Nothing happens when no callbacks exist or when
				// container is null.
				this._idChangedCallback.Remove(new Tuple<IdentiferChangedCallback, object>(idChangedCallback, container));
			}
		}

		public void SetIdentifierChangedCallback(object container, IdentiferChangedCallback idChangedCallback)
		{
			if (_idChangedCallback == null)
			{
				_idChangedCallback = new List<Tuple<IdentiferChangedCallback, object>>();
			}

			// There is no duplicate check. Registering the same pair twice makes it fire twice,
			// and each removal takes out only one entry.
			_idChangedCallback.Add(new Tuple<IdentiferChangedCallback, object>(idChangedCallback, container));
		}
	}
}
