using System.Linq;
using System.Windows.Forms;
using FTM.Shared;
using Microsoft.Practices.ObjectBuilder;
using TaldaTor.Shared.Interfaces;

namespace FTM.Sources.Views
{
    /// <summary>
    /// The tree's repositories: the list, the chosen one's details, adding and editing one, and its
    /// usage, delete and merge (the chosen repository merged into the one picked in the merge box).
    /// </summary>
    public class MasterRepositoryView : Form, IMasterRepositoryView
    {
        private MasterRepositoryViewPresenter _presenter;
        private readonly ListBox _repositoryListBox;
        private readonly Label _infoLabel;
        private readonly ComboBox _mergeComboBox;

        public MasterRepositoryView()
        {
            Text = GlobalStrings.MasterRepositoriesTitle;
            Width = 480;
            Height = 400;
            StartPosition = FormStartPosition.CenterParent;
            _repositoryListBox = new ListBox { Name = "repositoryListBox", Dock = DockStyle.Fill, IntegralHeight = false, DisplayMember = "Name" };
            _repositoryListBox.SelectedIndexChanged += (sender, e) => ShowInfo();
            _infoLabel = new Label { Name = "infoLabel", Dock = DockStyle.Bottom, Height = 40 };
            _mergeComboBox = new ComboBox { Name = "mergeComboBox", DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = "Name", Width = 150 };

            Button addButton = new Button { Name = "addButton", Text = GlobalStrings.Add, AutoSize = true };
            addButton.Click += (sender, e) => _presenter.PerformAddRepository();
            Button editButton = new Button { Name = "editButton", Text = GlobalStrings.Edit, AutoSize = true };
            editButton.Click += (sender, e) => { if (SelectedRepository != null) SelectedRepository = _presenter.PerformEditRepository(SelectedRepository); };
            Button usageButton = new Button { Name = "usageButton", Text = GlobalStrings.SourceCitationsCount, AutoSize = true };
            usageButton.Click += (sender, e) => _presenter.ShowUsage(SelectedRepository);
            Button deleteButton = new Button { Name = "deleteButton", Text = GlobalStrings.DeleteRepository, AutoSize = true };
            deleteButton.Click += (sender, e) => { if (SelectedRepository != null) _presenter.PerformDeleteRepository(SelectedRepository); };
            Button mergeButton = new Button { Name = "mergeButton", Text = GlobalStrings.SourcesMergeLabel, AutoSize = true };
            mergeButton.Click += (sender, e) => Merge();
            Button closeButton = new Button { Name = "closeButton", Text = GlobalStrings.Close, DialogResult = DialogResult.Cancel, AutoSize = true };
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true };
            buttons.Controls.AddRange(new Control[] { addButton, editButton, usageButton, deleteButton, mergeButton, _mergeComboBox, closeButton });
            CancelButton = closeButton;

            Controls.Add(_repositoryListBox);
            Controls.Add(_infoLabel);
            Controls.Add(buttons);
        }

        [CreateNew]
        public MasterRepositoryViewPresenter Presenter
        {
            get { return _presenter; }
            set
            {
                _presenter = value;
                _presenter.View = this;
                UpdateRepositoryInfo();
            }
        }

        public IRepository SelectedRepository
        {
            get { return _repositoryListBox.SelectedItem as IRepository; }
            set
            {
                UpdateRepositoryInfo();
                _repositoryListBox.SelectedItem = value == null ? null : _repositoryListBox.Items.Cast<IRepository>().FirstOrDefault(r => r.ID == value.ID);
            }
        }

        /// <summary>
        /// Reads the repositories again, keeping the chosen one when it is still there.
        /// </summary>
        public void UpdateRepositoryInfo()
        {
            IRepository selected = _repositoryListBox.SelectedItem as IRepository;
            _repositoryListBox.BeginUpdate();
            _repositoryListBox.Items.Clear();
            _mergeComboBox.Items.Clear();
            foreach (IRepository repository in _presenter.GetRepositoryList())
            {
                _repositoryListBox.Items.Add(repository);
                _mergeComboBox.Items.Add(repository);
            }
            _repositoryListBox.EndUpdate();
            if (selected != null)
            {
                _repositoryListBox.SelectedItem = _repositoryListBox.Items.Cast<IRepository>().FirstOrDefault(r => r.ID == selected.ID);
            }
            ShowInfo();
        }

        private void ShowInfo()
        {
            IRepository repository = SelectedRepository;
            _infoLabel.Text = repository == null ? string.Empty : string.Join("  ", new[] { repository.Name, repository.Phone, repository.Email }.Where(s => !string.IsNullOrEmpty(s)));
        }

        private void Merge()
        {
            IRepository merged = SelectedRepository;
            IRepository kept = _mergeComboBox.SelectedItem as IRepository;
            if (merged != null && kept != null && kept.ID != merged.ID)
            {
                _presenter.MergeRepositories(kept, merged);
                UpdateRepositoryInfo();
            }
        }
    }
}
