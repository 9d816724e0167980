using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace FTM.Shared
{
    /// <summary>
    /// Modal "please wait" window: shows a message, starts the given worker thread once shown and
    /// closes itself when that thread has finished, so ShowDialog returns after the work is done.
    /// </summary>
    public class WaitDialog : Form
    {
        private readonly Thread _worker;

        public WaitDialog(string message, Thread worker)
        {
            _worker = worker;
            Text = message;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            ControlBox = MinimizeBox = MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(320, 80);
            Controls.Add(new Label { Text = message, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter });
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            if ((_worker.ThreadState & ThreadState.Unstarted) != 0)
                _worker.Start();
            new Thread(() =>
            {
                _worker.Join();
                BeginInvoke((MethodInvoker)Close);
            }) { IsBackground = true }.Start();
        }
    }
}
