/*
 * Plain binary-serializable record of four public fields, with no behavior or checks.
 */
using System;

namespace FTM.Services
{
	[Serializable]
	public class AuthenticationToken
	{
		public string Att;

		public Guid Id;

		public ulong Rights;

		public string Url;
	}
}
