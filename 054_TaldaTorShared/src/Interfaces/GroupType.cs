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
		/// <summary>
		/// Names the tree file's group rows use for the same kinds: a four-colour parent row is
		/// shown as a Family group and its quarters as FF, FM, MF and MM.
		/// </summary>
		Descenders = Descendants,
		Family = FourColorAnsectors,
		FourColorFF = FourColorSubgroupFF,
		FourColorFM = FourColorSubgroupFM,
		FourColorMF = FourColorSubgroupMF,
		FourColorMM = FourColorSubgroupMM,
	}
}
