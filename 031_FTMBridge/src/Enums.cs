/*
 * Sex codes for both sides of the bridge, plus kinship vertex kinds.
 */
namespace FTM.Bridge
{
	public enum TFTMSex
	{
		kSexUnknown = 0,
		kSexMale = 1,
		kSexFemale = 2,
	}

	public enum PersonSex
	{
		Unknown = 0,
		Male = 1,
		Female = 2,
	}

	public enum KinshipObjectType
	{
		Unknown,
		Person,
		Relationship
	}
}
