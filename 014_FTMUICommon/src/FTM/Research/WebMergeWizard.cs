using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.ObjectBuilder;
using TaldaTor.Shared;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;

namespace FTM.Research
{
    /// <summary>
    /// Shows what a research record brings (its facts, its notes) and the person it goes to; OK
    /// merges it through the presenter.
    /// </summary>
    public class WebMergeWizard : Form
    {
        private readonly Label _target = new Label { Dock = DockStyle.Top, AutoSize = false, Height = 24 };
        private readonly ListBox _items = new ListBox { Dock = DockStyle.Fill };
        private bool _stickyNoteMerge;

        public WebMergeWizard()
        {
            Text = "Merge";
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = ShowInTaskbar = false;
            ClientSize = new Size(420, 320);

            var ok = new Button { Text = "Merge", DialogResult = DialogResult.OK };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Bottom, AutoSize = true };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            Controls.Add(_items);
            Controls.Add(_target);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
            ok.Click += (s, e) => Presenter.Merge(MergeRecord, Presenter.GetTargetPerson(), MergeFacts, MergeNotes);
        }

        [CreateNew]
        public WebMergeWizardPresenter Presenter { get; set; }

        public bool MergeFacts { get; set; }
        public bool MergeNotes { get; set; }
        public bool MergeMedia { get; set; }
        public int MergeRecordProviderID { get; set; }
        public Record MergeRecord { get; set; }

        /// <summary>
        /// The record comes from sticky notes (the title says so).
        /// </summary>
        public void SetStickyNoteMerge()
        {
            _stickyNoteMerge = true;
        }

        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);
            if (_stickyNoteMerge)
                Text = "Merge from Sticky Notes";
            _target.Text = "Merge into: " + (Presenter.GetTargetPerson()?.ToString() ?? string.Empty);
            if (MergeRecord?.FocusPerson == null)
                return;
            if (MergeFacts)
            {
                foreach (IFact fact in MergeRecord.FocusPerson.Facts.GetAll()
                             .Concat(MergeRecord.Clans.SelectMany(c => c.Facts.GetAll()))
                             .Where(f => !string.IsNullOrEmpty(f.ToString())))
                    _items.Items.Add(fact.Type.Label + ": " + fact);
            }
            if (MergeNotes)
                _items.Items.Add("Notes: " + RtfUtils.RtfToText((MergeRecord.FocusPerson as INoteContainer)?.Notes.Find(NoteType.General)?.Text, true));
        }
    }
}
