/*
 * Links to a target GID along an optional path, with the relation type held as TypeString and
 * parsed lazily into the cached _type. Equality and hashing use the type string, the path and the
 * target. Overlay copies a non-null path and target from another relation before calling the base
 * Overlay.
 */
using Newtonsoft.Json;
using System;

namespace Fenbera.PersonModel
{
	public class Relation : AttributeBase, IHashCodeChangedNotification
	{
		/// <summary>
		/// Cleared whenever TypeString is set, so Type reparses the new string on its next read.
		/// </summary>
		private RelationType? _type;

		[JsonProperty(PropertyName = "p", NullValueHandling = NullValueHandling.Ignore)]
		public virtual string Path
		{
			get;
			set;
		}

		/// <summary>
		/// Carries no NullValueHandling setting, so unlike Path a null target follows the
		/// serializer's default handling of nulls.
		/// </summary>
		[JsonProperty(PropertyName = "tgid")]
		public virtual GID TargetGid
		{
			get;
			set;
		}

		[JsonIgnore]
		public virtual RelationType Type
		{
			get
			{
				RelationType? nullable = this._type;
				bool hasValue = nullable.HasValue;
				if (hasValue)
				{
					RelationType valueOrDefault = nullable.GetValueOrDefault();
					nullable = new RelationType?(valueOrDefault);
				}
				else
				{
					RelationType? nullable2;
					nullable2 = new RelationType?(EnumHelper.ToEnum<RelationType>(base.TypeString));
					nullable = nullable2;
					this._type = new RelationType?(nullable2.GetValueOrDefault());
				}
				return nullable.Value;
			}
			set
			{
				// Sets the base string directly and fills the cache in the same step, which skips
				// a reparse.
				base.TypeString = EnumHelper.ToEnumString<RelationType>(value);
				this._type = new RelationType?(value);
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
				Relation relation = obj as Relation;
				bool flag = relation == null;
				if (flag)
				{
					result = false;
				}
				else
				{
					result = (string.Equals(this.TypeString, relation.TypeString) && this.Path == relation.Path && this.TargetGid == relation.TargetGid);
				}
			}
			return result;
		}

		public override int GetHashCode()
		{
			int hashCode = ((this.TypeString != null) ? this.TypeString.GetHashCode() : 7) * 31;
			GID targetGid = this.TargetGid;
			// Example with type, target and path all null: (7 * 31 + 11) * 37 + 13 = 228 * 37 + 13
			// = 8449.
			return (hashCode + ((targetGid != null) ? targetGid.GetHashCode() : 11)) * 37 + ((this.Path != null) ? this.Path.GetHashCode() : 13);
		}

		public override void Overlay(EntityBase from)
		{
			Relation relation = from as Relation;
			bool flag = relation != null;
			if (flag)
			{
				this.Path = (relation.Path ?? this.Path);
				this.TargetGid = (relation.TargetGid ?? this.TargetGid);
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
