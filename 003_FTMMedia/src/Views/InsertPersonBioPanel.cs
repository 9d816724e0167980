using System;
using System.ComponentModel;
using System.Windows.Forms;
using FTM.Shared;
using Microsoft.Practices.ObjectBuilder;
using TaldaTor.Shared.Interfaces;

namespace FTM.Media.Views
{
    /// <summary>
    /// Story insert panel offering the selected person's biography, built by
    /// PersonBiographyHelper with the parts the check boxes choose (parents, siblings, the
    /// preferred spouse or all spouses, children).
    /// </summary>
    [ToolboxItem(false)]
    public class InsertPersonBioPanel : UserControl, ITextItemReportInsertObjectPanel
    {
        private TextItemReportInsertObjectPanelPresenter _presenter;
        private IPerson _person;
        private Label labelPerson;
        private CheckBox checkBoxParents;
        private CheckBox checkBoxSiblings;
        private CheckBox checkBoxSpouse;
        private CheckBox checkBoxAllSpouses;
        private CheckBox checkBoxChildren;

        public InsertPersonBioPanel()
        {
            InitializeComponent();
        }

        [CreateNew]
        public TextItemReportInsertObjectPanelPresenter Presenter
        {
            set
            {
                _presenter = value;
                _presenter.View = this;
            }
        }

        public event EventHandler ItemSelected;

        /// <summary>
        /// The biography's parts in order: plain text and the facts it is written from.
        /// </summary>
        public object ItemToInsert
        {
            get
            {
                if (_person == null)
                    return null;
                return PersonBiographyHelper.GetPersonBioArray(_person, checkBoxParents.Checked, checkBoxSiblings.Checked,
                    checkBoxSpouse.Checked, checkBoxAllSpouses.Checked, checkBoxChildren.Checked);
            }
        }

        public void Update(IPerson person)
        {
            // Nothing is shown while the panel has no parent or there is no person.
            if (Parent == null || person == null)
                return;

            _person = person;
            labelPerson.Text = person.ToString();
            OnItemSelected();
        }

        private void OnItemSelected()
        {
            if (ItemSelected != null)
                ItemSelected(this, EventArgs.Empty);
        }

        private void option_CheckedChanged(object sender, EventArgs e)
        {
            OnItemSelected();
        }

        private void labelPerson_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && this.ItemToInsert != null)
                DoDragDrop(this.ItemToInsert, DragDropEffects.All);
        }

        protected override void Dispose(bool disposing)
        {
            // The presenter is disposed with this view, since the Presenter setter takes ownership
            // of the instance.
            if (disposing && _presenter != null)
                _presenter.Dispose();
            base.Dispose(disposing);
        }

        private CheckBox CreateOption(string name, string text, bool isChecked)
        {
            var checkBox = new CheckBox();
            checkBox.AutoSize = true;
            checkBox.Checked = isChecked;
            checkBox.Dock = DockStyle.Top;
            checkBox.Name = name;
            checkBox.Text = text;
            checkBox.CheckedChanged += new EventHandler(this.option_CheckedChanged);
            return checkBox;
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.labelPerson = new Label();
            this.labelPerson.AutoSize = false;
            this.labelPerson.Cursor = Cursors.Hand;
            this.labelPerson.Dock = DockStyle.Top;
            this.labelPerson.Height = 32;
            this.labelPerson.Name = "labelPerson";
            this.labelPerson.MouseDown += new MouseEventHandler(this.labelPerson_MouseDown);
            this.checkBoxParents = CreateOption("checkBoxParents", GlobalStrings.Parents, true);
            this.checkBoxSiblings = CreateOption("checkBoxSiblings", GlobalStrings.Siblings, true);
            this.checkBoxSpouse = CreateOption("checkBoxSpouse", GlobalStrings.Spouse, true);
            this.checkBoxAllSpouses = CreateOption("checkBoxAllSpouses", GlobalStrings.Spouses, false);
            this.checkBoxChildren = CreateOption("checkBoxChildren", GlobalStrings.Children, true);
            // Docked to the top, the last added shows first.
            this.Controls.Add(this.checkBoxChildren);
            this.Controls.Add(this.checkBoxAllSpouses);
            this.Controls.Add(this.checkBoxSpouse);
            this.Controls.Add(this.checkBoxSiblings);
            this.Controls.Add(this.checkBoxParents);
            this.Controls.Add(this.labelPerson);
            this.Name = "InsertPersonBioPanel";
            this.ResumeLayout(false);
        }
    }
}
