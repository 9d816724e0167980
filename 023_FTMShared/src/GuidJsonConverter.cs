/*
 * Serializes Guid values as a JSON object holding a "$type" name, with version, culture and key
 * details trimmed from the assembly-qualified name, and a "$value" string. Reading is switched
 * off, so this converter takes part only in writing.
 */
using System;
using System.Text;
using Newtonsoft.Json;

namespace FTM.Shared
{
	public class GuidJsonConverter : JsonConverter
	{
		public override bool CanConvert(Type objectType)
		{
			return objectType == typeof(Guid);
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			throw new NotSupportedException();
		}

		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			var guid = (Guid)value;
			writer.WriteStartObject();
			writer.WritePropertyName("$type");

			var fullyQualifiedTypeName = typeof(Guid)
				.AssemblyQualifiedName;
			writer.WriteValue(RemoveAssemblyDetails(fullyQualifiedTypeName));

			writer.WritePropertyName("$value");
			writer.WriteValue(guid.ToString());
			writer.WriteEndObject();
		}

		/// <summary>
		/// Keeps the type name and the first comma-separated part after it and drops the rest, so
		/// "System.Guid, mscorlib, Version=..., Culture=..." becomes "System.Guid, mscorlib".
		/// </summary>
		static string RemoveAssemblyDetails(string fullyQualifiedTypeName)
		{
			var sb = new StringBuilder();
			var write = false;
			var writeTypeParam = false;

			foreach (var c in fullyQualifiedTypeName)
			{
				switch (c)
				{
					// Brackets reset both flags, so each generic argument inside brackets is
					// trimmed the same way as the outer name.
					case ']':
						write = writeTypeParam = false;
						sb.Append(c);
						break;
					case '[':
						write = writeTypeParam = false;
						sb.Append(c);
						break;
					// The first comma is kept and turns on write. Any later comma turns on
					// writeTypeParam, so the characters after it are dropped until the next
					// bracket.
					case ',':
						if (!write)
						{
							write = true;
							sb.Append(c);
						}
						else
						{
							writeTypeParam = true;
						}
						break;
					default:
						if (!writeTypeParam)
						{
							sb.Append(c);
						}
						break;
				}
			}

			return sb.ToString();
		}

		/// <summary>
		/// Returning false keeps Json.NET from calling ReadJson, which throws.
		/// </summary>
		public override bool CanRead
		{
			get { return false; }
		}
	}
}
