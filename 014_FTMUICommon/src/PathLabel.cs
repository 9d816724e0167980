/*
 * Draws the label's text on one line and trims long text with an ellipsis in the middle, so the
 * start and the last path segment stay visible.
 */
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace FTM.UI.Common
{
	/// <summary>
	/// Summary description for PathLabel.
	/// </summary>
	/// 
	[ToolboxItem(false)]
	public class PathLabel : Label
	{
		protected override void OnPaint(PaintEventArgs pe)
		{
			// The text fills the whole control from its top-left corner, so TextAlign and Padding
			// have no effect here.
			StringFormat strformat = new StringFormat(StringFormatFlags.NoWrap);
			strformat.Trimming = StringTrimming.EllipsisPath;
			pe.Graphics.DrawString(this.Text,this.Font,new SolidBrush(this.ForeColor),new Rectangle(0,0,this.Width,this.Height),strformat);
		}
	}
}
