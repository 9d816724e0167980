using System;
using System.Drawing.Printing;

namespace FTM.Charting.Shared.Drawing {

	/// <summary>
	/// Acts as a Printing.Margins class except for using floating point instead of Integer.
	/// </summary>
	public class MarginsF {

		/// <summary>
		/// The public fields and the properties hold the same values, so a write through either is
		/// seen by both.
		/// </summary>
		public float top;
		public float bottom;
		public float left;
		public float right;

		/// <summary>
		/// Argument order is left, right, top, bottom, the same as Margins.
		/// </summary>
		public MarginsF(float left, float right, float top, float bottom) {
			this.left = left;
			this.right = right;
			this.top = top;
			this.bottom = bottom;
		}

		public float Top {
			get { return this.top; }
			set { this.top = value; }
		}
		public float Left {
			get { return this.left; }
			set { this.left = value; }
		}
		public float Bottom {
			get { return this.bottom; }
			set { this.bottom = value; }
		}
		public float Right {
			get { return this.right; }
			set { this.right = value; }
		}

		// From MarginsF to Printing.Margins
		public static implicit operator Margins(MarginsF marginsF) {
			// Rounding uses banker's rounding, so 0.5 becomes 0 and 1.5 becomes 2. Fractions are
			// lost.
			return new Margins(
				(int)Math.Round(marginsF.left),
				(int)Math.Round(marginsF.right),
				(int)Math.Round(marginsF.top),
				(int)Math.Round(marginsF.bottom)
			);
		}

		// From Printing.Margins to MarginsF
		public static implicit operator MarginsF(System.Drawing.Printing.Margins margins) {
			return new MarginsF(margins.Left, margins.Right, margins.Top, margins.Bottom);
		}

	} // End MarginsF
}
