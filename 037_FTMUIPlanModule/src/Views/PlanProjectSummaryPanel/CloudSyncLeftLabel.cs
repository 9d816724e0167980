/*
 * A WinForms label that draws its own text so that each '®' sign can use a separate font,
 * TradeMarkFont, or the label font when that is null. OnPaint first lets the base label paint with
 * the stored text blanked, then draws the text itself. Without a sign the whole string is drawn in
 * one call. Otherwise each segment before a sign gets a box as wide as the segment plus the sign,
 * with the sign right-aligned in it, and whatever follows the last sign is drawn after.
 */
using System.Drawing;
using System.Windows.Forms;

namespace FTM.UI.PlanModule.Views.PlanProjectSummaryPanel
{
  public class CloudSyncLeftLabel : Label
  {
    private const char TMSign = '®';

    public CloudSyncLeftLabel()
    {
      // User painting with double buffering lets OnPaint clear and redraw the whole surface in one
      // pass.
      SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
    }

    public Font TradeMarkFont { get; set; }

    public override string Text
    {
      get { return _text; }
      // Text is kept in its own field so OnPaint can blank it for the base paint and then put it
      // back.
      set { _text = value; OnTextChanged(System.EventArgs.Empty); }
    }
    private string _text = string.Empty;

    protected override void OnPaint(PaintEventArgs e)
    {
      var text = Text;
      // The base paint reads Text, so blanking it here stops the label from drawing the string a
      // second time under the custom drawing.
      _text = string.Empty;
      base.OnPaint(e);
      _text = text;

      if (string.IsNullOrEmpty(text))
        return;

      // Running x offset, starting 3 pixels in from the left edge.
      var left = 3;
      var ind = 0;
      var containsTM = text.Contains(TMSign.ToString());

      var flags = TextFormatFlags.VerticalCenter | TextFormatFlags.NoPadding;

      if (containsTM == false)
      {
        var rect = new Rectangle(ClientRectangle.Left + left, ClientRectangle.Top, ClientRectangle.Width, ClientRectangle.Height);
        TextRenderer.DrawText(e.Graphics, text, Font, rect, ForeColor, TextFormatFlags.Default | flags);
        return;
      }

      for (var i = 0; i < text.Length; i++)
      {
        if (text[i] == TMSign)
        {
          var partText = text.Substring(ind, i - ind);
          var width = TextRenderer.MeasureText(e.Graphics, partText, Font, Size.Empty, flags).Width;
          var leftTM = TextRenderer.MeasureText(e.Graphics, TMSign.ToString(), TradeMarkFont ?? Font, Size.Empty, flags).Width;
          // Example: a segment 40 pixels wide and a sign 6 pixels wide give a 46-pixel box at x 3,
          // and the next segment starts at x 49.
          var partRect = new Rectangle(ClientRectangle.Left + left, ClientRectangle.Top, width + leftTM, ClientRectangle.Height);
          left += partRect.Width;
          ind = i + 1;

          TextRenderer.DrawText(e.Graphics, partText, Font, partRect, ForeColor, TextFormatFlags.Default | flags);

          // Right alignment puts the sign in the last leftTM pixels of the box, just after the
          // segment text.
          TextRenderer.DrawText(e.Graphics, TMSign.ToString(), TradeMarkFont ?? Font, partRect, ForeColor, TextFormatFlags.Right | flags);
        }
      }

      // Draws the text after the last sign; nothing is drawn when the string ends with the sign.
      if (ind < text.Length)
      {
        var restRect = new Rectangle(ClientRectangle.Left + left, ClientRectangle.Top, ClientRectangle.Width, ClientRectangle.Height);
        TextRenderer.DrawText(e.Graphics, text.Substring(ind), Font, restRect, ForeColor, TextFormatFlags.Default | flags);
      }
    }
  }
}
