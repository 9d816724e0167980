using System.Drawing;
using System.Collections.Generic;

namespace FTM.Charting.Shared.Drawing {
	/// <summary>
	/// This class fulfills the IComparer requirement so that we can sort based 
	/// upon it 
	/// </summary>
	public class RectangleHorizontalComparer : IComparer<RectangleF> {
		/// <summary>
		/// Orders by X only, and equal X returns 0 whatever the other values are. NaN compares
		/// equal to everything.
		/// </summary>
		public int Compare(RectangleF x, RectangleF y) {
			int result = 0;
			if(x.X > y.X) {
				result = 1;
			}

			if(x.X < y.X) {
				result = -1;
			}
			return result;
		}
	}

	/// <summary>
	/// This class fulfills the IComparer requirement so that we can sort based 
	/// upon it 
	/// </summary>
	public class RectangleVerticalComparer : IComparer<RectangleF> {
		/// <summary>
		/// Same rule on Y.
		/// </summary>
		public int Compare(RectangleF x, RectangleF y) {
			int result = 0;
			if(x.Y > y.Y) {
				result = 1;
			}

			if(x.Y < y.Y) {
				result = -1;
			}
			return result;
		}
	}

}
