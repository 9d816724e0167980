/*
 * Stores a color, width and alias, and builds a new Pen from the color and width on each CreatePen
 * call; the caller owns and disposes each pen.
 */
using System.Drawing;
using System.Windows.Forms;

namespace FTM.Charting.Shared.Drawing.Pens {
	public class SimplePenFactory {
		protected Color color;
		protected float width;
		protected string alias;

		public SimplePenFactory(Color color , float width, string alias) {
			this.color = color;
			this.width = width;
			this.alias = alias;
		}

		public Pen CreatePen() {
			return new Pen(this.color, this.width);
		}

		public string Alias {
			get {
				return this.alias;
			}
		}
	} // End SimplePenFactory

}
