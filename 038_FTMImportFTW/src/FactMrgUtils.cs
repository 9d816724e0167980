/*
 * Combines marriage facts 16 and 17 with a one-byte subcode into a single number in ranges
 * starting at 4096 and 4112, and splits such numbers back into fact and subcode.
 */
namespace FTM.Import.FTW
{
	public class FACTMAP
	{
		public ushort fact;
		public ushort factMapBase;

		public FACTMAP(ushort factIn, ushort factMapBaseIn)
		{
			fact = factIn;
			factMapBase = factMapBaseIn;
		}
	}

	public class CMRGFACT
	{
		public static FACTMAP[] factsMapped = new FACTMAP[]{
		new FACTMAP(16, 4096),
		new FACTMAP(17, 4112)
	};

		public static ushort m_MapFactSubtoFact(
			ushort	fact,
			byte		bSubcode
			)
		{
			for ( ushort i = 0; i < 2; i++ )
			{
				/* This is one of the mapped facts in the marriage record */
				if ( CMRGFACT.factsMapped[i].fact == fact )
				{
					// Example: fact 17 with subcode 3 gives 4112 + 3 = 4115. Any other fact is
					// returned unchanged.
					return (ushort)(CMRGFACT.factsMapped[i].factMapBase + bSubcode);
				}
			}
			return fact;
		}

		public static ushort m_MapFacttoFactSub(
			ushort	factMap,
			ref byte bSubcode
			)
		{
			// Scans from the higher base down, so the first base not above factMap wins: 4115
			// gives fact 17 and subcode 3, while anything below 4096 matches nothing.
			for ( ushort i = 2; i > 0; i-- )
			{
				if ( CMRGFACT.factsMapped[i - 1].factMapBase <= factMap )
				{
					bSubcode = (byte)(factMap - CMRGFACT.factsMapped[i - 1].factMapBase);
					factMap = CMRGFACT.factsMapped[i - 1].fact;
					return factMap;
				}
			}

			bSubcode = 0;
			return factMap;
		}
	}
}
