using System;

namespace Augmentation.Authorities.PlaceAuthority
{
    //Enum to specify the degree of a place record

	[Flags]
    public enum PlaceLevel:ushort
    {
        None=0,
        Country=1,
		State=2,
		County=4,
		City=8,
		Township=16,
		CountryRegion=32,
		StateRegion=64,
		CountyRegion=128,
		Continent=256,
		/// <summary>
		/// All sets every bit, so it matches every level including any added later.
		/// </summary>
		All=ushort.MaxValue
    }
}
