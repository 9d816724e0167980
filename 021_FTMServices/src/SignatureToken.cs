/*
 * Binary-serializable pair of an expiry number and signature bytes.
 */
using System;

namespace FTM.Services
{
	[Serializable]
	public class SignatureToken
	{
		public long Expires;

		public byte[] Signature;
	}
}
