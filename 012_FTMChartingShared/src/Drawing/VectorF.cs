using System.Drawing;

namespace FTM.Charting.Shared.Drawing {
	/// <summary>
	/// Summary description for VectorF.
	/// </summary>
	public struct VectorF {

		private PointF point;
		private float length;

		/// <summary>
		/// Takes an integer Point, widened to PointF. The Point setter accepts fractional values.
		/// </summary>
		public VectorF(Point p, float l) {
			point = p;
			length = l;
		}

		#region Properties

		// Returns/Sets the point of the VectorF
		public PointF Point {
			get { return point; }
			set { point = value; }
		}

		public float Length {
			get { return length; }
			set { length = value; }
		}

		#endregion
	} // End VectorF
}
