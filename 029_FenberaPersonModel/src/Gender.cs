/*
 * Stores a gender as the string ValueString under JSON key g and exposes it as a GenderEnum
 * through Value. Value parses the string once and caches the result in _value. Equality, hashing
 * and Overlay all go through Value, so they compare parsed enum values rather than raw strings.
 */
using Newtonsoft.Json;

namespace Fenbera.PersonModel
{
	public class Gender : AttributeBase, IHashCodeChangedNotification
	{
		private GenderEnum? _value;

		[JsonProperty(PropertyName = "g", NullValueHandling = NullValueHandling.Ignore)]
		public string ValueString
		{
			get;
			set;
		}

		[JsonIgnore]
		public GenderEnum Value
		{
			get
			{
				GenderEnum? nullable = this._value;
				bool hasValue = nullable.HasValue;
				if (hasValue)
				{
					GenderEnum valueOrDefault = nullable.GetValueOrDefault();
					nullable = new GenderEnum?(valueOrDefault);
				}
				else
				{
					GenderEnum? nullable2;
					// Runs only while the cache is empty; the parsed value is kept, so later reads
					// and hash calls reuse it.
					nullable2 = new GenderEnum?(EnumHelper.ToEnum<GenderEnum>(this.ValueString));
					nullable = nullable2;
					this._value = new GenderEnum?(nullable2.GetValueOrDefault());
				}
				return nullable.Value;
			}
			set
			{
				this.ValueString = EnumHelper.ToEnumString<GenderEnum>(value);
				this._value = new GenderEnum?(value);
			}
		}

		public Gender()
		{
		}

		public Gender(GenderEnum gender)
		{
			this.Value = gender;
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
				Gender gender = obj as Gender;
				bool flag = gender == null;
				if (flag)
				{
					result = false;
				}
				else
				{
					result = (this.Value == gender.Value);
				}
			}
			return result;
		}

		public override int GetHashCode()
		{
			return this.Value.GetHashCode();
		}

		public override void Overlay(EntityBase from)
		{
			Gender gender = from as Gender;
			bool flag = gender != null;
			if (flag)
			{
				// Copies the source value unconditionally, since the enum has no null state that
				// could mean unset.
				this.Value = gender.Value;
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
