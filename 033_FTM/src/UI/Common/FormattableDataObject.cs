/*
 * Pairs a data item with an alignment, font and frame style; the constructor defaults these to
 * left alignment, no font and a fixed frame value.
 */
using System.Windows.Forms;
using System.Drawing;
using TXTextControl;

namespace FTM.UI.Common
{
	public struct FormattableDataObject
	{
		public HorizontalAlignment Alignment;
		public System.Drawing.Font Font;
		public TXTextControl.Frame FrameStyle;
		public FormattableDataObject(object dataItem)
		{
			this.Alignment = HorizontalAlignment.Left;
			this.DataItem = dataItem;
			this.Font = null;
			this.FrameStyle = (Frame)0x8F0000;
		}
		public object DataItem;
	}
}
