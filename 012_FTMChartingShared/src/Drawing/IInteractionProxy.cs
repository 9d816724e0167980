using System;
using System.Windows.Forms;

namespace FTM.Charting.Shared.Drawing
{
    /// <summary>
    /// What a chart's page control does with the mouse and keys: each chart type's editing (or
    /// none) behind one face.
    /// </summary>
    public interface IInteractionProxy : IDisposable
    {
        void MouseDown(object sender, MouseEventArgs e);
        void MouseUp(object sender, MouseEventArgs e);
        void MouseMove(object sender, MouseEventArgs e);
        void MouseHover(object sender, EventArgs e);
        void MouseEnter(object sender, EventArgs e);
        void MouseLeave(object sender, EventArgs e);
        void CheckCursor(object sender, EventArgs e);
        void KeyDown(object sender, KeyEventArgs e);
        void KeyUp(object sender, KeyEventArgs e);
        void DoubleClick(object sender, EventArgs e);
        void SetupMenu();
    }
}
