/*
 * Byte codes for kinds of alternative place name, from misspellings and abbreviations to ISO, FIPS
 * and temple codes.
 */
namespace Augmentation.Authorities.PlaceAuthority
{
    public enum PlaceAliasType : byte
    {
        Misspelling=0,
        OtherAbbreviation=1,
        StandardName=2,
        StandardAbbreviation=3,
        TwoLetterISOCode=4,
		ThreeLetterISOCode = 5,
		AlternateName = 6,
		HistoricalName = 7,
		FIPSCode = 8,
		LDSTempleCode=9,
    }
}
