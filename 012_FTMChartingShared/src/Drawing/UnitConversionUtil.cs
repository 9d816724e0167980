/*
 * Converts lengths between inches, millimeters, centimeters, typographic points and device pixels.
 * Millimeter conversions go through the InchesUnit and MillimetersUnit wrappers, and most other
 * conversions pass through inches first.
 */
using System;
using System.Drawing;

namespace FTM.Charting.Shared.Drawing {

	/// <summary>
	/// Summary description for UnitConversionUtil.
	/// </summary>
	public class UnitConversionUtil {

		// Metric.
		public const float MillimetersPerInch = 25.4f;
		public const float InchesPerMillimeter = 1 / 25.4f;
		public const float CentimetersPerInch = 2.54f;
		public const float InchesPerCentimeter = 1 / 2.54f;

		// Convert between inches and millimeters.
		public static MillimetersUnit Convert(InchesUnit inches) {
			return new MillimetersUnit(inches.units * UnitConversionUtil.MillimetersPerInch);
		}

		public static InchesUnit Convert(MillimetersUnit millimeters) {
			return new InchesUnit(millimeters.units * UnitConversionUtil.InchesPerMillimeter);
		}

		// Convert between a device-independent unit and pixels.
		// the DPI of the device you want to convert to.
		public static float Convert(InchesUnit inches, float dpi) {
			// Pixels are inches times dots per inch; 2 inches at 96 dpi gives 192.
			return ((float) inches) * dpi;
		}

		public static float Convert(MillimetersUnit millimeters, float dpi) {
			// Goes through inches first: 25.4 mm at 96 dpi is 1 inch, which gives 96 pixels.
			return UnitConversionUtil.Convert(UnitConversionUtil.Convert(millimeters), dpi);
		}

		/// <summary>
		/// unitsType says how to read the size's numbers. Width is scaled by dpiX and height by
		/// dpiY, and any type other than the two unit structs throws ArgumentException.
		/// </summary>
		public static SizeF ConvertToPixels(SizeF size, Type unitsType, float dpiX, float dpiY) {
			SizeF newSize = new SizeF();
			if(unitsType == typeof(InchesUnit)) {
				newSize.Width = UnitConversionUtil.Convert((InchesUnit) size.Width, dpiX);
				newSize.Height = UnitConversionUtil.Convert((InchesUnit) size.Height, dpiY);
			}
			else if(unitsType == typeof(MillimetersUnit)) {
				newSize.Width = UnitConversionUtil.Convert((MillimetersUnit) size.Width, dpiX);
				newSize.Height = UnitConversionUtil.Convert((MillimetersUnit) size.Height, dpiY);
			}
			else {
				throw new ArgumentException("Uknown type");
			}

			return newSize;
		}

		// Inches to points.
		public static float InchesToPoints(InchesUnit inches) {
			return UnitConversionUtil.InchesToPoints((float) inches);
		}

		/// <summary>
		/// Uses 72 points per inch, so 0.5 inch gives 36 points.
		/// </summary>
		public static float InchesToPoints(float inches) {
			return inches * 72;
		}

		public static float PointsToInches(float points) {
			return points / 72;
		}

		// Millimeters to points.
		public static float MillimetersToPoints(MillimetersUnit millimeters) {
			// Converts millimeters to inches, then inches to points, so 25.4 mm gives 72 points.
			return UnitConversionUtil.InchesToPoints(UnitConversionUtil.Convert(millimeters));
		}

		public static float MillimetersToPoints(float millimeters) {
			return UnitConversionUtil.InchesToPoints(UnitConversionUtil.Convert((MillimetersUnit) millimeters));
		}

		public static float PointsToMillimeters(float points) {
			// Reverses MillimetersToPoints: 72 points is 1 inch, which is returned as 25.4 through
			// MillimetersUnit's float conversion.
			return UnitConversionUtil.Convert((InchesUnit) UnitConversionUtil.PointsToInches(points)); ;
		}

		#region Inches To Centimeters

		/// <summary>
		/// InchesToCentimeters
		/// </summary>
		public static SizeF InchesToCentimeters(SizeF size) {
			// SizeF is a struct, so this scales a copy, and the caller's value changes only if it
			// assigns the result.
			size.Width *= UnitConversionUtil.CentimetersPerInch;
			size.Height *= UnitConversionUtil.CentimetersPerInch;

			return size;
		}

		/// <summary>
		/// InchesToCentimeters
		/// </summary>
		public static PointF InchesToCentimeters(PointF point) {
			point.X *= UnitConversionUtil.CentimetersPerInch;
			point.Y *= UnitConversionUtil.CentimetersPerInch;

			return point;
		}

		/// <summary>
		/// InchesToCentimeters
		/// </summary>
		public static float InchesToCentimeters(float f) {
			f *= UnitConversionUtil.CentimetersPerInch;

			return f;
		}

		#endregion

		#region Centimeters To Inches

		/// <summary>
		/// CentimetersToInches
		/// </summary>
		public static SizeF CentimetersToInches(SizeF size) {
			// Each dimension is scaled the same way, so 2.54 cm becomes 1 inch.
			size.Width *= UnitConversionUtil.InchesPerCentimeter;
			size.Height *= UnitConversionUtil.InchesPerCentimeter;

			return size;
		}

		/// <summary>
		/// CentimetersToInches
		/// </summary>
		public static PointF CentimetersToInches(PointF point) {
			// As with the size overload, this works on a copy of the PointF.
			point.X *= UnitConversionUtil.InchesPerCentimeter;
			point.Y *= UnitConversionUtil.InchesPerCentimeter;

			return point;
		}

		/// <summary>
		/// CentimetersToInches
		/// </summary>
		public static float CentimetersToInches(float f) {
			f *= UnitConversionUtil.InchesPerCentimeter;

			return f;
		}

		#endregion

	} // End UnitConversionUtil
}
