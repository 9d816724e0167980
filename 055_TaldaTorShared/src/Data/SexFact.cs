/*
 * A Fact whose formatter is replaced with SexFormatInfo.Default on construction.
 */
using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared.Data
{
	public class SexFact : Fact
	{
		public SexFact(object owner, FactData data) : base(owner, data) 
		{ 
			_formatter = SexFormatInfo.Default;
		}
	}
}
