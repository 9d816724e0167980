/*
 * Adapts an IDbCallbacks source to ISexDetector, mapping PersonSex to TFTMSex; any other value, a
 * null source or a disposed instance yields kSexUnknown.
 */
using System;

namespace FTM.Bridge
{
	public class DbCallbacks : ISexDetector, IDisposable
	{
		private IDbCallbacks _cb;

		public DbCallbacks(IDbCallbacks cb)
		{
			_cb = cb;
		}

		public TFTMSex sexForPersonWithId(int objId)
		{
			if (_cb != null)
			{
				switch (_cb.SexForPerson(objId))
				{
					case PersonSex.Male:
						return TFTMSex.kSexMale;
					case PersonSex.Female:
						return TFTMSex.kSexFemale;
				}
			}

			return TFTMSex.kSexUnknown;
		}

		public void Dispose()
		{
			_cb = null;
		}
	}
}
