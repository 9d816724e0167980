namespace FTM.Charting.Shared.Models
{
	/// <summary>
	/// How a descendant report numbers generations after names: not at all beyond the root's line
	/// (Omit), counting from the oldest paternal ancestor, counting from the primary individual
	/// (his paternal ancestors get letters), or the M 1, N 2, O 3 style whose paternal lines stop
	/// at the primary individual.
	/// </summary>
	public enum AncestorGenerationType
	{
		Omit,
		OldestPaternalAncestor,
		PrimaryIndividual,
		M_1_N_2_O_3
	}
}
