/*
 * User control that shows every category of the manager's type as a checkable list, and turns
 * checks, add, edit and delete into calls on a CategoryManager. InitializeCategories must run
 * before any interaction, since the handlers use the manager directly. The manager's DataChanged
 * event rebuilds the list. Each rebuild and each check reports the checked names through
 * CategoriesChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using TaldaTor.Shared.Interfaces;
using Microsoft.Practices.SmartClient;

namespace FTM.UI.Common.Categories
{
    [ToolboxItem(false)]
    public partial class CategoryListView : UserControl
    {
        #region Private Attributes
        private CategoryManager categoryManager;
        /// <summary>
        /// True while the list is being rebuilt. Setting Checked raises ItemChecked, and this flag
        /// stops those events from going back to the manager as user changes.
        /// </summary>
        private bool isInitializing;
        #endregion Private Attributes

        #region Public Events
        public event EventHandler<FTM.Shared.EventArgs<List<string>>> CategoriesChanged;
        #endregion

        #region Public Properties

        public string MessageText
        {
            get { return labelCategories.Text; }
            set { labelCategories.Text = value; }
        }

        public string HeaderText
        {
            get { return columnName.Text; }
            set { columnName.Text = value; }
        }

        /// <summary>
        /// Names added to every item that lacks them when InitializeCategories runs, so fill this
        /// before that call.
        /// </summary>
        public IList<string> DefaultCategories { get; }
        #endregion

        #region Constructor
        public CategoryListView()
        {     
            DefaultCategories = new List<string>();
            InitializeComponent();
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Each default the first item lacks is toggled on through the manager for every item that
        /// lacks it. CurrentItem is restored afterwards.
        /// </summary>
        private void SetDefaultCategories()
        {
            var previousItem = categoryManager.CurrentItem;
            foreach (string category in DefaultCategories)
            {
                // Tested only against the first item's categories. When the first item already has
                // the default, no item receives it here.
                if (categoryManager.Categories.Contains(category) == false)
                {
                    for (int index = 0; index < categoryManager.ItemCollection.Count; index++)
                    {
                        var item = categoryManager.ItemCollection[index];
                        if (item.Categories.Contains(category) == false)
                        {
                            categoryManager.CurrentItem = item;
                            // With CurrentItem set to one item, the change touches only that item.
                            // Because the item lacks the category, the toggle adds it.
                            categoryManager.ChangeCategory(category, false, false, true);
                        }
                    }
                }
            }
            categoryManager.CurrentItem = previousItem;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Populates list with the media item's current categories
        /// </summary>
        /// <param name="manager">Manager with categories to initialize</param>
        public void InitializeCategories(CategoryManager manager)
        {
            if (manager != null)
            {
                categoryManager = manager;
                categoryManager.DataChanged += new EventHandler(categoryManager_DataChanged);
                // Defaults are applied before the list is built, so they appear checked.
                SetDefaultCategories();
                UpdateCategories();
            }
        }
        #endregion

        protected override void OnSizeChanged(EventArgs args)
        {
            if (listViewCategories != null)
            {
                // Keeps the single column as wide as the list, minus a vertical scroll bar and a
                // small margin.
                columnName.Width = listViewCategories.Width - SystemInformation.VerticalScrollBarWidth - 4;
            }
            base.OnSizeChanged(args);
        }

        private void UpdateCategories()
        {
            isInitializing = true;
            listViewCategories.Items.Clear();
            foreach (string category in categoryManager.AllCategories)
            {
                ListViewItem item = listViewCategories.Items.Add(category);
                // Check marks come from the first item's categories. With no items, or no
                // categories set, every entry stays unchecked.
                if (categoryManager.HasCategories)
                {
                    item.Checked = categoryManager.Categories.Contains(category);
                }
            }
            UpdateSelectedList();
            isInitializing = false;
        }

        private void UpdateSelectedList()
        {
            // The checked names are gathered only when there is a listener.
            if (CategoriesChanged != null)
            {
                ListView.CheckedListViewItemCollection checkedItems = listViewCategories.CheckedItems;
                List<string> categories = new List<string>(checkedItems.Count);
                for (int index = 0; index < checkedItems.Count; index++)
                {
                    categories.Add(checkedItems[index].Text);
                }
                CategoriesChanged(this, new FTM.Shared.EventArgs<List<string>>(categories));
            }
        }

        private void UpdateButtonState()
        {
            // Edit and delete act on the selected entry, so they are enabled only while an entry
            // is selected.
            bool isEnabled = listViewCategories.SelectedItems.Count != 0;
            buttonDelete.Enabled = isEnabled;
            buttonEdit.Enabled = isEnabled;
        }

        private void listViewCategories_SelectedIndexChanged(object sender, EventArgs args)
        {
            UpdateButtonState();
        }

        private void listViewCategories_ItemChecked(object sender, ItemCheckedEventArgs args)
        {
            if (isInitializing == false)
            {
                // CurrentItem is not changed here. When it is null, the toggle is applied to each
                // item separately: an item that has the name loses it, and an item that lacks it
                // gains it.
                categoryManager.ChangeCategory(args.Item.Text, false, false);
                UpdateSelectedList();
            }
        }

        private void buttonAdd_Click(object sender, EventArgs args)
        {
            // AddCategory raises DataChanged when it stores the name, which rebuilds the list, so
            // the new entry can be found below.
            string newName = categoryManager.AddCategory();
            if (!string.IsNullOrEmpty(newName))
            {
                // Select the new category in the list view
                ListViewItem addedItem = listViewCategories.FindItemWithText(newName);
                if (addedItem != null)
                {
                    // Setting Checked here raises ItemChecked outside a rebuild, so the new
                    // category is also applied to the items.
                    addedItem.Checked = true;
                    addedItem.Selected = true;
                }
                UpdateButtonState();

            }
        }

        private void buttonEdit_Click(object sender, EventArgs args)
        {
            if (listViewCategories.SelectedIndices.Count == 0)
                return;

            // The manager's dialog handles validation. The list refreshes through DataChanged only
            // if the rename is stored.
            categoryManager.EditCategory(listViewCategories.SelectedItems[0].Text);
            UpdateButtonState();
        }

        private void buttonDelete_Click(object sender, EventArgs args)
        {
            if (listViewCategories.SelectedIndices.Count == 0)
                return;

            string name = listViewCategories.SelectedItems[0].Text;
            if (MessageBox.Show(string.Format(Shared.GlobalStrings.AreYouSureYouWantToDeleteTheCategory, name), 
                Shared.GlobalStrings.CategoryDeletion, 
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                categoryManager.RemoveCategory(name);
                // Clearing the selection disables edit and delete in UpdateButtonState.
                listViewCategories.SelectedItems.Clear();
                UpdateButtonState();
            }
        }

        private void categoryManager_DataChanged(object sender, EventArgs args)
        {
            UpdateCategories();
        }
    }
}
