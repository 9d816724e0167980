namespace FTM.Charting.Shared.MathEx
{
	/// <summary>
	/// A closed range of whole numbers, such as the generations a graph spans (ancestors below 0,
	/// descendants above).
	/// </summary>
	public class IntRange
	{
		public IntRange( int lowerRange, int upperRange )
		{
			LowerRange = lowerRange;
			UpperRange = upperRange;
		}

		public int LowerRange { get; }

		public int UpperRange { get; }
	}
}
