using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace FTM.UI.Common.RichTextEditor
{
    /// <summary>
    /// Provides overrides for rendering of the menu strip on note editor,
    /// such as color button text and drop down button backgrounds.
    /// </summary>
    public class NotesToolStripRenderer : ToolStripProfessionalRenderer
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NotesToolStripRenderer"/> class, using the specified color palette.
        /// </summary>
        /// <param name="colors">A <see cref="T:System.Windows.Forms.ProfessionalColorTable"/> that contains the colors to use in place of the standard palette for this <see cref="T:System.Windows.Forms.ToolStripProfessionalRenderer"/>.</param>
        public NotesToolStripRenderer(ProfessionalColorTable colors) : base(colors) { }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.ToolStripRenderer.RenderItemText"/> event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.Windows.Forms.ToolStripItemTextRenderEventArgs"/> that contains the event data.</param>
        protected override void OnRenderItemText(ToolStripItemTextRenderEventArgs e)
        {
            // Items are matched by Name, so renaming "tsbColor" or "tsbNotes" in the designer
            // quietly returns them to the default drawing.
            ToolStripButton button = e.Item as ToolStripButton;
            ToolStripDropDownButton dropButton = e.Item as ToolStripDropDownButton;
            if (button != null && button.Name == "tsbColor")
            {
                // Draw the black 'A' for disabled state, which would otherwise be gray
                Brush brush = new SolidBrush(button.Enabled ?
                    Color.Black : Color.DarkGray);
                // Centre alignment keeps the letter over the middle of the bar drawn below it.
                StringFormat format = new StringFormat();
                format.Alignment = StringAlignment.Center;
                e.Graphics.DrawString(button.Text, button.Font, brush, e.TextRectangle, format);
                format.Dispose();
                brush.Dispose();

                // Draw the colored highlight bar instead of underlining the 'A' like normal
                brush = new SolidBrush(button.Enabled ?
                    button.ForeColor : Color.DarkGray);
                // The bar reaches one pixel past the text on each side and is 4 pixels tall,
                // starting 2 pixels above the text rectangle's bottom. A text rectangle at X 10, Y
                // 4, 12 wide and 16 high gives a bar from X 9 to 23 and Y 18 to 22.
                Rectangle rect = new Rectangle(e.TextRectangle.X - 1,
                    e.TextRectangle.Y + e.TextRectangle.Height - 2,
                    e.TextRectangle.Width + 2, 4);
                e.Graphics.FillRectangle(brush, rect);
                brush.Dispose();
            }
            else if (dropButton != null && dropButton.Name == "tsbNotes")
            {
                // Display the 'Notes' text on the button
                TextRenderer.DrawText(e.Graphics, dropButton.Text, dropButton.Font, e.TextRectangle,
                    dropButton.ForeColor, TextFormatFlags.Bottom | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
            }
            else
            {
                // Every other item keeps the professional renderer's default text drawing.
                base.OnRenderItemText(e);
            }
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.ToolStripRenderer.RenderDropDownButtonBackground"/> event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.Windows.Forms.ToolStripItemRenderEventArgs"/> that contains the event data.</param>
        protected override void OnRenderDropDownButtonBackground(ToolStripItemRenderEventArgs e)
        {
            ToolStripDropDownButton dropButton = e.Item as ToolStripDropDownButton;
            if (dropButton != null && dropButton.Name == "tsbNotes")
            {
                // Need to erase default drop down button background so our text isn't overlapped
                Brush brush = new SolidBrush(Color.White);
                // The white fill covers the item's full height but ends 2 pixels short of the
                // content width, so the rightmost strip keeps its default look.
                Rectangle rect = new Rectangle(dropButton.ContentRectangle.X, e.Item.Bounds.Y,
                    dropButton.ContentRectangle.Width - 2, e.Item.Bounds.Height);
                e.Graphics.FillRectangle(brush, rect);
                brush.Dispose();
            }
            else
            {
                base.OnRenderDropDownButtonBackground(e);
            }
        }
    }
}
