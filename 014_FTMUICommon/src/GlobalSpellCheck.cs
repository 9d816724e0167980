using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using FTM.Shared;
using Microsoft.Practices.ObjectBuilder;
using NetSpell.SpellChecker;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.Common
{
    /// <summary>
    /// Tools > Spell Check All: goes through the texts of facts, notes, sources, citations, media
    /// and tasks. The search stops at each text with a misspelled word; the word is offered in the
    /// spell checker's suggestion window, the corrected text is stored, and the search goes on.
    /// </summary>
    [ToolboxItem(false)]
    public class GlobalSpellCheck : Form, IGlobalSpellCheck
    {
        private GlobalSpellCheckPresenter _presenter;
        private GlobalSpellCheckHelper _helper;
        private Spelling _speller;
        private FoundResult _current;
        private string _originalText;
        private readonly Label labelWhere = new Label();
        private readonly TextBox textFound = new TextBox();
        private readonly Button buttonStart = new Button();
        private readonly Button buttonClose = new Button();

        public GlobalSpellCheck()
        {
            Text = GlobalStrings.SpellChecker;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ClientSize = new Size(460, 190);
            labelWhere.SetBounds(12, 12, 436, 34);
            labelWhere.Name = "labelWhere";
            textFound.SetBounds(12, 50, 436, 96);
            textFound.Name = "textFound";
            textFound.Multiline = true;
            textFound.ReadOnly = true;
            textFound.ScrollBars = ScrollBars.Vertical;
            buttonStart.SetBounds(292, 156, 75, 23);
            buttonStart.Text = GlobalStrings.Find;
            buttonStart.Click += buttonStart_Click;
            buttonClose.SetBounds(373, 156, 75, 23);
            buttonClose.Text = GlobalStrings.Close;
            buttonClose.Click += (s, e) => Close();
            Controls.AddRange(new Control[] { labelWhere, textFound, buttonStart, buttonClose });
            AcceptButton = buttonStart;
            CancelButton = buttonClose;
        }

        [CreateNew]
        public GlobalSpellCheckPresenter Presenter
        {
            set
            {
                _presenter = value;
                _presenter.View = this;
            }
        }

        /// <summary>
        /// The speller reads its dictionary from the "dic" folder beside the program.
        /// </summary>
        private Spelling CreateSpeller()
        {
            Spelling speller = new Spelling();
            speller.Dictionary.DictionaryFile = GlobalStrings.SpellCheckDictionaryName;
            speller.Dictionary.DictionaryFolder = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "dic");
            speller.EndOfText += speller_EndOfText;
            speller.SuggestionForm.OwnerForm = this;
            speller.SuggestionForm.VisibleChanged += SuggestionForm_VisibleChanged;
            return speller;
        }

        private void buttonStart_Click(object sender, EventArgs e)
        {
            if (_speller == null)
                _speller = CreateSpeller();
            buttonStart.Enabled = false;
            _helper = _presenter.findHelper;
            _helper.MatchFound += (s, args) => OnUi(() => ShowFound(args.Match));
            _helper.FindCompleted += (s, args) => OnUi(() =>
            {
                _current = null;
                buttonStart.Enabled = true;
                textFound.Text = string.Empty;
                labelWhere.Text = GlobalStrings.SpellCheckComplete;
            });
            _helper.FindAsync(_speller, FindOptions.All);
        }

        private void OnUi(MethodInvoker action)
        {
            if (IsDisposed)
                return;
            if (InvokeRequired)
                BeginInvoke(action);
            else
                action();
        }

        private static FoundResult CreateResult(object match)
        {
            if (match is IFact) return new SpellCheckFactResult((IFact)match);
            if (match is INote) return new SpellCheckNoteResult((INote)match);
            if (match is ICitation) return new SpellCheckCitationResult((ICitation)match);
            if (match is IMasterSource) return new SpellCheckMasterSourceResult((IMasterSource)match);
            if (match is IMedia) return new SpellCheckMediaResult((IMedia)match);
            if (match is ITask) return new SpellCheckTaskResult((ITask)match);
            return null;
        }

        /// <summary>
        /// The search is paused at this text until its words have been checked.
        /// </summary>
        private void ShowFound(object match)
        {
            _current = CreateResult(match);
            if (_current == null)
            {
                _helper.Resume();
                return;
            }
            labelWhere.Text = _current.WhereFound();
            _originalText = _current.WhatFound();
            textFound.Text = _originalText;
            _speller.Text = _originalText;
            _speller.SpellCheck();
        }

        private void speller_EndOfText(object sender, EventArgs e)
        {
            if (_current == null)
                return;
            if (_speller.Text != _originalText)
                _current.DoReplace(_speller.Text);
            _current = null;
            _helper.Resume();
        }

        /// <summary>
        /// Closing the suggestion window before the end of a text stops the spell check.
        /// </summary>
        private void SuggestionForm_VisibleChanged(object sender, EventArgs e)
        {
            if (!_speller.SuggestionForm.Visible && _current != null && _helper != null && _helper.IsBusy)
            {
                _current = null;
                _helper.CancelAsync();
                _helper.Resume();
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (_helper != null && _helper.IsBusy)
            {
                _helper.CancelAsync();
                _helper.Resume();
            }
            if (_speller != null)
                _speller.SuggestionForm.Hide();
            base.OnFormClosing(e);
        }
    }
}
