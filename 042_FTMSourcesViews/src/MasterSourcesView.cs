using System.Windows.Forms;
using FTM.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.Sources.Views
{
    /// <summary>
    /// The tree's sources with their repositories; the chosen source's title is edited in the box
    /// below the list.
    /// </summary>
    public class MasterSourcesView : Form
    {
        private readonly IDataService _dataService;
        private readonly ListBox _sourceListBox;
        private readonly TextBox _titleTextBox;

        public MasterSourcesView(IDataService dataService)
        {
            _dataService = dataService;
            Text = GlobalStrings.MasterSourcesTitle;
            Width = 480;
            Height = 400;
            StartPosition = FormStartPosition.CenterParent;
            _sourceListBox = new ListBox { Name = "sourceListBox", Dock = DockStyle.Fill, IntegralHeight = false, DisplayMember = "Title" };
            _titleTextBox = new TextBox { Name = "titleTextBox", Dock = DockStyle.Bottom };
            _sourceListBox.SelectedIndexChanged += (sender, e) => _titleTextBox.Text = SelectedSource?.Title ?? string.Empty;
            _titleTextBox.Validated += (sender, e) => Rename();
            Button closeButton = new Button { Name = "closeButton", Text = GlobalStrings.Close, DialogResult = DialogResult.Cancel, Dock = DockStyle.Bottom };
            CancelButton = closeButton;
            Controls.Add(_sourceListBox);
            Controls.Add(_titleTextBox);
            Controls.Add(closeButton);
            foreach (IMasterSource master in _dataService.MasterSources.GetAll())
            {
                _sourceListBox.Items.Add(master);
            }
        }

        public IMasterSource SelectedSource
        {
            get { return _sourceListBox.SelectedItem as IMasterSource; }
            set { _sourceListBox.SelectedItem = value; }
        }

        public string SourceTitle
        {
            get { return _titleTextBox.Text; }
            set { _titleTextBox.Text = value; }
        }

        /// <summary>
        /// A source's title can't be blank: the box then shows the title again.
        /// </summary>
        internal void Rename()
        {
            IMasterSource master = SelectedSource;
            if (master == null || _titleTextBox.Text == master.Title)
            {
                return;
            }
            if (string.IsNullOrWhiteSpace(_titleTextBox.Text))
            {
                _titleTextBox.Text = master.Title;
                return;
            }
            using (FTM.Data.Commands.CommandCreators.SourceCommandCreator.Create<FTM.Data.Commands.Sources.CommandEditSource>((int?)(int)master.ID, master.Title))
            {
                master.Title = _titleTextBox.Text.Trim();
            }
            _sourceListBox.Items[_sourceListBox.SelectedIndex] = master;
        }
    }
}
