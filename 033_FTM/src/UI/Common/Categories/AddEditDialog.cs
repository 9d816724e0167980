/*
 * Dialog that lets the user type a category name for an add or an edit. The name constructor picks
 * the title and fills in the box. Typing keeps OK enabled only for non-blank text, and OK stores
 * the trimmed text in CategoryName, which the caller reads after ShowDialog returns OK.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using FTM.Shared.Controls;

namespace FTM.UI.Common.Categories
{
    [ToolboxItem(false)]
    public partial class AddEditDialog : Form
    {
        #region Attributes
        private HiddenMenuManager _hiddenMenu;
        #endregion

        #region Properties

        /// <summary>
        /// Stays null unless OK was clicked.
        /// </summary>
        public string CategoryName { get; private set; }
        #endregion

        #region Public Methods

        public AddEditDialog() 
        {
            InitializeComponent();
        }

        public AddEditDialog (string name) : this()
        {
            if (!string.IsNullOrEmpty(name))
            {
                // Setting Text raises TextChanged, which enables OK for a name that is not blank.
                this.textBoxName.Text = name;
                this.Text = string.Format(Shared.GlobalStrings.AddEditCategoryDialogTitle, Shared.GlobalStrings.Edit);
            }
            else
            {
                this.Text = string.Format(Shared.GlobalStrings.AddEditCategoryDialogTitle, Shared.GlobalStrings.AddNonCompound);
            }
            _hiddenMenu = new HiddenMenuManager(this);
        }

        #endregion


        private void textBoxName_TextChanged(object sender, EventArgs args)
        {
            buttonOK.Enabled = !(string.IsNullOrEmpty(textBoxName.Text.Trim()));
        }

        private void buttonOK_Click(object sender, EventArgs args)
        {
            CategoryName = textBoxName.Text.Trim();
        }
        
        
    }
}
