// Stand-in for NetSpell's suggestion dialog (NetSpell.SpellChecker.Forms.SuggestionForm): shows
// the misspelled word with a box for its replacement and Replace, Ignore, Ignore All, Delete and
// Cancel buttons that drive the Spelling that owns it.
using System;
using System.Windows.Forms;

namespace NetSpell.SpellChecker.Forms
{
    public class SuggestionForm : Form
    {
        private readonly Spelling _spelling;
        private readonly Label _wordLabel = new Label { Left = 10, Top = 10, Width = 260 };
        private readonly TextBox _replacement = new TextBox { Left = 10, Top = 35, Width = 260 };

        public SuggestionForm(Spelling spelling)
        {
            _spelling = spelling;
            Text = "Spell Check";
            Width = 300;
            Height = 180;
            ShowInTaskbar = false;
            Controls.Add(_wordLabel);
            Controls.Add(_replacement);
            AddButton("Replace", 10, () => _spelling.ReplaceWord(_replacement.Text));
            AddButton("Ignore", 65, () => _spelling.IgnoreWord(false));
            AddButton("Ignore All", 120, () => _spelling.IgnoreWord(true));
            AddButton("Delete", 175, () => _spelling.DeleteWord());
            AddButton("Cancel", 230, Hide);
        }

        /// <summary>The form the dialog stays in front of, or null.</summary>
        public Form OwnerForm { get; set; }

        internal void ShowWord(string word)
        {
            _wordLabel.Text = word;
            _replacement.Text = word;
            if (!Visible)
            {
                Owner = OwnerForm;
                Show();
            }
        }

        private void AddButton(string text, int left, Action action)
        {
            Button b = new Button { Text = text, Left = left, Top = 70, Width = 52 };
            b.Click += (s, e) => action();
            Controls.Add(b);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Closing only hides, so the one dialog serves every later check.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }
            base.OnFormClosing(e);
        }
    }
}
