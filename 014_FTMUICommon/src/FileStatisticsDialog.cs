using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using FTM.Shared;
using Microsoft.Practices.ObjectBuilder;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.Common
{
    /// <summary>
    /// Tools > File Statistics: the open tree file's size and dates and the counts its presenter
    /// gathers in the background. Clicking the earliest or most recent birth closes the dialog
    /// with that person to go to.
    /// </summary>
    [ToolboxItem(false)]
    public class FileStatisticsDialog : Form, IFileStatisticsDialog
    {
        private FileStatisticsDialogPresenter _presenter;
        private readonly TableLayoutPanel _table = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, Dock = DockStyle.Fill, Padding = new Padding(8) };
        private readonly Label _file = new Label(), _size = new Label(), _created = new Label(), _modified = new Label(),
            _people = new Label(), _marriages = new Label(), _surnames = new Label(), _generations = new Label(),
            _places = new Label(), _facts = new Label(), _media = new Label(), _sources = new Label(),
            _sourceTemplates = new Label(), _citations = new Label(), _lifespan = new Label();
        private readonly LinkLabel _earliest = new LinkLabel(), _mostRecent = new LinkLabel();

        public FileStatisticsDialog()
        {
            Text = "File Statistics";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            Row("File", _file); Row("File size", _size); Row("Created", _created); Row("Last modified", _modified);
            Row("People", _people); Row("Marriages", _marriages); Row("Surnames", _surnames); Row("Generations", _generations);
            Row("Places", _places); Row("Facts", _facts); Row("Media items", _media); Row("Sources", _sources);
            Row("Sources on templates", _sourceTemplates); Row("Citations", _citations); Row("Average lifespan", _lifespan);
            Row("Earliest birth", _earliest); Row("Most recent birth", _mostRecent);
            _earliest.LinkClicked += (s, e) => GoToPerson(_presenter.EarliestBirthdate);
            _mostRecent.LinkClicked += (s, e) => GoToPerson(_presenter.MostRecentBirthdate);
            var ok = new Button { Text = "OK", DialogResult = DialogResult.Cancel };
            _table.Controls.Add(ok);
            _table.SetColumnSpan(ok, 2);
            Controls.Add(_table);
            AcceptButton = ok;
            CancelButton = ok;
        }

        [CreateNew]
        public FileStatisticsDialogPresenter Presenter
        {
            set
            {
                _presenter = value;
                _presenter.View = this;
            }
        }

        /// <summary>
        /// True when the dialog closed to go to NavPerson.
        /// </summary>
        public bool NavToPerson { get; private set; }

        public IPerson NavPerson { get; private set; }

        public void FileStatInit(string fileName)
        {
            NavToPerson = false;
            NavPerson = null;
            _presenter.Activating(fileName);
        }

        public void DisplayFileInfo(FileInfo info)
        {
            _file.Text = info.FullName;
            _size.Text = string.Format(CultureInfo.CurrentCulture, "{0:N0} KB", (info.Length + 1023) / 1024);
            _created.Text = info.CreationTime.ToString(CultureInfo.CurrentCulture);
            _modified.Text = info.LastWriteTime.ToString(CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Called from the presenter's workers as each count arrives; a count not yet known shows "...".
        /// </summary>
        public void LoadFileStatistics()
        {
            // Before the window exists the counts wait for OnShown.
            if (!IsHandleCreated || IsDisposed)
                return;
            if (InvokeRequired)
            {
                BeginInvoke(new Action(LoadFileStatistics));
                return;
            }

            Show(_people, _presenter.PersonCount);
            Show(_marriages, _presenter.MarriageCount);
            Show(_surnames, _presenter.SurnameCount);
            Show(_generations, _presenter.GenerationCount);
            Show(_places, _presenter.PlacesCount);
            Show(_facts, _presenter.FactCount);
            Show(_media, _presenter.MediaCount);
            Show(_sources, _presenter.SourcesCount);
            Show(_sourceTemplates, _presenter.SourceTemplateCount);
            Show(_citations, _presenter.CitationsCount);
            _lifespan.Text = _presenter.AverageLifespan < 0 ? "..." : _presenter.AverageLifespan.ToString("0.#", CultureInfo.CurrentCulture);
            _earliest.Text = _presenter.EarliestBirthdate?.ToString() ?? string.Empty;
            _mostRecent.Text = _presenter.MostRecentBirthdate?.ToString() ?? string.Empty;
        }

        public void FinalizeStatistics()
        {
            LoadFileStatistics();
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            LoadFileStatistics();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            _presenter?.Deactivating();
            base.OnFormClosed(e);
        }

        private void GoToPerson(IPerson person)
        {
            if (person == null)
                return;
            NavPerson = person;
            NavToPerson = true;
            DialogResult = DialogResult.OK;
        }

        private static void Show(Label label, int count)
        {
            label.Text = count < 0 ? "..." : count.ToString("N0", CultureInfo.CurrentCulture);
        }

        private void Row(string caption, Label value)
        {
            value.AutoSize = true;
            _table.Controls.Add(new Label { Text = caption, AutoSize = true, Anchor = AnchorStyles.Left });
            _table.Controls.Add(value);
        }
    }
}
