using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace FTM
{
	/// <summary>
	/// A value kept as one binary-serialized T and stored as base64 text. The text carries the key
	/// it was written under, so it reads back only under the same key.
	/// </summary>
	internal abstract class BaseBinarySerializable<T>
	{
		protected abstract void LoadValue(T t);

		protected abstract T SaveValue();

		public static string Serialize(BaseBinarySerializable<T> obj, string key)
		{
			using (var ms = new MemoryStream())
			{
				new BinaryFormatter().Serialize(ms, Tuple.Create(key, obj.SaveValue()));
				return Convert.ToBase64String(ms.ToArray());
			}
		}

		/// <summary>
		/// False, with obj left as it was, when the text is not a value written under key.
		/// </summary>
		public static bool TryDeserialize<TObj>(string data, ref TObj obj, string key) where TObj : BaseBinarySerializable<T>, new()
		{
			try
			{
				using (var ms = new MemoryStream(Convert.FromBase64String(data)))
				{
					var stored = new BinaryFormatter().Deserialize(ms) as Tuple<string, T>;
					if (stored == null || stored.Item1 != key)
					{
						return false;
					}
					var result = new TObj();
					result.LoadValue(stored.Item2);
					obj = result;
					return true;
				}
			}
			catch
			{
				return false;
			}
		}
	}
}
