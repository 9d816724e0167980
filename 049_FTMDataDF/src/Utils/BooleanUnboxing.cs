/*
 * Turns a boxed bool or long into a bool, with a nullable variant that maps null to null instead
 * of throwing.
 */
using System;

namespace FTM.Data.DF.Utils
{
	public class BooleanUnboxing
	{
		public static bool ToBool(object boxedVal)
		{
			if (boxedVal == null)
			{
				throw new ArgumentNullException("'boxedVal' is null");
			}
			Type type = boxedVal.GetType();
			if (!type.IsValueType)
			{
				throw new InvalidCastException("'boxedVal' is not a value type");
			}
			bool? ret = null;
			if (type == typeof(bool))
			{
				bool b = (bool)boxedVal;
				ret = b;
			}
			// A boxed long counts as true when nonzero, so 0L gives false and 5L gives true.
			if (!ret.HasValue && boxedVal is long)
			{
				return IntegralUnboxing.ToInt64(boxedVal) != 0;
			}
			return ret.HasValue ? ret.Value : false;
		}
		public static bool? ToNBool(object boxedVal)
		{
			if (boxedVal == null)
			{
				return null;
			}
			return ToBool(boxedVal);
		}
	}
}
