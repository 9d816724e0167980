namespace TaldaTor.Shared.Interfaces
{
	/// <summary>
	/// The ways a group of people can be defined.
	/// </summary>
	public enum GroupType : int
	{
		Custom,
		SinglePerson,
		Ancestors,
		Descendants,
		FourColorAnsectors,
		FourColorSubgroupFF,
		FourColorSubgroupFM,
		FourColorSubgroupMF,
		FourColorSubgroupMM,
	}
}
