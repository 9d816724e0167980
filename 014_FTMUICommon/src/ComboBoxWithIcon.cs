/*
 * Draws each item with the image at the same index in its ImageList followed by the item text,
 * falling back to plain text when no image exists for that index or when drawing throws.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace FTM.UI.Common
{
    /// <exclude />
    [System.ComponentModel.ToolboxItem(false)]
    public class ComboBoxWithIcon : System.Windows.Forms.ComboBox
    {

        [System.ComponentModel.Category("Images")]
        public ImageList ImageList
        {
            get { return imageList; }
            set { imageList = value; }
        }

        /// <summary>
        /// Starts as an empty list; the setter also accepts null, which OnDrawItem treats as no
        /// images.
        /// </summary>
        private ImageList imageList = new ImageList();

        public ComboBoxWithIcon()
        {
            DrawMode = DrawMode.OwnerDrawFixed;
        }

        protected override void OnDrawItem(DrawItemEventArgs ea)
        {
            Rectangle bounds = ea.Bounds;
            base.OnDrawItem(ea);
    
            try
            {
                int index = ea.Index;
                if (index >= 0)
                {
                    string text = this.Items[ea.Index].ToString();

                    // Drop-down entries always get their background; the edit portion gets a
                    // background and focus rectangle only while focused.
                    if (((ea.State & DrawItemState.ComboBoxEdit) != DrawItemState.ComboBoxEdit))
                    {
                        ea.DrawBackground();
                    }
                    else if ((ea.State & DrawItemState.Focus) == DrawItemState.Focus)
                    {
                        ea.DrawBackground();
                        ea.DrawFocusRectangle();
                    }

                    System.Drawing.Color foreColor;
                    // Backgrounds brighter than 0.65 keep the control's ForeColor; darker ones,
                    // such as the selection highlight, switch the text to HighlightText.
                    if (ea.BackColor.GetBrightness() > 0.65)
                    {
                        foreColor = this.ForeColor;
                    }
                    else
                    {
                        foreColor = SystemColors.HighlightText;
                    }

                    // Text is centered vertically, so a 20 pixel item with a 14 pixel font draws
                    // at Top + 3; with an image it starts 3 pixels past the image width.
                    if (imageList == null || index >= imageList.Images.Count)
                    {
                        ea.Graphics.DrawString(text, ea.Font, new SolidBrush(foreColor), bounds.Left,
                            (bounds.Top + (bounds.Height - ea.Font.Height) / 2));
                    }
                    else
                    {
                        Size imageSize = imageList.ImageSize;
                        imageList.Draw(ea.Graphics, bounds.Left, bounds.Top, index);
                        ea.Graphics.DrawString(text, ea.Font, new SolidBrush(foreColor), bounds.Left + imageSize.Width + 3,
                            (bounds.Top + (bounds.Height - ea.Font.Height) / 2));
                    }
                }
            }
            catch
            {
                // element could not be drawn, but will draw as a normal combobox item
                if (ea.Index >= 0)
                {
                    ea.Graphics.DrawString(this.Items[ea.Index].ToString(), ea.Font, new SolidBrush(this.ForeColor), bounds.Left,
                        (bounds.Top + (bounds.Height - ea.Font.Height) / 2));
                }
            }
        }
    }
}
