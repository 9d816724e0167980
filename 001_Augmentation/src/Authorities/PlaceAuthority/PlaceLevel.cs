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
		/// <summary>LDS temples; dropped from searches when LDS support is off.</summary>
		Temple=512,
		/// <summary>A local administrative area.</summary>
		LocalAdmin=1024,
		/// <summary>A census division grouping places.</summary>
		Division=2048,
		/// <summary>A name for a cluster of places.</summary>
		ClusterName=4096,
		/// <summary>Unincorporated town: the township level.</summary>
		UNT=Township,
		/// <summary>The region levels.</summary>
		Region=CountryRegion|StateRegion|CountyRegion,
		/// <summary>Country and state: lookups at these levels also take local administrative areas.</summary>
		Other=Country|State,
		/// <summary>
		/// All sets every bit, so it matches every level including any added later.
		/// </summary>
		All=ushort.MaxValue,
		AllLevels=All,
		/// <summary>No level filter: matches every level.</summary>
		Dummy=All
    }
}
