/*
 * Models one event, with an optional description, title and target GID and a lazily created list
 * of typed details. The event type is kept as a string in TypeString and parsed on demand into the
 * cached _type. Every write to TypeString clears that cache, so the string and the enum never
 * drift apart. Equality and hashing cover the type string, place, date, description, title and
 * target, but not the details. Overlay merges another event into this one field by field and then
 * hands off to the base class.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Linq;
namespace Fenbera.PersonModel
{
	public class Event : AttributeBase, IHashCodeChangedNotification
	{
		/// <summary>
		/// Left null until Details is first read, so ShouldSerializeDetails can tell an untouched
		/// list from a filled one without allocating.
		/// </summary>
		private List<Detail> _details;

		/// <summary>
		/// Cache of the parsed type. Null means TypeString must be parsed again on the next read of
		/// Type.
		/// </summary>
		private EventType? _type;

		[JsonProperty(PropertyName = "desc", NullValueHandling = NullValueHandling.Ignore)]
		public virtual string Description
		{
			get;
			set;
		}

		[JsonProperty(PropertyName = "det", NullValueHandling = NullValueHandling.Ignore)]
		public List<Detail> Details
		{
			get
			{
				return this._details ?? (this._details = new List<Detail>());
			}
			set
			{
				this._details = value;
			}
		}

		[JsonProperty(PropertyName = "tgid", NullValueHandling = NullValueHandling.Ignore)]
		public GID TargetGid
		{
			get;
			set;
		}

		[JsonProperty(PropertyName = "title", NullValueHandling = NullValueHandling.Ignore)]
		public virtual string Title
		{
			get;
			set;
		}

		[JsonIgnore]
		public virtual EventType Type
		{
			get
			{
				EventType? nullable = this._type;
				bool hasValue = nullable.HasValue;
				if (hasValue)
				{
					EventType valueOrDefault = nullable.GetValueOrDefault();
					nullable = new EventType?(valueOrDefault);
				}
				else
				{
					EventType? nullable2;
					// The first read after a TypeString change parses the string once and stores
					// the result, so later reads skip EnumHelper.
					nullable2 = new EventType?(EnumHelper.ToEnum<EventType>(base.TypeString));
					nullable = nullable2;
					this._type = new EventType?(nullable2.GetValueOrDefault());
				}
				return nullable.Value;
			}
			set
			{
				// Writes straight to the base string, bypassing the override below, then seeds the
				// cache with the known value so no parse is needed.
				base.TypeString = EnumHelper.ToEnumString<EventType>(value);
				this._type = new EventType?(value);
			}
		}

		[JsonProperty(PropertyName = "t", NullValueHandling = NullValueHandling.Ignore)]
		public override string TypeString
		{
			get
			{
				return base.TypeString;
			}
			set
			{
				base.TypeString = value;
				// Clearing the cache here keeps Type consistent when the string is set directly,
				// as when JSON key t is deserialized.
				this._type = null;
			}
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
				Event @event = obj as Event;
				bool flag = @event == null;
				if (flag)
				{
					result = false;
				}
				else
				{
					result = (string.Equals(this.TypeString, @event.TypeString) && string.Equals(this.Place, @event.Place) && string.Equals(this.Date, @event.Date) && string.Equals(this.Description, @event.Description) && string.Equals(this.Title, @event.Title) && this.TargetGid == @event.TargetGid);
				}
			}
			return result;
		}

		public override int GetHashCode()
		{
			int hashCode = ((((((this.TypeString != null) ? this.TypeString.GetHashCode() : 7) * 31 + ((this.Date != null) ? this.Date.GetHashCode() : 11)) * 37 + ((this.Place != null) ? this.Place.GetHashCode() : 13)) * 41 + ((this.Description != null) ? this.Description.GetHashCode() : 17)) * 43 + ((this.Title != null) ? this.Title.GetHashCode() : 19)) * 47;
			GID targetGid = this.TargetGid;
			return hashCode + ((targetGid != null) ? targetGid.GetHashCode() : 23);
		}

		public override void Overlay(EntityBase from)
		{
			Event @event = from as Event;
			bool flag = @event != null;
			if (flag)
			{
				this.Description = (@event.Description ?? this.Description);
				this.TargetGid = (@event.TargetGid ?? this.TargetGid);
				this.Title = (@event.Title ?? this.Title);
				// Details are merged by Type. A matching entry gets the incoming Value; otherwise
				// the incoming Detail object itself is added, so both events then share that
				// instance.
				foreach (Detail grandchild in @event.Details)
				{
					Detail overlay = this.Details.Find((Detail a) => a.Type == grandchild.Type);
					bool flag2 = overlay != null;
					if (flag2)
					{
						overlay.Value = grandchild.Value;
					}
					else
					{
						this.Details.Add(grandchild);
					}
				}
			}
			base.Overlay(from);
		}

		public void RemoveIdentifierChangedCallback(object container, IdentiferChangedCallback idChangedCallback)
		{
		}

		public void SetIdentifierChangedCallback(object container, IdentiferChangedCallback idChangedCallback)
		{
		}

		public bool ShouldSerializeDetails()
		{
			return this._details != null && this._details.Count > 0;
		}
	}
}
