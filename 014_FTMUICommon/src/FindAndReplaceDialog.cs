using System;
using System.ComponentModel;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using FTM.Shared;
using Microsoft.Practices.ObjectBuilder;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.Common
{
    /// <summary>
    /// Edit > Find and Replace: finds a text in the parts of the tree chosen in the view model
    /// (facts, notes, sources, media, tasks, places), lists where it was found, and replaces it in
    /// the selected result or in all of them.
    /// </summary>
    [ToolboxItem(false)]
    public class FindAndReplaceDialog : Form, IFindAndReplaceDialog
    {
        private readonly FindAndReplaceViewModel _viewModel;
        private FindAndReplaceDialogPresenter _presenter;
        private readonly ComboBox comboFind = new ComboBox();
        private readonly ComboBox comboReplace = new ComboBox();
        private readonly CheckBox checkMatchCase = new CheckBox();
        private readonly CheckBox checkWholeWords = new CheckBox();
        private readonly CheckBox checkWildcards = new CheckBox();
        private readonly CheckBox checkFacts = new CheckBox();
        private readonly CheckBox checkNotes = new CheckBox();
        private readonly CheckBox checkSources = new CheckBox();
        private readonly CheckBox checkMedia = new CheckBox();
        private readonly CheckBox checkTasks = new CheckBox();
        private readonly CheckBox checkPlaces = new CheckBox();
        private readonly ListView listResults = new ListView();
        private readonly Label labelCount = new Label();
        private readonly Button buttonFind = new Button();
        private readonly Button buttonReplace = new Button();
        private readonly Button buttonReplaceAll = new Button();
        private readonly Button buttonGoTo = new Button();
        private readonly Button buttonClose = new Button();
        private Regex _search;

        public FindAndReplaceDialog(FindAndReplaceViewModel viewModel)
        {
            _viewModel = viewModel;
            Text = GlobalStrings.Find;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = ShowInTaskbar = false;
            ClientSize = new Size(560, 420);
            MinimumSize = new Size(480, 380);

            AddLabel(GlobalStrings.Find, 12, 15);
            comboFind.SetBounds(110, 12, 300, 21);
            comboFind.Name = "comboFind";
            comboFind.DataSource = viewModel.FindMru;
            comboFind.Text = viewModel.FindText;
            AddLabel(GlobalStrings.Replace, 12, 42);
            comboReplace.SetBounds(110, 39, 300, 21);
            comboReplace.Name = "comboReplace";
            comboReplace.DataSource = viewModel.ReplaceMru;
            comboReplace.Text = viewModel.ReplaceText;

            Option(checkMatchCase, "MatchCase", 12, 68);
            Option(checkWholeWords, "FindWholeWordsOnly", 150, 68);
            Option(checkWildcards, "UseWildcards", 288, 68);
            Option(checkFacts, "IncludeFacts", 12, 92);
            Option(checkNotes, "IncludeNotes", 100, 92);
            Option(checkSources, "IncludeSources", 188, 92);
            Option(checkMedia, "IncludeMedia", 276, 92);
            Option(checkTasks, "IncludeTasks", 364, 92);
            Option(checkPlaces, "IncludePlaces", 452, 92);

            listResults.SetBounds(12, 120, 536, 255);
            listResults.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            listResults.Name = "listResults";
            listResults.View = View.Details;
            listResults.FullRowSelect = true;
            listResults.MultiSelect = false;
            listResults.HideSelection = false;
            listResults.Columns.Add(GlobalStrings.FindLabel, 180);
            listResults.Columns.Add(string.Empty, 340);
            listResults.SelectedIndexChanged += (s, e) => EnableButtons();
            listResults.DoubleClick += buttonGoTo_Click;
            labelCount.SetBounds(12, 385, 100, 20);
            labelCount.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            labelCount.Name = "labelCount";

            AddButton(buttonFind, GlobalStrings.Find, 420, 11, AnchorStyles.Top | AnchorStyles.Right, buttonFind_Click);
            AddButton(buttonReplace, GlobalStrings.Replace, 420, 38, AnchorStyles.Top | AnchorStyles.Right, buttonReplace_Click);
            AddButton(buttonReplaceAll, GlobalStrings.ReplaceAll, 420, 65, AnchorStyles.Top | AnchorStyles.Right, buttonReplaceAll_Click);
            AddButton(buttonGoTo, GlobalStrings.GoTo, 392, 385, AnchorStyles.Bottom | AnchorStyles.Right, buttonGoTo_Click);
            AddButton(buttonClose, GlobalStrings.Close, 473, 385, AnchorStyles.Bottom | AnchorStyles.Right, (s, e) => Close());
            Controls.AddRange(new Control[] { comboFind, comboReplace, listResults, labelCount });
            AcceptButton = buttonFind;
            CancelButton = buttonClose;
            EnableButtons();
        }

        [CreateNew]
        public FindAndReplaceDialogPresenter Presenter
        {
            set
            {
                _presenter = value;
                _presenter.View = this;
                _presenter.PauseHelperOnFound = false;
            }
        }

        private void AddLabel(string text, int x, int y)
        {
            Controls.Add(new Label { Text = text, Location = new Point(x, y), AutoSize = true });
        }

        /// <summary>
        /// A check box bound to the view model property of the same name (its text).
        /// </summary>
        private void Option(CheckBox check, string property, int x, int y)
        {
            check.Location = new Point(x, y);
            check.AutoSize = true;
            check.Name = property;
            check.Text = Regex.Replace(property, "(?<=[a-z])(?=[A-Z])", " ");
            check.DataBindings.Add("Checked", _viewModel, property, false, DataSourceUpdateMode.OnPropertyChanged);
            Controls.Add(check);
        }

        private void AddButton(Button button, string text, int x, int y, AnchorStyles anchor, EventHandler click)
        {
            button.SetBounds(x, y, 75, 23);
            button.Text = text;
            button.Anchor = anchor;
            button.Click += click;
            Controls.Add(button);
        }

        private void EnableButtons()
        {
            bool selected = listResults.SelectedItems.Count > 0;
            buttonReplace.Enabled = selected;
            buttonGoTo.Enabled = selected;
            buttonReplaceAll.Enabled = listResults.Items.Count > 0;
        }

        /// <summary>
        /// The search pattern from the find text and the options: wildcards ? and * stand for one
        /// and any number of characters, whole words are bounded by word breaks.
        /// </summary>
        private Regex BuildSearch()
        {
            string pattern = Regex.Escape(_viewModel.FindText ?? string.Empty);
            if (_viewModel.UseWildcards)
                pattern = pattern.Replace(@"\?", ".").Replace(@"\*", ".*");
            if (_viewModel.FindWholeWordsOnly)
                pattern = @"\b" + pattern + @"\b";
            return new Regex(pattern, _viewModel.MatchCase ? RegexOptions.None : RegexOptions.IgnoreCase);
        }

        private FindOptions BuildOptions()
        {
            FindOptions options = FindOptions.None;
            if (_viewModel.IncludeFacts) options |= FindOptions.Facts;
            if (_viewModel.IncludeNotes) options |= FindOptions.Notes;
            if (_viewModel.IncludeSources) options |= FindOptions.Sources;
            if (_viewModel.IncludeMedia) options |= FindOptions.Media;
            if (_viewModel.IncludeTasks) options |= FindOptions.Tasks;
            if (_viewModel.IncludePlaces) options |= FindOptions.Places;
            return options;
        }

        private void buttonFind_Click(object sender, EventArgs e)
        {
            _viewModel.FindText = comboFind.Text;
            _viewModel.ReplaceText = comboReplace.Text;
            if (string.IsNullOrEmpty(_viewModel.FindText))
                return;
            if (!_viewModel.FindMru.Contains(_viewModel.FindText))
                _viewModel.FindMru.Insert(0, _viewModel.FindText);
            listResults.Items.Clear();
            labelCount.Text = "0";
            _search = BuildSearch();
            buttonFind.Enabled = false;
            Cursor = Cursors.WaitCursor;
            FindReplaceHelper finder = _presenter.FindReplacer;
            finder.MatchFound += (s, args) => OnUi(() => AddResult(args.Match));
            finder.FindCompleted += (s, args) => OnUi(() =>
            {
                buttonFind.Enabled = true;
                Cursor = Cursors.Default;
                EnableButtons();
            });
            finder.FindAsync(_search, BuildOptions());
        }

        private void OnUi(MethodInvoker action)
        {
            if (InvokeRequired)
                BeginInvoke(action);
            else
                action();
        }

        private FoundResult CreateResult(object match)
        {
            if (match is IFact) return new FoundFactResult((IFact)match, _search);
            if (match is INote) return new FoundNoteResult((INote)match, _search);
            if (match is ICitation) return new FoundCitationResult((ICitation)match, _search);
            if (match is IMasterSource) return new FoundMasterSourceResult((IMasterSource)match, _search);
            if (match is IRepository) return new FoundRepositoryResult((IRepository)match, _search);
            if (match is IMedia) return new FoundMediaResult((IMedia)match, _search);
            if (match is ITask) return new FoundTaskResult((ITask)match, _search);
            if (match is IPlace) return new FoundPlaceResult((IPlace)match, _search);
            return null;
        }

        private void AddResult(object match)
        {
            FoundResult result = CreateResult(match);
            if (result == null)
                return;
            result.DoFind(false);
            if (result.DoneMatching)
                return;
            ListViewItem item = new ListViewItem(new[] { PlainText(result.WhereFound()), PlainText(result.WhatFound()) });
            item.Tag = result;
            listResults.Items.Add(item);
            labelCount.Text = listResults.Items.Count.ToString();
        }

        /// <summary>
        /// The results describe themselves in HTML (the match highlighted); the list shows text.
        /// </summary>
        private static string PlainText(string html)
        {
            return System.Web.HttpUtility.HtmlDecode(Regex.Replace(html ?? string.Empty, "<[^>]*>", string.Empty));
        }

        private void Refresh(ListViewItem item)
        {
            FoundResult result = (FoundResult)item.Tag;
            result.DoFind(false);
            if (result.DoneMatching)
            {
                listResults.Items.Remove(item);
            }
            else
            {
                item.SubItems[0].Text = PlainText(result.WhereFound());
                item.SubItems[1].Text = PlainText(result.WhatFound());
            }
            labelCount.Text = listResults.Items.Count.ToString();
            EnableButtons();
        }

        private void buttonReplace_Click(object sender, EventArgs e)
        {
            if (listResults.SelectedItems.Count == 0)
                return;
            ListViewItem item = listResults.SelectedItems[0];
            ((FoundResult)item.Tag).DoReplace(comboReplace.Text);
            Refresh(item);
        }

        private void buttonReplaceAll_Click(object sender, EventArgs e)
        {
            foreach (ListViewItem item in new System.Collections.ArrayList(listResults.Items))
            {
                FoundResult result = (FoundResult)item.Tag;
                result.DoFind(false);
                while (!result.DoneMatching)
                {
                    result.DoReplaceAll(comboReplace.Text);
                    result.DoFind(false);
                }
                Refresh(item);
            }
        }

        private void buttonGoTo_Click(object sender, EventArgs e)
        {
            if (listResults.SelectedItems.Count == 0)
                return;
            object found = ((FoundResult)listResults.SelectedItems[0].Tag).GetObject();
            if (found is IFact)
                _presenter.GoToResult((IFact)found);
            else if ((found as IOwned)?.Owner is IPerson)
                _presenter.GoToPerson((IPerson)((IOwned)found).Owner);
            Close();
        }
    }
}
