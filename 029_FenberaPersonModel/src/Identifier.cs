/*
 * Models an identifier as a pair of type and value. The type is stored in the base TypeString and
 * parsed lazily into an IdentifierType. Equality and the hash use only the type string and the
 * value. Setting UpdateState to Update throws.
 */
using System;
using Newtonsoft.Json;

namespace Fenbera.PersonModel
{
    public class Identifier : AttributeBase, IHashCodeChangedNotification
    {
        private IdentifierType? _type;

        /// <summary>
        ///     Constructor
        /// </summary>
        public Identifier() { }

        /// <summary>
        ///     Constructor
        /// </summary>
        public Identifier(IdentifierType type, string value)
        {
            // Goes through the Type setter, which writes the string form into the base TypeString
            // and fills the cache.
            Type = type;
            Value = value;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            Identifier other = obj as Identifier;
            if (other == null)
            {
                return false;
            }

            return string.Equals(TypeString, other.TypeString) && Value == other.Value;
        }

        public override int GetHashCode()
        {
            // Nulls map to 7 and 11, so an identifier with neither a type string nor a value
            // hashes to 7*31+11 = 228.
            return ((TypeString != null ? TypeString.GetHashCode() : 7)*31) + (Value != null ? Value.GetHashCode() : 11);
        }

        public override void Overlay(EntityBase from)
        {
            var note = from as Identifier;
            if (note != null)
            {
                // Only the value is carried over, and only when it is non-null; the type string is
                // not copied here.
                Value = note.Value ?? Value;
            }
            base.Overlay(from);
        }

        /// <summary>
        /// Registrations are ignored, so this type sends no change notifications.
        /// </summary>
        public void RemoveIdentifierChangedCallback(object container, IdentiferChangedCallback idChangedCallback)
        {
        }

        public void SetIdentifierChangedCallback(object container, IdentiferChangedCallback idChangedCallback)
        {
        }

        [JsonIgnore]
        public IdentifierType Type
        {
            get
            {
                return (IdentifierType)(_type ??
                                        (_type = EnumHelper.ToEnum<IdentifierType>(base.TypeString)));
            }
            set
            {
                base.TypeString = EnumHelper.ToEnumString(value);
                _type = value;
            }
        }

        [JsonProperty(PropertyName = "t", NullValueHandling = NullValueHandling.Ignore)]
        public override string TypeString
        {
            get { return base.TypeString; }
            set
            {
                base.TypeString = value;
                _type = null;
            }
        }

        [JsonIgnore]
        public override UpdateStateEnum? UpdateState
        {
            set
            {
                // Any other state, including null, passes through to the base setter; the getter
                // is inherited unchanged.
                if (value == UpdateStateEnum.Update)
                {
                    throw new InvalidOperationException("Identifiers may not be updated");
                }
                base.UpdateState = value;
            }
        }

        [JsonProperty(PropertyName = "v", NullValueHandling = NullValueHandling.Ignore)]
        public string Value { get; set; }
    }
}
