using System;

namespace FTM.Data.DF.Utils
{
	/// <summary>
	/// Provides several unboxing methods into integral types
	/// will throw ArgumentNullException if boxedVal is null
	/// </summary>
	public static class IntegralUnboxing
	{
		/*
		Type              Precision Signed              Suffix     Example
		byte	            N/A	      No	                N/A	       byte number = 123;
		sbyte             N/A	      Yes	                N/A	       sbyte number = -123;
		short	            16 bits	  Yes	                N/A	       short number = 123;
		ushort	          16 bits	  No	                N/A	       ushort number = 123;
		int	              32 bits	  Yes	                N/A	       int number = 123;
		uint	            32 bits	  No	                U or u	   uint number = 123u;
		long	            64 bits	  Yes	                L or l	   long number = 123L;
		ulong	            64 bits	  No	                UL or ul	 ulong number = 123uL;
		 */
		/// <summary>
		/// Converts a boxed value into Int64 with throwing ArgumentNullException if boxedVal is null
		/// </summary>
		public static long ToInt64(this object boxedVal)
		{
			// Can box 64 bit ints (long) to int64
			if (boxedVal == null)
			{
				throw new ArgumentNullException("'boxedVal' is null");
			}
			// Rejected explicitly because Convert would accept a char and return its code point.
			if (boxedVal is char)
			{
				throw new InvalidCastException("'boxedVal' is a character");
			}
			else
			{
				try
				{
					// Convert also parses strings with the current culture, maps true to 1, and
					// rounds doubles to even (2.5 gives 2). Out-of-range values throw an
					// OverflowException, which is not caught here. DBNull.Value throws
					// InvalidCastException.
					return System.Convert.ToInt64(boxedVal);
				}
				catch (FormatException fex)
				{
					// Only FormatException is rewrapped. Types that do not implement IConvertible
					// already throw InvalidCastException from Convert.
					throw new InvalidCastException("'boxedVal' couldn't be casted to Int64", fex);
				}
			}
		}
		/// <summary>
		/// Converts a boxed value into UInt64 with throwing ArgumentNullException if boxedVal is null
		/// </summary>
		public static ulong ToUInt64(this object boxedVal)
		{
			// Can box 64 bit uints (ulong) to UInt64
			if (boxedVal == null)
			{
				throw new ArgumentNullException("'boxedVal' is null");
			}
			if (boxedVal is char)
			{
				throw new InvalidCastException("'boxedVal' is a character");
			}
			else
			{
				try
				{
					// Negative inputs such as -1 throw an OverflowException, which is not caught.
					return System.Convert.ToUInt64(boxedVal);
				}
				catch (FormatException fex)
				{
					throw new InvalidCastException("'boxedVal' couldn't be casted to Int64", fex);
				}
			}
		}

		/// <summary>
		/// Converts a boxed value into Int32 with throwing ArgumentNullException if boxedVal is null
		/// Does wrap
		/// </summary>
		public static int ToInt32(this object boxedVal)
		{
			// Can box 32 bit ints (int), 16b-2b 64b
			if (boxedVal == null)
			{
				throw new ArgumentNullException("'boxedVal' is null");
			}
			if (boxedVal is char)
			{
				throw new InvalidCastException("'boxedVal' is a character");
			}
			else
			{
				try
				{
					// In range values convert directly; the overflow path below handles the rest.
					return System.Convert.ToInt32(boxedVal);
				}
				catch (FormatException fex)
				{
					throw new InvalidCastException("'boxedVal' couldn't be casted to Int64", fex);
				}
				catch (OverflowException)
				{
					// Retries through Int64 and keeps the low 32 bits: 4294967297 gives 1, and
					// 3000000000 gives -1294967296. Values outside the Int64 range still throw.
					return (int)ToInt64(boxedVal);
				}
			}
		}

		/// <summary>
		/// Converts a boxed value into UInt32 with throwing ArgumentNullException if boxedVal is null
		/// Does wrap
		/// </summary>
		public static uint ToUInt32(this object boxedVal)
		{
			// Can box 32 bit uints (uint), 16b-2b 64b
			if (boxedVal == null)
			{
				throw new ArgumentNullException("'boxedVal' is null");
			}
			if (boxedVal is char)
			{
				throw new InvalidCastException("'boxedVal' is a character");
			}
			else
			{
				try
				{
					// Values that fit in UInt32 convert directly.
					return System.Convert.ToUInt32(boxedVal);
				}
				catch (FormatException fex)
				{
					throw new InvalidCastException("'boxedVal' couldn't be casted to Int64", fex);
				}
				catch (OverflowException)
				{
					// Keeps the low 32 bits of the UInt64 value: 4294967297 gives 1. Negative
					// inputs still throw, because ToUInt64 rejects them.
					return (uint)ToUInt64(boxedVal);
				}
			}
		}

		/// <summary>
		/// Converts a boxed value into Int16 with throwing ArgumentNullException if boxedVal is null
		/// Does wrap
		/// </summary>
		public static short ToInt16(this object boxedVal)
		{
			// Can box 16 bit ints (short), 8b-2b 16b 32b-2b 64b
			if (boxedVal == null)
			{
				throw new ArgumentNullException("'boxedVal' is null");
			}
			if (boxedVal is char)
			{
				throw new InvalidCastException("'boxedVal' is a character");
			}
			else
			{
				try
				{
					return System.Convert.ToInt16(boxedVal);
				}
				catch (FormatException fex)
				{
					throw new InvalidCastException("'boxedVal' couldn't be casted to Int64", fex);
				}
				catch (OverflowException)
				{
					// Keeps the low 16 bits: 70000 gives 4464, and 40000 gives -25536.
					return (short)ToInt64(boxedVal);
				}
			}
		}

		/// <summary>
		/// Converts a boxed value into UInt16 with throwing ArgumentNullException if boxedVal is null
		/// Does wrap
		/// </summary>
		public static ushort ToUInt16(this object boxedVal)
		{
			// Can box 16 bit uints (ushort), 8b-2b 16b 32b-2b 64b
			if (boxedVal == null)
			{
				throw new ArgumentNullException("'boxedVal' is null");
			}
			if (boxedVal is char)
			{
				throw new InvalidCastException("'boxedVal' is a character");
			}
			else
			{
				try
				{
					return System.Convert.ToUInt16(boxedVal);
				}
				catch (FormatException fex)
				{
					throw new InvalidCastException("'boxedVal' couldn't be casted to Int64", fex);
				}
				catch (OverflowException)
				{
					// Keeps the low 16 bits: 70000 gives 4464. Negative inputs still throw.
					return (ushort)ToUInt64(boxedVal);
				}
			}
		}

		/// <summary>
		/// Converts a boxed value into sbyte with throwing ArgumentNullException if boxedVal is null
		/// Does wrap
		/// </summary>
		public static sbyte ToSByte(this object boxedVal)
		{
			// Can box 8 bit ints (sbyte), 3b- 2b 8b 16b 32b 64b
			if (boxedVal == null)
			{
				throw new ArgumentNullException("'boxedVal' is null");
			}
			if (boxedVal is char)
			{
				throw new InvalidCastException("'boxedVal' is a character");
			}
			else
			{
				try
				{
					return System.Convert.ToSByte(boxedVal);
				}
				catch (FormatException fex)
				{
					throw new InvalidCastException("'boxedVal' couldn't be casted to Int64", fex);
				}
				catch (OverflowException)
				{
					// Keeps the low 8 bits: 200 gives -56, and 300 gives 44.
					return (sbyte)ToInt64(boxedVal);
				}
			}
		}

		/// <summary>
		/// Converts a boxed value into Byte with throwing ArgumentNullException if boxedVal is null
		/// Does wrap
		/// </summary>
		public static byte ToByte(this object boxedVal)
		{
			// Can box 8 bit uints (byte), 3b- 2b 8b 16b 32b 64b
			if (boxedVal == null)
			{
				throw new ArgumentNullException("'boxedVal' is null");
			}
			if (boxedVal is char)
			{
				throw new InvalidCastException("'boxedVal' is a character");
			}
			else
			{
				try
				{
					return System.Convert.ToByte(boxedVal);
				}
				catch (FormatException fex)
				{
					throw new InvalidCastException("'boxedVal' couldn't be casted to Int64", fex);
				}
				catch (OverflowException)
				{
					// Keeps the low 8 bits: 300 gives 44. Negative inputs still throw, so
					// GuidUnboxing stops reading at a negative element.
					return (byte)ToUInt64(boxedVal);
				}
			}
		}
		/// <summary>
		/// Converts a boxed value into Int64? 
		/// Wrapper for ToInt64 that allows to pass null and return null rather. It does not check to make sure 
		/// that boxedVal is a value type but it is expected to convert the boxedVal into Int64 without exceptions otherwise
		/// </summary>
		public static long? ToNInt64(this object boxedVal)
		{
			// Only a real null maps to null. DBNull.Value is passed on and throws
			// InvalidCastException.
			if (boxedVal == null)
			{
				return null;
			}
			return ToInt64(boxedVal);
		}
		/// <summary>
		/// Converts a boxed value into UInt64? 
		/// Wrapper for ToUInt64 that allows to pass null and return null rather. It does not check to make sure 
		/// that boxedVal is a value type but it is expected to convert the boxedVal into UInt64 without exceptions otherwise
		/// </summary>
		public static ulong? ToNUInt64(this object boxedVal)
		{
			// Same null rule as ToNInt64. Negative values throw from ToUInt64.
			if (boxedVal == null)
			{
				return null;
			}
			return ToUInt64(boxedVal);
		}

		/// <summary>
		/// Converts a boxed value into Int32? 
		/// Wrapper for ToInt32 that allows to pass null and return null rather. It does not check to make sure 
		/// that boxedVal is a value type but it is expected to convert the boxedVal into Int32 without exceptions otherwise
		/// </summary>
		public static int? ToNInt32(this object boxedVal)
		{
			// Same null rule. Non-null values wrap as described for ToInt32.
			if (boxedVal == null)
			{
				return null;
			}
			return ToInt32(boxedVal);
		}

		/// <summary>
		/// Converts a boxed value into UInt32? 
		/// Wrapper for ToUInt32 that allows to pass null and return null rather. It does not check to make sure 
		/// that boxedVal is a value type but it is expected to convert the boxedVal into UInt32 without exceptions otherwise
		/// </summary>
		public static uint? ToNUInt32(this object boxedVal)
		{
			if (boxedVal == null)
			{
				return null;
			}
			return ToUInt32(boxedVal);
		}

		/// <summary>
		/// Converts a boxed value into Int16? 
		/// Wrapper for ToInt16 that allows to pass null and return null rather. It does not check to make sure 
		/// that boxedVal is a value type but it is expected to convert the boxedVal into Int16 without exceptions otherwise
		/// </summary>
		public static short? ToNInt16(this object boxedVal)
		{
			if (boxedVal == null)
			{
				return null;
			}
			return ToInt16(boxedVal);
		}
		/// <summary>
		/// Converts a boxed value into UInt16? 
		/// Wrapper for ToUInt16 that allows to pass null and return null rather. It does not check to make sure 
		/// that boxedVal is a value type but it is expected to convert the boxedVal into UInt16 without exceptions otherwise
		/// </summary>
		public static uint? ToNUInt16(this object boxedVal)
		{
			if (boxedVal == null)
			{
				return null;
			}
			return ToUInt16(boxedVal);
		}

		/// <summary>
		/// Converts a boxed value into SByte? 
		/// Wrapper for ToSByte that allows to pass null and return null rather. It does not check to make sure 
		/// that boxedVal is a value type but it is expected to convert the boxedVal into SByte without exceptions otherwise
		/// </summary>
		public static sbyte? ToNSByte(this object boxedVal)
		{
			if (boxedVal == null)
			{
				return null;
			}
			return ToSByte(boxedVal);
		}

		/// <summary>
		/// Converts a boxed value into Byte? 
		/// Wrapper for ToByte that allows to pass null and return null rather. It does not check to make sure 
		/// that boxedVal is a value type but it is expected to convert the boxedVal into Byte without exceptions otherwise
		/// </summary>
		public static byte? ToNByte(this object boxedVal)
		{
			if (boxedVal == null)
			{
				return null;
			}
			return ToByte(boxedVal);
		}


	}
}
