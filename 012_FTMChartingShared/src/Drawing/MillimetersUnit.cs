/*
 * Wraps a float millimeter count in a struct that converts implicitly to and from float, and to
 * InchesUnit through UnitConversionUtil.
 */
using System;

namespace FTM.Charting.Shared.Drawing {
	public struct MillimetersUnit {
		public float units;

		public MillimetersUnit(float units) {
			this.units = units;
		}

		public static implicit operator float(MillimetersUnit units) {
			return units.units;
		}

		public static implicit operator MillimetersUnit(float units) {
			return new MillimetersUnit(units);
		}

		public static implicit operator InchesUnit(MillimetersUnit units) {
			return UnitConversionUtil.Convert(units);
		}
	}
}
