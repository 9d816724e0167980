/*
 * Models a person as an identified asset: a GID plus optional scalar facts and lazily created
 * lists of names, genders, events, family, relations, identifiers, evidence and media. Equality
 * and hashing depend only on the GID, so the Gid setter notifies each registered callback with the
 * old and new hash when it is assigned. Each collection getter creates its list on first read,
 * while the matching ShouldSerialize method checks the backing field so Json.NET omits lists that
 * are null or empty. Overlay merges another person field by field and list by list before calling
 * the base Overlay.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
namespace Fenbera.PersonModel
{
	public class Person : Asset, IIdentifiedAsset, IHashCodeChangedNotification
	{
		private List<Event> _events;

		private Set<EvidencePointer> _evidence;

		private List<FamilyRelation> _family;

		private List<Gender> _genders;

		private GID _gid;

		/// <summary>
		/// Pairs each callback with the container that is passed back to it. The list is created on
		/// the first SetIdentifierChangedCallback call.
		/// </summary>
		private List<Tuple<IdentiferChangedCallback, object>> _idChangedCallback;

		private List<Identifier> _identifiers;

		private Set<MediaPointer> _media;

		private List<Name> _names;

		private List<Relation> _relations;

		[JsonProperty(PropertyName = "c", NullValueHandling = NullValueHandling.Ignore)]
		public int? Confidence
		{
			get;
			set;
		}

		[JsonProperty(PropertyName = "cd", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(IsoDateTimeConverter))]
		public DateTime? CreatedDate
		{
			get;
			set;
		}

		public virtual List<Event> Events
		{
			get
			{
				return this._events ?? (this._events = new List<Event>());
			}
			set
			{
				this._events = value;
			}
		}

		[JsonProperty(PropertyName = "ep")]
		public Set<EvidencePointer> Evidence
		{
			get
			{
				return this._evidence ?? (this._evidence = new Set<EvidencePointer>());
			}
			set
			{
				this._evidence = value;
			}
		}

		public List<FamilyRelation> Family
		{
			get
			{
				return this._family ?? (this._family = new List<FamilyRelation>());
			}
			set
			{
				this._family = value;
			}
		}

		public virtual List<Gender> Genders
		{
			get
			{
				return this._genders ?? (this._genders = new List<Gender>());
			}
			set
			{
				this._genders = value;
			}
		}

		[JsonProperty(PropertyName = "gid")]
		public GID Gid
		{
			get
			{
				return this._gid;
			}
			set
			{
				// The hash is taken before the assignment because GetHashCode reads only Gid.
				// Callbacks receive both the old and new values, so anything keyed by the old hash
				// can move the person.
				int oldHash = this.GetHashCode();
				this._gid = value;
				// No list means no callback was ever registered, so the change notifies nobody.
				bool flag = this._idChangedCallback != null;
				if (flag)
				{
					foreach (Tuple<IdentiferChangedCallback, object> idChangedCallback in this._idChangedCallback)
					{
						idChangedCallback.Item1(idChangedCallback.Item2, oldHash, this.GetHashCode());
					}
				}
			}
		}

		public List<Identifier> Identifiers
		{
			get
			{
				return this._identifiers ?? (this._identifiers = new List<Identifier>());
			}
			set
			{
				this._identifiers = value;
			}
		}

		[JsonProperty(PropertyName = "l", NullValueHandling = NullValueHandling.Ignore)]
		public bool? IsLiving
		{
			get;
			set;
		}

		[JsonProperty(PropertyName = "i", NullValueHandling = NullValueHandling.Ignore)]
		public int? Issues
		{
			get;
			set;
		}

		[JsonProperty(PropertyName = "mp")]
		public Set<MediaPointer> Media
		{
			get
			{
				return this._media ?? (this._media = new Set<MediaPointer>());
			}
			set
			{
				this._media = value;
			}
		}

		[JsonProperty(PropertyName = "md", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(IsoDateTimeConverter))]
		public DateTime? ModifiedDate
		{
			get;
			set;
		}

		public virtual List<Name> Names
		{
			get
			{
				return this._names ?? (this._names = new List<Name>());
			}
			set
			{
				this._names = value;
			}
		}

		[JsonProperty(PropertyName = "note", NullValueHandling = NullValueHandling.Ignore)]
		public Note Note
		{
			get;
			set;
		}

		[JsonProperty(PropertyName = "ppid", NullValueHandling = NullValueHandling.Ignore)]
		public string PrimaryPhotoId
		{
			get;
			set;
		}

		[JsonProperty(PropertyName = "ppmp", NullValueHandling = NullValueHandling.Ignore)]
		public MediaPointer PrimaryPhotoMediaPointer
		{
			get;
			set;
		}

		[JsonProperty(PropertyName = "q", NullValueHandling = NullValueHandling.Ignore)]
		public int? Quality
		{
			get;
			set;
		}

		public List<Relation> Relations
		{
			get
			{
				return this._relations ?? (this._relations = new List<Relation>());
			}
			set
			{
				this._relations = value;
			}
		}

		public Person()
		{
		}

		public Person(BigTreePersonGID gid)
		{
			// Goes through the Gid setter, but no callback can be registered yet during
			// construction, so nothing is notified.
			this.Gid = gid;
		}

		public Person(GID gid)
		{
			this.Gid = gid;
		}

		public Person(MemberTreePersonGID gid)
		{
			this.Gid = gid;
		}

		public Person(RecordGID gid)
		{
			this.Gid = gid;
		}

		public override bool Equals(object obj)
		{
			bool result;
			if (obj == null)
			{
				result = false;
			}
			else
			{
				Person person = obj as Person;
				bool flag = person == null;
				if (flag)
				{
					result = false;
				}
				else
				{
					// Two persons are equal when their Gid values compare equal with ==; all other
					// data is ignored.
					result = (this.Gid == person.Gid);
				}
			}
			return result;
		}

		public override int GetHashCode()
		{
			GID gid = this.Gid;
			int result;
			if (gid != null)
			{
				result = gid.GetHashCode();
			}
			else
			{
				// A person without a GID hashes to 0, so all such persons share one hash value.
				result = 0;
			}
			return result;
		}

		public override void Overlay(EntityBase from)
		{
			Person person = from as Person;
			bool flag = person != null;
			if (flag)
			{
				int? num = person.Confidence;
				int? num2 = num;
				// A nullable scalar takes the incoming value only when that value has one;
				// otherwise the current value stays.
				int? num3 = (num2 != null) ? new int?(num2.GetValueOrDefault()) : this.Confidence;
				this.Confidence = num3;
				bool? flag2 = person.IsLiving;
				bool? flag3 = flag2;
				bool? flag4 = (flag3 != null) ? new bool?(flag3.GetValueOrDefault()) : this.IsLiving;
				this.IsLiving = flag4;
				this.PrimaryPhotoId = (person.PrimaryPhotoId ?? this.PrimaryPhotoId);
				this.PrimaryPhotoMediaPointer = (person.PrimaryPhotoMediaPointer ?? this.PrimaryPhotoMediaPointer);
				num = person.Quality;
				num2 = num;
				num3 = ((num2 != null) ? new int?(num2.GetValueOrDefault()) : this.Quality);
				this.Quality = num3;
				// Lists are merged by OverlayExtensions, one call per collection. The getters
				// create a list when the field is null, so neither side passed in is null.
				OverlayExtensions.Overlay<Name>(this.Names, person.Names);
				OverlayExtensions.Overlay<Gender>(this.Genders, person.Genders);
				OverlayExtensions.Overlay<Event>(this.Events, person.Events);
				OverlayExtensions.Overlay<FamilyRelation>(this.Family, person.Family);
				OverlayExtensions.Overlay<Relation>(this.Relations, person.Relations);
				OverlayExtensions.Overlay<Identifier>(this.Identifiers, person.Identifiers);
				OverlayExtensions.Overlay(this.Evidence, person.Evidence);
				OverlayExtensions.Overlay(this.Media, person.Media);
			}
			base.Overlay(from);
		}

		public void RemoveIdentifierChangedCallback(object container, IdentiferChangedCallback idChangedCallback)
		{
			// Removal matches by value: Tuple equality compares the delegate and the container,
			// and only the first matching pair is removed. A null container makes the call do
			// nothing.
			bool flag = this._idChangedCallback != null && container != null;
			if (flag)
			{
				this._idChangedCallback.Remove(new Tuple<IdentiferChangedCallback, object>(idChangedCallback, container));
			}
		}

		public void SetIdentifierChangedCallback(object container, IdentiferChangedCallback idChangedCallback)
		{
			bool flag = this._idChangedCallback == null;
			if (flag)
			{
				// Registering the same pair twice adds it twice, so the callback fires twice per
				// change until it is removed twice.
				this._idChangedCallback = new List<Tuple<IdentiferChangedCallback, object>>();
			}
			this._idChangedCallback.Add(new Tuple<IdentiferChangedCallback, object>(idChangedCallback, container));
		}

		public bool ShouldSerializeEvents()
		{
			// Reads the field rather than the property, so the check does not allocate an empty
			// list just to skip it.
			return this._events != null && this._events.Count > 0;
		}

		public bool ShouldSerializeEvidence()
		{
			return this._evidence != null && this._evidence.Count > 0;
		}

		public bool ShouldSerializeFamily()
		{
			return this._family != null && this._family.Count > 0;
		}

		public bool ShouldSerializeGenders()
		{
			return this._genders != null && this._genders.Count > 0;
		}

		public bool ShouldSerializeIdentifiers()
		{
			return this._identifiers != null && this._identifiers.Count > 0;
		}

		public bool ShouldSerializeMedia()
		{
			return this._media != null && this._media.Count > 0;
		}

		public bool ShouldSerializeNames()
		{
			return this._names != null && this._names.Count > 0;
		}

		public bool ShouldSerializeRelations()
		{
			return this._relations != null && this._relations.Count > 0;
		}
	}
}
