/*
 * Models one family link from a person to a target GID, with a relationship type and an optional
 * modifier. Each of the type and the modifier is held both as a string for JSON and as a lazily
 * parsed enum. Setting the string clears the parsed cache, and setting the enum writes the string
 * and fills the cache, so the two views stay in step. Equality and hashing combine the type
 * string, the target and the modifier.
 */
using System;
using Newtonsoft.Json;

namespace Fenbera.PersonModel
{
    public class FamilyRelation : AttributeBase, IHashCodeChangedNotification
    {
        private string _modifierString;
        private FamilyRelationModifierType? _modifierType;
        private FamilyRelationType? _type;

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            var other = obj as FamilyRelation;
            if (other == null)
            {
                return false;
            }

            // Type is compared as a string but Modifier as the parsed enum, so this comparison
            // parses ModifierString on both sides if it is not yet cached.
            return string.Equals(TypeString, other.TypeString) && TargetGid == other.TargetGid &&
                   Modifier == other.Modifier;
        }

        public override int GetHashCode()
        {
            // Null parts use the constants 7 and 11; e.g. with TypeString and TargetGid both null
            // the result is ((7*31)+11)*37 = 8436 plus the Modifier's hash.
            return ((((TypeString != null ? TypeString.GetHashCode() : 7) * 31) +
                     (TargetGid != null ? TargetGid.GetHashCode() : 11)) * 37) + Modifier.GetHashCode();
        }

        public override void Overlay(EntityBase from)
        {
            var note = from as FamilyRelation;
            if (note != null)
            {
                // Only non-null source values replace these fields, and TypeString is not copied
                // here.
                ModifierString = note.ModifierString ?? ModifierString;
                TargetGid = note.TargetGid ?? TargetGid;
            }
            base.Overlay(from);
        }

        /// <summary>
        /// Registrations are not kept, so this type raises no identifier-change notifications.
        /// </summary>
        public void RemoveIdentifierChangedCallback(object container, IdentiferChangedCallback idChangedCallback)
        {
        }

        public void SetIdentifierChangedCallback(object container, IdentiferChangedCallback idChangedCallback)
        {
        }

        /// <summary>
        ///     The family relationship modifier, e.g. Adopted
        /// </summary>
        [JsonIgnore]
        public virtual FamilyRelationModifierType Modifier
        {
            get
            {
                // The assignment inside ?? parses ModifierString once and caches it until
                // ModifierString is set again.
                return (FamilyRelationModifierType) (_modifierType ??
                                                     (_modifierType =
                                                      EnumHelper.ToEnum<FamilyRelationModifierType>(ModifierString)));
            }
            set
            {
                ModifierString = EnumHelper.ToEnumString(value);
                _modifierType = value;
            }
        }

        /// <summary>
        ///     The family relationship modifier, e.g. Adopted
        /// </summary>
        [JsonProperty(PropertyName = "mod", NullValueHandling = NullValueHandling.Ignore)]
        public string ModifierString
        {
            get { return _modifierString; }
            set
            {
                _modifierString = value;
                // Clearing the cache makes Modifier re-parse the new string on its next read.
                _modifierType = null;
            }
        }
        
        /// <summary>
        /// The person this person is related to in this relationship
        /// </summary>
        [JsonProperty(PropertyName = "tgid", NullValueHandling = NullValueHandling.Ignore)]
        public virtual GID TargetGid { get; set; }

        /// <summary>
        ///     The family relationship type, e.g. Father
        /// </summary>
        [JsonIgnore]
        public virtual FamilyRelationType Type
        {
            get { return (FamilyRelationType) (_type ?? (_type = EnumHelper.ToEnum<FamilyRelationType>(TypeString))); }
            set
            {
                TypeString = EnumHelper.ToEnumString(value);
                _type = value;
            }
        }

        /// <summary>
        ///     The family relationship type, e.g. Father
        /// </summary>
        [JsonProperty(PropertyName = "t", NullValueHandling = NullValueHandling.Ignore)]
        public override string TypeString
        {
            get { return base.TypeString; }
            set
            {
                base.TypeString = value;
                // Clearing _type forces Type to re-parse after a direct string assignment, such as
                // one made during JSON reading.
                _type = null;
            }
        }
    }
}
