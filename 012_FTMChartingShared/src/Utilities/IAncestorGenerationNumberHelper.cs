using TaldaTor.Shared.Interfaces;

namespace FTM.Charting.Shared.Utilities
{
	/// <summary>
	/// Gives the generation number written after a person's name (AncestorGenerationNumberHelper).
	/// </summary>
	public interface IAncestorGenerationNumberHelper
	{
		string GetGenerationNumber( IPerson person );
	}
}
