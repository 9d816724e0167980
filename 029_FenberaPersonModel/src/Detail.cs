/*
 * Holds one type/value pair that serializes under the short JSON keys t and v. Two details are
 * equal when both strings match, while Event.Overlay matches details by Type alone.
 */
using System;
using Newtonsoft.Json;

namespace Fenbera.PersonModel
{
	public class Detail
	{
		[JsonProperty(PropertyName = "t")]
		public string Type
		{
			get;
			set;
		}

		[JsonProperty(PropertyName = "v")]
		public string Value
		{
			get;
			set;
		}

		public Detail()
		{
		}

		public Detail(string type, string value)
		{
			this.Type = type;
			this.Value = value;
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
				Detail detail = obj as Detail;
				bool flag = detail == null;
				if (flag)
				{
					result = false;
				}
				else
				{
					result = (this.Type == detail.Type && this.Value == detail.Value);
				}
			}
			return result;
		}

		public override int GetHashCode()
		{
			// Null fields use fixed constants, so two details with both fields null hash alike: 7
			// * 31 + 11 = 228.
			return ((this.Type != null) ? this.Type.GetHashCode() : 7) * 31 + ((this.Value != null) ? this.Value.GetHashCode() : 11);
		}
	}
}
