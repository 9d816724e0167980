using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using FTM.Shared;
using FTM.UI.Common.ProgramSettingsInfoChanged;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PlanModule
{
    /// <summary>
    /// The new-tree view of the new-tree panel: the tree's name and folder, the first person
    /// (name, sex, birth date and place) and optionally the parents; Create makes the tree
    /// through the presenter's CreateNewProject and opens it.
    /// </summary>
    [ToolboxItem(false)]
    public class CreateProjectPanel : UserControl, INewProjectPanel
    {
        private readonly TableLayoutPanel _layout = new TableLayoutPanel { Name = "layout", Dock = DockStyle.Fill, ColumnCount = 2, AutoScroll = true };
        internal readonly TextBox projectNameTextBox = new TextBox { Name = "projectNameTextBox", Width = 240 };
        internal readonly Label projectLocationLabel = new Label { Name = "projectLocationLabel", AutoSize = true };
        private readonly Button btnSelectPath = new Button { Name = "btnSelectPath", AutoSize = true, Text = GlobalStrings.BrowseButton };
        internal readonly TextBox givenNamesTextBox = new TextBox { Name = "givenNamesTextBox", Width = 240 };
        internal readonly TextBox surnameTextBox = new TextBox { Name = "surnameTextBox", Width = 240 };
        internal readonly ComboBox sexComboBox = new ComboBox { Name = "sexComboBox", DropDownStyle = ComboBoxStyle.DropDownList };
        internal readonly TextBox birthDateTextBox = new TextBox { Name = "birthDateTextBox", Width = 240 };
        internal readonly TextBox birthPlaceTextBox = new TextBox { Name = "birthPlaceTextBox", Width = 240 };
        internal readonly TextBox fatherGivenNamesTextBox = new TextBox { Name = "fatherGivenNamesTextBox", Width = 240 };
        internal readonly TextBox fatherSurnameTextBox = new TextBox { Name = "fatherSurnameTextBox", Width = 240 };
        internal readonly TextBox motherGivenNamesTextBox = new TextBox { Name = "motherGivenNamesTextBox", Width = 240 };
        internal readonly TextBox motherSurnameTextBox = new TextBox { Name = "motherSurnameTextBox", Width = 240 };
        internal readonly Button btnCreate = new Button { Name = "btnCreate", AutoSize = true, Text = GlobalStrings.Create };
        private readonly FolderBrowserDialog dialogFolderBrowse = new FolderBrowserDialog();

        public CreateProjectPanel()
        {
            sexComboBox.Items.AddRange(new object[] { Sex.Male, Sex.Female, Sex.Unknown });
            sexComboBox.SelectedItem = Sex.Unknown;
            AddRow(GlobalStrings.ProjectName, projectNameTextBox);
            AddRow(string.Empty, projectLocationLabel);
            AddRow(string.Empty, btnSelectPath);
            AddRow(GlobalStrings.GivenNames, givenNamesTextBox);
            AddRow(GlobalStrings.Surname, surnameTextBox);
            AddRow(string.Empty, sexComboBox);
            AddRow(GlobalStrings.BirthDate, birthDateTextBox);
            AddRow(GlobalStrings.BirthPlace, birthPlaceTextBox);
            AddRow(GlobalStrings.Father, fatherGivenNamesTextBox);
            AddRow(GlobalStrings.Surname, fatherSurnameTextBox);
            AddRow(GlobalStrings.Mother, motherGivenNamesTextBox);
            AddRow(GlobalStrings.Surname, motherSurnameTextBox);
            AddRow(string.Empty, btnCreate);
            Controls.Add(_layout);

            dialogFolderBrowse.SelectedPath = Settings.Default.ProjectFolder;
            projectLocationLabel.Text = dialogFolderBrowse.SelectedPath;
            btnSelectPath.Click += btnSelectPath_Click;
            btnCreate.Click += btnCreate_Click;
            BackColor = Settings.Default.ControlLightColor;
        }

        public PlanNewProjectPanelPresenter Presenter { get; set; }

        private void AddRow(string caption, Control control)
        {
            _layout.Controls.Add(new Label { Text = caption, AutoSize = true, Anchor = AnchorStyles.Left });
            _layout.Controls.Add(control);
        }

        private void btnSelectPath_Click(object sender, EventArgs e)
        {
            if (dialogFolderBrowse.ShowDialog(this) == DialogResult.OK)
            {
                projectLocationLabel.Text = dialogFolderBrowse.SelectedPath;
            }
        }

        /// <summary>
        /// The tree file is the name in the chosen folder with the tree extension; an existing file
        /// is replaced only when the user agrees.
        /// </summary>
        internal void btnCreate_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(projectNameTextBox.Text) || !Presenter.CanNewProjectBeCreatedNow())
                return;

            var filePath = Path.Combine(projectLocationLabel.Text, projectNameTextBox.Text.Trim() + "." + Settings.Default.ProjectExtension);
            var forceCreate = false;
            if (File.Exists(filePath))
            {
                if (MessageBox.Show(this, string.Format(GlobalStrings.PlanTreeExistsWarningFormat, filePath), GlobalStrings.PlanTreeExistsCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
                    return;
                forceCreate = true;
            }

            var name = new PersonName(givenNamesTextBox.Text.Trim(), surnameTextBox.Text.Trim(), string.Empty);
            // A date that can't be read is reported on the status bar and kept as its text.
            var dateAuthority = new DateAuthority();
            dateAuthority.ParseFailure += (s, args) => Presenter.BirthDateParseError(name, args.Error, birthDateTextBox);
            var birthDate = dateAuthority.ParseDate(birthDateTextBox.Text);
            var father = ParentName(fatherGivenNamesTextBox, fatherSurnameTextBox);
            var mother = ParentName(motherGivenNamesTextBox, motherSurnameTextBox);

            if (!Presenter.CreateNewProject(filePath, forceCreate, name, (Sex)sexComboBox.SelectedItem, birthDate, birthPlaceTextBox.Text.Trim(), null, father, mother, null, null, null))
            {
                MessageBox.Show(this, GlobalStrings.PlanImportError_FileAreadyExist, GlobalStrings.PlanTreeExistsCaption);
            }
        }

        /// <summary>
        /// A parent left blank is not made.
        /// </summary>
        private static PersonName ParentName(TextBox given, TextBox surname)
        {
            if (string.IsNullOrWhiteSpace(given.Text) && string.IsNullOrWhiteSpace(surname.Text))
                return null;
            return new PersonName(given.Text.Trim(), surname.Text.Trim(), string.Empty);
        }

        public void ClearDisplayFields()
        {
            foreach (var box in new[] { projectNameTextBox, givenNamesTextBox, surnameTextBox, birthDateTextBox, birthPlaceTextBox, fatherGivenNamesTextBox, fatherSurnameTextBox, motherGivenNamesTextBox, motherSurnameTextBox })
            {
                box.Text = string.Empty;
            }
            sexComboBox.SelectedItem = Sex.Unknown;
        }

        public void ResizeControls()
        {
        }

        public void PreferencesChanged(SettingsChanged info)
        {
            if ((info & SettingsChanged.ColorScheme) != 0)
                BackColor = Settings.Default.ControlLightColor;
        }
    }
}
