/*
 * Models one personal name: prefix, given name, surname, suffix and the normalized forms of the
 * given name and surname, each optional and omitted from JSON when null. The name type is stored
 * as TypeString and parsed lazily into the cached _type, which setting TypeString clears. Equality
 * and hashing cover the type string and all six name strings. Overlay copies each non-null string
 * from another name and then calls the base Overlay.
 */
using Newtonsoft.Json;
using System;

namespace Fenbera.PersonModel
{
	public class Name : AttributeBase, IHashCodeChangedNotification
	{
		/// <summary>
		/// Null means the type has not been parsed since TypeString last changed.
		/// </summary>
		private NameType? _type;

		[JsonProperty(PropertyName = "g", NullValueHandling = NullValueHandling.Ignore)]
		public virtual string Given
		{
			get;
			set;
		}

		[JsonProperty(PropertyName = "ng", NullValueHandling = NullValueHandling.Ignore)]
		public virtual string NormalizedGiven
		{
			get;
			set;
		}

		[JsonProperty(PropertyName = "ns", NullValueHandling = NullValueHandling.Ignore)]
		public virtual string NormalizedSurname
		{
			get;
			set;
		}

		[JsonProperty(PropertyName = "pf", NullValueHandling = NullValueHandling.Ignore)]
		public virtual string Prefix
		{
			get;
			set;
		}

		[JsonProperty(PropertyName = "sf", NullValueHandling = NullValueHandling.Ignore)]
		public virtual string Suffix
		{
			get;
			set;
		}

		[JsonProperty(PropertyName = "s", NullValueHandling = NullValueHandling.Ignore)]
		public virtual string Surname
		{
			get;
			set;
		}

		[JsonIgnore]
		public virtual NameType Type
		{
			get
			{
				NameType? nullable = this._type;
				bool hasValue = nullable.HasValue;
				if (hasValue)
				{
					NameType valueOrDefault = nullable.GetValueOrDefault();
					nullable = new NameType?(valueOrDefault);
				}
				else
				{
					NameType? nullable2;
					// Parsed once from the base string and cached, so later reads return the
					// cached value.
					nullable2 = new NameType?(EnumHelper.ToEnum<NameType>(base.TypeString));
					nullable = nullable2;
					this._type = new NameType?(nullable2.GetValueOrDefault());
				}
				return nullable.Value;
			}
			set
			{
				// Writes the base string directly, so the override does not clear the cache that
				// the next line fills.
				base.TypeString = EnumHelper.ToEnumString<NameType>(value);
				this._type = new NameType?(value);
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
				// Needed so that a string set from JSON or by a caller is reparsed on the next
				// Type read instead of returning a stale enum.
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
				Name name = obj as Name;
				bool flag = name == null;
				if (flag)
				{
					result = false;
				}
				else
				{
					result = (string.Equals(this.TypeString, name.TypeString) && string.Equals(this.Prefix, name.Prefix) && string.Equals(this.Given, name.Given) && string.Equals(this.Surname, name.Surname) && string.Equals(this.Suffix, name.Suffix) && string.Equals(this.NormalizedGiven, name.NormalizedGiven) && string.Equals(this.NormalizedSurname, name.NormalizedSurname));
				}
			}
			return result;
		}

		public override int GetHashCode()
		{
			// Each field has its own multiplier and its own constant for null. With every field
			// null, the chain starts at 7, then 7 * 31 + 11 = 228, and continues the same way.
			return (((((((this.TypeString != null) ? this.TypeString.GetHashCode() : 7) * 31 + ((this.Prefix != null) ? this.Prefix.GetHashCode() : 11)) * 37 + ((this.Given != null) ? this.Given.GetHashCode() : 13)) * 41 + ((this.Surname != null) ? this.Surname.GetHashCode() : 17)) * 43 + ((this.Suffix != null) ? this.Suffix.GetHashCode() : 19)) * 47 + ((this.NormalizedGiven != null) ? this.NormalizedGiven.GetHashCode() : 23)) * 53 + ((this.NormalizedSurname != null) ? this.NormalizedSurname.GetHashCode() : 29);
		}

		public override void Overlay(EntityBase from)
		{
			Name name = from as Name;
			bool flag = name != null;
			if (flag)
			{
				// Only non-null incoming values replace current ones, so a partial name fills in
				// without erasing the fields it lacks. The type is not copied in this method.
				this.Given = (name.Given ?? this.Given);
				this.Prefix = (name.Prefix ?? this.Prefix);
				this.Suffix = (name.Suffix ?? this.Suffix);
				this.Surname = (name.Surname ?? this.Surname);
				this.NormalizedGiven = (name.NormalizedGiven ?? this.NormalizedGiven);
				this.NormalizedSurname = (name.NormalizedSurname ?? this.NormalizedSurname);
			}
			base.Overlay(from);
		}

		public void RemoveIdentifierChangedCallback(object container, IdentiferChangedCallback idChangedCallback)
		{
		}

		public void SetIdentifierChangedCallback(object container, IdentiferChangedCallback idChangedCallback)
		{
		}
	}
}
