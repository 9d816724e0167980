using System.Drawing;

namespace FTM.Charting.Shared.Drawing
{
	/// <summary>
	/// The four corners of a (possibly turned) box: A top left, B top right, C bottom right, D
	/// bottom left, so A-D and B-C are its side edges.
	/// </summary>
	public class FourPoints
	{
		private readonly PointF[] points;

		public FourPoints( PointF[] corners )
		{
			points = new PointF[] { corners[0], corners[1], corners[2], corners[3] };
		}

		public PointF A { get { return points[0]; } }
		public PointF B { get { return points[1]; } }
		public PointF C { get { return points[2]; } }
		public PointF D { get { return points[3]; } }

		public PointF[] Points
		{
			get { return (PointF[])points.Clone(); }
		}
	}
}
