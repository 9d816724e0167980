/*
 * Wraps a float as a length in inches, with implicit conversions to and from float and to
 * MillimetersUnit through UnitConversionUtil.Convert.
 */
using System;
namespace FTM.Charting.Shared.Drawing
{
	/// <summary>
	/// Summary description for InchesUnit.
	/// </summary>
	public struct InchesUnit
	{
		public float units;

		public InchesUnit(float units)
		{
			this.units = units;
		}

		public static implicit operator float( InchesUnit units )
		{
			return units.units;
		}
		public static implicit operator InchesUnit( float units )
		{
			return new InchesUnit( units );
		}
		public static implicit operator MillimetersUnit( InchesUnit units )
		{
			return UnitConversionUtil.Convert( units );
		}

	}
}
