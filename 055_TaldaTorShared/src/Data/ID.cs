/*
 * Helpers that read an ID from an identifiable object, a nullable value or an untyped object,
 * falling back to default(TID) when there is none.
 */
using System;

using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared.Data
{
	public static class ID
	{
		public static TID Get<TID>(IIdentifiable<TID> obj)
		{
			if (obj != null)
				return obj.ID;
			else
				return default(TID);
		}


		public static TID Get<TID>(Nullable<TID> obj) where TID:struct
		{
			if (!obj.HasValue)
				return default(TID);
			else
				return obj.Value;
		}


		/// <summary>
		/// The identifiable test runs before the nullable test, and a null obj matches neither.
		/// </summary>
		public static TID Get<TID>(object obj) where TID:struct
		{
			if (obj is IIdentifiable<TID>)
				return Get((IIdentifiable<TID>)obj);
			if (obj is Nullable<TID>)
				return Get((Nullable<TID>)obj);
			else
				return default(TID);
		}
	}
}
