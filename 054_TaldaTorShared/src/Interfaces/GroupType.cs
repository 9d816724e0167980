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
		/// <summary>
		/// Names the colour-coding code uses for the same kinds. The four-colour roles follow the
		/// order of the quarter lists (FF, FM, MF, MM): root, mother, father, son. The person-adding
		/// code names FM back-to-back (B2B) and MF face-to-face (F2F). None is no group.
		/// </summary>
		None = -1,
		Ancestor = Ancestors,
		AncestorsColorGroup = Ancestors,
		Descendant = Descendants,
		DescendantsColorGroup = Descendants,
		FourColorAncestorGroup = FourColorAnsectors,
		FourColorRootGroup = FourColorSubgroupFF,
		FourColorMotherGroup = FourColorSubgroupFM,
		FourColorFatherGroup = FourColorSubgroupMF,
		FourColorSonGroup = FourColorSubgroupMM,
		ColorGroup_FF = FourColorSubgroupFF,
		ColorGroup_B2B = FourColorSubgroupFM,
		ColorGroup_F2F = FourColorSubgroupMF,
		ColorGroup_MM = FourColorSubgroupMM,
		// Kinds of the colour-coding model, added last so stored numbers stay.
		AncestorsAndDescendants,
		PatrilinealDescendants,
		PatrilinealDescendantsFromColor,
		PatrilinealDescendantsFromFather,
		PatrilinealDescendantsFromMother,
		MatrilinealDescendantsFromFather,
		MatrilinealDescendantsFromMother,
		AutoChoice,
		ParentsChildren,
	}
}
