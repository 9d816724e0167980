using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FTM.Shared;

namespace FTM.UI.Common.Services
{
    /// <summary>
    /// Asks before people are deleted whose citations, sources, media or research tasks nothing
    /// else uses: one box for each kind there is (with its count), ticked to remove those with the
    /// people. Delete closes with OK, Cancel deletes nothing.
    /// </summary>
    [ToolboxItem(false)]
    public class DeleteOrphanedItemsDialog : Form
    {
        private readonly CheckBox _citations = new CheckBox();
        private readonly CheckBox _sources = new CheckBox();
        private readonly CheckBox _media = new CheckBox();
        private readonly CheckBox _tasks = new CheckBox();

        public DeleteOrphanedItemsDialog(string personName, int citations, int sources, int media, int tasks)
        {
            Text = GlobalStrings.ConfirmDeletePersonTitle;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(380, 190);
            var icon = new PictureBox { Location = new Point(12, 12), Size = new Size(32, 32), Image = SystemIcons.Warning.ToBitmap() };
            var message = new Label { Name = "lblMessage", Location = new Point(56, 12), Size = new Size(312, 40),
                Text = personName != null ? string.Format(GlobalStrings.ConfirmDeletePerson, personName) : GlobalStrings.ConfirmDeletePersons };
            Controls.AddRange(new Control[] { icon, message });
            int top = 56;
            foreach (var (box, text, count) in new[] { (_citations, GlobalStrings.OrphanedSourceCitation, citations), (_sources, GlobalStrings.OrphanedSources, sources),
                (_media, GlobalStrings.OrphanedMediaItems, media), (_tasks, GlobalStrings.OrphanedTaskItems, tasks) })
            {
                if (count <= 0)
                    continue;
                box.SetBounds(56, top, 312, 20);
                box.Text = text + " (" + count + ")";
                Controls.Add(box);
                top += 24;
            }
            var delete = new Button { Text = GlobalStrings.Delete, DialogResult = DialogResult.OK, Bounds = new Rectangle(212, 157, 75, 23) };
            var cancel = new Button { Text = GlobalStrings.Cancel, DialogResult = DialogResult.Cancel, Bounds = new Rectangle(293, 157, 75, 23) };
            Controls.AddRange(new Control[] { delete, cancel });
            AcceptButton = delete;
            CancelButton = cancel;
        }

        /// <summary>
        /// The choices as the delete reads them: Delete, then the citations and sources removed
        /// after the people, then the media and tasks removed before them (the sixth stays false).
        /// </summary>
        public (bool, bool, bool, bool, bool, bool) Result =>
            DialogResult == DialogResult.OK
                ? (true, _citations.Checked, _sources.Checked, _media.Checked, _tasks.Checked, false)
                : (false, false, false, false, false, false);
    }
}
