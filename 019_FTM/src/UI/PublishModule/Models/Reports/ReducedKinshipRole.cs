namespace FTM.UI.PublishModule.Models.Reports
{
	/// <summary>
	/// Defines the family relative types to the reporting person
	/// </summary>
	public enum ReducedKinshipRole
	{
		/// <summary>
		/// Gendered roles come first in each group, then the neutral form. Undefined is used when
		/// no role fits.
		/// </summary>
		Son, Daughter, Child,
		Brother, Sister, Sibling,
		BrotherHalf, SisterHalf,
		Nephew, Niece,
		NephewHalf, NieceHalf, Cousin,
		Uncle, Aunt,
		Father, Mother, Parent,
		Undefined
	}
}
