using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using FTM.Shared;
using Microsoft.Practices.ObjectBuilder;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.Common
{
    /// <summary>
    /// The view of MergeDuplicateFactsPresenter: the container's facts of one type, all ticked,
    /// and the date, place and description the merged fact keeps, each chosen among the ticked
    /// facts' values (first the one FactMergeManager proposes, when the facts agree). Merge hands
    /// the ticked facts and the choices to the presenter; it needs two ticked facts.
    /// </summary>
    [ToolboxItem(false)]
    public class MergeDuplicateFactsDialog : Form, IMergeDuplicateFacts
    {
        private MergeDuplicateFactsPresenter _presenter;
        private readonly CheckedListBox _facts = new CheckedListBox { Name = "listFacts", CheckOnClick = true };
        private readonly ComboBox _date = new ComboBox { Name = "comboDate", DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly ComboBox _place = new ComboBox { Name = "comboPlace", DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly ComboBox _text = new ComboBox { Name = "comboText", DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly CheckBox _private = new CheckBox { Name = "checkPrivate", Text = GlobalStrings.Private };
        private readonly Button _merge = new Button { Name = "buttonMerge", Text = GlobalStrings.Merge };

        public MergeDuplicateFactsDialog()
        {
            Text = GlobalStrings.MergeDuplicateFacts;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(420, 290);
            _facts.SetBounds(12, 12, 396, 120);
            int top = 142;
            foreach (var (caption, box) in new[] { (GlobalStrings.Date, _date), (GlobalStrings.Place, _place), (GlobalStrings.Description, _text) })
            {
                Controls.Add(new Label { Text = caption, Bounds = new Rectangle(12, top + 3, 90, 20) });
                box.SetBounds(108, top, 300, 21);
                Controls.Add(box);
                top += 28;
            }
            _private.SetBounds(108, top, 300, 20);
            _merge.SetBounds(252, 257, 75, 23);
            var cancel = new Button { Text = GlobalStrings.Cancel, DialogResult = DialogResult.Cancel, Bounds = new Rectangle(333, 257, 75, 23) };
            Controls.AddRange(new Control[] { _facts, _private, _merge, cancel });
            CancelButton = cancel;
            // ItemCheck comes before the tick changes, so the choices are filled after it.
            _facts.ItemCheck += (s, e) => { if (IsHandleCreated) BeginInvoke(new Action(FillChoices)); };
            _merge.Click += (s, e) => Merge();
        }

        [CreateNew]
        public MergeDuplicateFactsPresenter Presenter
        {
            set
            {
                _presenter = value;
                _presenter.View = this;
            }
        }

        /// <summary>
        /// Shows the facts of factType the container holds, all ticked.
        /// </summary>
        public void SetFacts(IFactContainer factContainer, IFactType factType)
        {
            _presenter.FactContainer = factContainer;
            _presenter.FactType = factType;
            _facts.Items.Clear();
            foreach (var fact in _presenter.Facts ?? Enumerable.Empty<IFact>())
                _facts.Items.Add(new FactItem(fact), true);
            FillChoices();
        }

        private IList<IFact> CheckedFacts => _facts.CheckedItems.Cast<FactItem>().Select(i => i.Fact).ToList();

        private void FillChoices()
        {
            var facts = CheckedFacts;
            var merger = new FactMergeManager();
            merger.AddMergeFacts(facts);
            var proposal = merger.ProposeResultFact();
            Fill(_date, proposal?.Date, facts.Select(f => f.Date));
            Fill(_place, proposal?.Place, facts.Select(f => f.Place));
            Fill(_text, proposal?.Text?.Text, facts.Select(f => f.Text));
            _private.Checked = facts.Any(f => f.IsPrivate);
            _merge.Enabled = facts.Count > 1;
        }

        /// <summary>
        /// The distinct non-empty values, the proposed one first; the first is selected.
        /// </summary>
        private static void Fill<T>(ComboBox box, T proposed, IEnumerable<T> values) where T : class
        {
            box.Items.Clear();
            foreach (var value in new[] { proposed }.Concat(values).Where(v => v != null && !string.IsNullOrEmpty(v.ToString())))
            {
                if (!box.Items.Cast<Choice<T>>().Any(c => c.Value.ToString() == value.ToString()))
                    box.Items.Add(new Choice<T>(value));
            }
            if (box.Items.Count > 0)
                box.SelectedIndex = 0;
        }

        private void Merge()
        {
            var facts = CheckedFacts;
            if (facts.Count < 2)
                return;
            _presenter.SelectFacts(facts);
            _presenter.PerfomMerge((_date.SelectedItem as Choice<IDate>)?.Value, (_place.SelectedItem as Choice<IPlace>)?.Value,
                (_text.SelectedItem as Choice<string>)?.Value ?? string.Empty, _private.Checked);
            DialogResult = DialogResult.OK;
        }

        private class FactItem
        {
            public FactItem(IFact fact) { Fact = fact; }
            public IFact Fact { get; }
            public override string ToString()
            {
                return string.Join(", ", new object[] { Fact.Date, Fact.Place, Fact.Text }.Where(v => v != null && !string.IsNullOrEmpty(v.ToString())));
            }
        }

        private class Choice<T>
        {
            public Choice(T value) { Value = value; }
            public T Value { get; }
            public override string ToString() { return Value.ToString(); }
        }
    }
}
