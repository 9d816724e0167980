using System.Collections.Generic;
using System.Windows.Forms;
using FTM.Shared;
using Microsoft.Practices.CompositeUI;

namespace FTM.UI.PlanModule
{
    /// <summary>
    /// Lists the media files an online-tree sync could not find on disk. Retry answers
    /// DialogResult.Retry (the user put the files back), Cancel answers Cancel.
    /// </summary>
    public class SyncMediaNotFoundDialog : Form
    {
        private readonly WorkItem _workItem;
        private readonly ListBox _files;

        public SyncMediaNotFoundDialog(WorkItem workItem)
        {
            _workItem = workItem;
            Text = GlobalStrings.FileNotFound;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new System.Drawing.Size(460, 260);

            var label = new Label { Text = GlobalStrings.FileNotFound, Dock = DockStyle.Top, Height = 40 };
            _files = new ListBox { Dock = DockStyle.Fill, HorizontalScrollbar = true };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            var cancel = new Button { Text = GlobalStrings.Cancel, DialogResult = DialogResult.Cancel };
            var retry = new Button { Text = GlobalStrings.TryAgain, DialogResult = DialogResult.Retry };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(retry);
            Controls.Add(_files);
            Controls.Add(label);
            Controls.Add(buttons);
            AcceptButton = retry;
            CancelButton = cancel;
        }

        /// <summary>
        /// The paths of the files not found.
        /// </summary>
        public List<string> MissingMedia
        {
            get
            {
                var files = new List<string>();
                foreach (var item in _files.Items)
                {
                    files.Add((string)item);
                }
                return files;
            }
            set
            {
                _files.Items.Clear();
                foreach (var file in value ?? new List<string>())
                {
                    _files.Items.Add(file);
                }
            }
        }
    }
}
