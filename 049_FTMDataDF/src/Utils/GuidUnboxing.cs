using System;
using System.Collections;

namespace FTM.Data.DF.Utils
{
	/// <summary>
	/// Converts a boxed Guid, string or byte sequence into a Guid
	/// will throw ArgumentNullException if boxedVal is null
	/// </summary>
	public sealed class GuidUnboxing
	{
		private GuidUnboxing() { }
		public static Guid Convert(object boxedVal)
		{
			if (boxedVal == null)
			{
				throw new ArgumentNullException("objVal");
			}

			Guid? ret = null;
			Type type = boxedVal.GetType();
			if (type.IsValueType)
			{
				// Any value type other than Guid throws here, numbers included.
				if (type != typeof(Guid))
				{
					throw new InvalidCastException("'boxedVal' is value type but not Guid");
				}
				ret = ((Guid)boxedVal);
			}
			else 
			{
				if (type == typeof(string))
				{
					Guid guid;
					// An unparsable string falls through to the final throw.
					if (Guid.TryParse((string)boxedVal, out guid))
						ret = guid;
				}
				else if (boxedVal is IEnumerable)
				{
					byte[] bytes = null;
					if (type == typeof(byte[]))
					{
						bytes = (byte[])boxedVal;
						// The Guid constructor needs exactly 16 bytes.
						ret = new Guid(bytes);
					}
					else
					{
						bytes = new byte[16];
						int i = 0;
						foreach (var b in (IEnumerable)boxedVal)
						{
							// A 17th element pushes i to 17, so a longer sequence is rejected.
							if (i == 16)
							{
								i++;
								break;
							}

							try
							{
								bytes[i] = IntegralUnboxing.ToByte(b);
								i++;
							}
							// We want to ignore overflow because .net does not do integer wrap
							catch
							{
								// An element that cannot become a byte stops the read, leaving i
								// below 16.
								break;
							}
						}
						if (i == 16) // We need 16 bytes exactly to make this a guid
							ret = new Guid(bytes);
					}
				}
			}
			if (!ret.HasValue)
				throw new InvalidCastException("'boxedVal' couldn't be casted to Int64");
			return ret.Value;
		}
	}
}
