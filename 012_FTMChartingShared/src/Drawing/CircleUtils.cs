namespace FTM.Charting.Shared.Drawing
{
	/// <summary>
	/// Common code for dealing with arcs, circles, radian and radius calculations.
	/// </summary>
	public static class CircleUtils
	{
		#region Public Static Methods and Functions

		/// <summary>
		/// Determines the radius of a predefined arc length and angle in radians.
		/// Calculation is R = L / Angle
		/// </summary>
		/// <param name="arcLength">Given an arc that goes around part of a the circle of a radius this specifies the lenght in PV.</param>
		/// <param name="angleRadians">Angle of arc specified by arclength.</param>
		/// <returns>The radius in system pixel.</returns>
		public static float Radius(float arcLength, float angleRadians)
		{
			// An angle of 0 gives Infinity, or NaN when arcLength is also 0, not an exception. Arc
			// 10 over 2 radians gives radius 5.
			return arcLength/angleRadians;
		}

		/// <summary>
		/// Determines an arc length when given the Radius and an angle in radians.
		/// theta * r = s
		/// </summary>
		/// <param name="radius">Radius of circle arc is cut from.</param>
		/// <param name="angleRadius">Angle of arc intercepted.</param>
		/// <returns>Arc length.</returns>
		public static float ArcLength(float radius, float angleRadius)
		{
			// Radius 5 over π/2 radians gives an arc length of about 7.85.
			return radius*angleRadius;
		}

		/// <summary>
		/// Converts from radians to degress.
		/// (180/PI)radians
		/// </summary>
		/// <param name="radians">Radians to convert to degress.</param>
		/// <returns>Degress.</returns>
		public static float RadiansToDegrees(float radians)
		{
			// π gives 180; the float cast of PI limits precision to about seven digits.
			return radians*180/(float) System.Math.PI;
		}

		/// <summary>
		/// Converts from degrees to radians.
		/// (PI/180) Degree
		/// </summary>
		/// <param name="degrees">Degrees to convert to radians</param>
		/// <returns>Radians</returns>
		public static float DegreesToRadians(float degrees)
		{
			// 90 gives about 1.5708.
			return degrees*(float) System.Math.PI/180;
		}

		#endregion 
	}
}
