/*
 * Converts objects to and from JSON with Json.NET, and can pass the JSON text through SecureUtils'
 * PrivatizeSMK and UnPrivatizeSMK. The byte and stream variants only encode or decode UTF-8 around
 * the string overloads, and every Deserialize overload ends in one of the two string ones. The
 * privatize flag isn't recorded in the output, so text written with it on must be read with
 * privatized true.
 */
using TaldaTor.Shared.Data;
using Newtonsoft.Json;
using SharedFTMSecure;
using System.IO;
using System.Text;

namespace FTM.Shared
{
	public static class SerializationUtils
	{

		public static string Serialize<T>(T obj, bool privatize = false)
		{
			// TypeNameHandling.All writes $type for each object so that polymorphic members
			// round-trip; the default Deserialize reads with the same setting.
			var settings = new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.All };
			settings.Converters.Add(new GuidJsonConverter());
			var s = JsonConvert.SerializeObject(obj, settings);
			return privatize ? SecureUtils.PrivatizeSMK(s) : s;
		}

		/// <summary>
		/// Uses the caller's settings as given; no type handling or converter is added.
		/// </summary>
		public static string Serialize<T>(T obj, JsonSerializerSettings settings, bool privatize = false)
		{
			var s = JsonConvert.SerializeObject(obj, settings);
			return privatize ? SecureUtils.PrivatizeSMK(s) : s;
		}

		public static byte[] SerializeToBytes<T>(T obj, bool privatize = false)
		{
			var s = Serialize(obj, privatize);
			return Encoding.UTF8.GetBytes(s);
		}

		public static byte[] SerializeToBytes<T>(T obj, JsonSerializerSettings settings, bool privatize = false)
		{
			var s = Serialize(obj, settings, privatize);
			return Encoding.UTF8.GetBytes(s);
		}

		public static void SerializeToStream<T>(T obj, Stream stream, bool privatize = false)
		{
			var s = Serialize(obj, privatize);
			// The final true leaves the caller's stream open; disposing the writer flushes the
			// text into it.
			using (var sw = new StreamWriter(stream, Encoding.UTF8, 8092, true))
			{
				sw.Write(s);
			}
		}

		public static T Deserialize<T>(string s, bool privatized = false)
		{
			s = privatized ? SecureUtils.UnPrivatizeSMK(s) : s;
			var settings = new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.All };
			return JsonConvert.DeserializeObject<T>(s, settings);
		}

		public static T Deserialize<T>(string s, JsonSerializerSettings settings, bool privatized = false)
		{
			s = privatized ? SecureUtils.UnPrivatizeSMK(s) : s;
			return JsonConvert.DeserializeObject<T>(s, settings);
		}

		public static T Deserialize<T>(byte[] js, bool privatized = false)
		{
			return Deserialize<T>(js, 0, js.Length, privatized);
		}
		public static T Deserialize<T>(byte[] js, JsonSerializerSettings settings, bool privatized = false)
		{
			return Deserialize<T>(js, 0, js.Length, settings, privatized);
		}

		public static T Deserialize<T>(byte[] js, int offset, int count, bool privatized = false)
		{
			// Decodes only count bytes starting at offset, so a buffer larger than the JSON
			// payload can be passed.
			var s = Encoding.UTF8.GetString(js, offset, count);
			return Deserialize<T>(s, privatized);
		}

		public static T Deserialize<T>(byte[] js, int offset, int count, JsonSerializerSettings settings, bool privatized = false)
		{
			var s = Encoding.UTF8.GetString(js, offset, count);
			return Deserialize<T>(s, settings, privatized);
		}

		public static T Deserialize<T>(Stream stream, bool privatized = false)
		{
			// Reads from the stream's current position to its end, with no byte-order-mark
			// detection, and leaves the stream open.
			using (var sr = new StreamReader(stream, Encoding.UTF8, false, 8092, true))
			{
				return Deserialize<T>(sr.ReadToEnd(), privatized);
			}
		}
	}
}
