using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using FTM.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.Breakout
{
    /// <summary>
    /// The hidden sliding puzzle on the Preferences' Other tab: the first picture of the tree's
    /// media cut into 3 x 3 tiles, one left empty; a click on a tile beside the gap slides it
    /// there. Without media (or without a picture on disk) the tiles carry their numbers.
    /// </summary>
    [ToolboxItem(false)]
    public class PuzzleControl : UserControl
    {
        private const int Size3 = 3;
        // _tiles[cell] is the tile shown at that cell; the tile Size3 * Size3 - 1 is the gap.
        private readonly int[] _tiles = new int[Size3 * Size3];
        private readonly Image _picture;

        public PuzzleControl(IList<IMedia> media)
        {
            DoubleBuffered = true;
            if (media != null)
            {
                foreach (IMedia item in media)
                {
                    if (item != null && !string.IsNullOrEmpty(item.Filename) && File.Exists(item.Filename) && ImageUtils.IsImage(item.Filename))
                    {
                        try
                        {
                            _picture = Image.FromFile(item.Filename);
                            break;
                        }
                        catch (System.OutOfMemoryException)
                        {
                        }
                    }
                }
            }
            for (int i = 0; i < _tiles.Length; i++)
                _tiles[i] = i;
            // Shuffled by legal moves only, so the puzzle can always be solved.
            System.Random random = new System.Random();
            for (int i = 0; i < 200; i++)
                Slide(random.Next(_tiles.Length));
        }

        private int Gap
        {
            get { return System.Array.IndexOf(_tiles, _tiles.Length - 1); }
        }

        /// <summary>
        /// Moves the tile at cell into the gap when they share a side.
        /// </summary>
        private bool Slide(int cell)
        {
            int gap = Gap;
            if (System.Math.Abs(cell / Size3 - gap / Size3) + System.Math.Abs(cell % Size3 - gap % Size3) != 1)
                return false;
            _tiles[gap] = _tiles[cell];
            _tiles[cell] = _tiles.Length - 1;
            return true;
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            int w = ClientSize.Width / Size3, h = ClientSize.Height / Size3;
            if (w > 0 && h > 0 && e.X < w * Size3 && e.Y < h * Size3 && Slide(e.Y / h * Size3 + e.X / w))
                Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int w = ClientSize.Width / Size3, h = ClientSize.Height / Size3;
            for (int cell = 0; cell < _tiles.Length; cell++)
            {
                int tile = _tiles[cell];
                if (tile == _tiles.Length - 1)
                    continue;
                Rectangle target = new Rectangle(cell % Size3 * w, cell / Size3 * h, w - 1, h - 1);
                if (_picture != null)
                {
                    int pw = _picture.Width / Size3, ph = _picture.Height / Size3;
                    e.Graphics.DrawImage(_picture, target, new Rectangle(tile % Size3 * pw, tile / Size3 * ph, pw, ph), GraphicsUnit.Pixel);
                }
                else
                {
                    e.Graphics.FillRectangle(Brushes.SteelBlue, target);
                    TextRenderer.DrawText(e.Graphics, (tile + 1).ToString(), Font, target, Color.White,
                        TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && _picture != null)
                _picture.Dispose();
            base.Dispose(disposing);
        }
    }
}
