using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace FTM.UI.Breakout
{
    /// <summary>
    /// The hidden breakout game on the Preferences' Other tab: a ball, a paddle that follows the
    /// mouse, and rows of bricks that break when the ball hits them. A click starts a new ball.
    /// </summary>
    [ToolboxItem(false)]
    public class BreakoutControl : UserControl
    {
        private const int Rows = 5, Columns = 10, BrickHeight = 12, PaddleWidth = 60, BallSize = 8;
        private readonly List<Rectangle> _bricks = new List<Rectangle>();
        private readonly Timer _timer = new Timer();
        private int _paddleX, _dx = 3, _dy = -3;
        private Rectangle _ball;

        public BreakoutControl()
        {
            DoubleBuffered = true;
            BackColor = Color.Black;
            _timer.Interval = 20;
            _timer.Tick += (s, e) => Step();
        }

        private int PaddleY
        {
            get { return ClientSize.Height - 20; }
        }

        private void NewGame()
        {
            _bricks.Clear();
            int width = ClientSize.Width / Columns;
            for (int r = 0; r < Rows; r++)
                for (int c = 0; c < Columns; c++)
                    _bricks.Add(new Rectangle(c * width + 1, 30 + r * (BrickHeight + 2), width - 2, BrickHeight));
            _ball = new Rectangle(ClientSize.Width / 2, PaddleY - BallSize - 1, BallSize, BallSize);
            _dx = 3;
            _dy = -3;
            _timer.Start();
        }

        private void Step()
        {
            _ball.Offset(_dx, _dy);
            if (_ball.Left <= 0 || _ball.Right >= ClientSize.Width)
                _dx = -_dx;
            if (_ball.Top <= 0)
                _dy = -_dy;
            if (_dy > 0 && _ball.IntersectsWith(new Rectangle(_paddleX, PaddleY, PaddleWidth, 6)))
                _dy = -_dy;
            int hit = _bricks.FindIndex(b => b.IntersectsWith(_ball));
            if (hit >= 0)
            {
                _bricks.RemoveAt(hit);
                _dy = -_dy;
            }
            // The ball is lost below the paddle, or the last brick is gone: the game stops.
            if (_ball.Top > ClientSize.Height || _bricks.Count == 0)
                _timer.Stop();
            Invalidate();
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            _paddleX = System.Math.Max(0, System.Math.Min(ClientSize.Width - PaddleWidth, e.X - PaddleWidth / 2));
            Invalidate();
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (!_timer.Enabled)
                NewGame();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            foreach (Rectangle brick in _bricks)
                e.Graphics.FillRectangle(Brushes.OrangeRed, brick);
            e.Graphics.FillRectangle(Brushes.White, _paddleX, PaddleY, PaddleWidth, 6);
            if (_timer.Enabled)
                e.Graphics.FillEllipse(Brushes.White, _ball);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                _timer.Dispose();
            base.Dispose(disposing);
        }
    }
}
