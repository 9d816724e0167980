/*
 * A dialog for checking categories on one or more items held by a CategoryManager. OnLoad sets the
 * title and label by collection type, then UpdateCategories fills the category list and the item
 * combo and sets the buttons. For several media items the combo begins with an all-selected entry,
 * and categories then show as indeterminate. User check changes go to the manager's
 * ChangeCategory, and the initializingList flag blocks this while the code sets checks itself. The
 * manager's DataChanged event rebinds everything.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using FTM.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.Common.Categories
{
	[ToolboxItem(false)]
	public partial class CategorizeView : Form
	{
		private CategoryManager categoryManager;
		/// <summary>
		/// True while the code sets check states, so checkedListBox_ItemCheck does not pass those
		/// changes to the manager.
		/// </summary>
		private bool initializingList = false;
		/// <summary>
		/// True only for media with the all-selected entry chosen, so checks mean a category held
		/// by at least one item.
		/// </summary>
		bool UseIndeterminateState => categoryManager.CollectionType == CategoryType.Media && comboBoxItems.SelectedItem.ToString() == GlobalStrings.AllSelectedMedia;

		public CategorizeView()
		{
			InitializeComponent();
			// set the help file manually, this makes sure that the help file will over-ride the settings that the form designer creates for the project.
			helpProvider.HelpNamespace = Utils.GetHelpFilePath();

		}

		/// <summary>
		/// Subscribing here means each DataChanged from the manager rebinds the whole dialog.
		/// </summary>
		public CategorizeView(CategoryManager manager)
			: this()
		{
			// setup viewer for work
			this.categoryManager = manager;
			this.categoryManager.DataChanged += new EventHandler(categoryManager_DataChanged);
		}

		protected override void OnLoad(EventArgs args)
		{
			if(categoryManager.CollectionType == CategoryType.Media)
			{
				Text = GlobalStrings.CategorizeMediaTitle;

				// With one media item the label names it and the combo goes behind the other
				// controls.
				if(categoryManager.ItemCollection.Count == 1)
				{
					labelItem.Text = $"{GlobalStrings.CategorizeMediaText} {categoryManager.ItemCollection[0].Item}";
					comboBoxItems.SendToBack();
				}
				else
					labelItem.Text = GlobalStrings.CategorizeMediaText;
			}
			else
			{
				Text = GlobalStrings.CategoryLocationCaption;
				helpProvider.SetHelpKeyword(this, @"z_CS_Help\Categories.htm");
				if(categoryManager.ItemCollection[0].Item != null)
				{
					labelItem.Text = $"{GlobalStrings.CategorizeTaskText} {categoryManager.ItemCollection[0]}";
				}
				else
				{
					labelItem.Text = GlobalStrings.Task;
				}
				comboBoxItems.SendToBack();
			}

			// The lists are filled before base.OnLoad raises the Load event.
			UpdateCategories();

			base.OnLoad(args);
		}

		/// <summary>
		/// F1 opens the same help as the help button; returning true marks the key as handled.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message message, Keys keys)
		{
			if(keys == Keys.F1)
			{
				buttonHelp_Click(this, EventArgs.Empty);
				return true;
			}
			else
			{
				return base.ProcessCmdKey(ref message, keys);
			}
		}

		/// <summary>
		/// Categories are bound first because BindMedia checks them by name; the buttons come last
		/// so they see the final checks.
		/// </summary>
		private void UpdateCategories()
		{
			BindCategories();
			BindMedia();
			UpdateButtonState();
		}

		private void BindMedia()
		{
			// The previous selection is kept across a rebind, and -1 (no selection) becomes 0.
			var selectedIndex = comboBoxItems.SelectedIndex;
			if(selectedIndex < 0)
			{
				selectedIndex = 0;
			}

			comboBoxItems.Items.Clear();
			// The all-selected entry is added only for several media items, so it takes index 0
			// and moves each item down by one.
			if(categoryManager.ItemCollection.Count > 1 && categoryManager.CollectionType == CategoryType.Media)
			{
				comboBoxItems.Items.Add(GlobalStrings.AllSelectedMedia);
			}

			foreach(CategoryItem item in categoryManager.ItemCollection)
			{
				comboBoxItems.Items.Add(item);
			}

			// update the index
			comboBoxItems.SelectedIndex = selectedIndex;

			// set the checked categories
			InitializeCheckedCategories();
		}

		private void BindCategories()
		{
			checkedListBox.Items.Clear();

			foreach(string category in categoryManager.AllCategories)
			{
				checkedListBox.Items.Add(category);
			}
		}

		/// <summary>
		/// Checks the union of every item's categories.
		/// </summary>
		private void BindAllCategories()
		{
			foreach(CategoryItem item in categoryManager.ItemCollection)
			{
				this.CheckCategories(item);
			}
		}

		private void BindSelectedCategories()
		{
			CheckCategories(comboBoxItems.SelectedItem as CategoryItem);
		}

		private void InitializeCheckedCategories()
		{
			initializingList = true;

			// reset checks
			ClearChecked();

			// determine which index category items to bind
			if(comboBoxItems.Items.Count > 1
				 && comboBoxItems.SelectedIndex == 0)
			{
				// With several combo entries and index 0 chosen, every item's categories are
				// shown; otherwise only the chosen item's categories are shown.
				BindAllCategories();
			}
			else
			{
				BindSelectedCategories();
			}

			// reset
			initializingList = false;
		}

		private void CheckCategories(CategoryItem item)
		{
			// For example, media with the all-selected entry marks every found category
			// Indeterminate; a single chosen item marks them Checked.
			var state = UseIndeterminateState ? CheckState.Indeterminate : CheckState.Checked;

			foreach(var category in item.Categories)
			{
				var catIndex = checkedListBox.FindStringExact(category);

				// FindStringExact returns -1 for a category missing from the list, and that
				// category is skipped.
				if(catIndex >= 0)
				{
					checkedListBox.SetItemCheckState(catIndex, state);
				}
			}
		}

		private void ClearChecked()
		{
			// CheckedIndices includes indeterminate items, so those are cleared too.
			foreach(int index in checkedListBox.CheckedIndices)
			{
				checkedListBox.SetItemCheckState(index, CheckState.Unchecked);
			}
			checkedListBox.ClearSelected();
		}

		private void ChangeCategoryState(int index, bool remove)
		{
			// During ItemCheck the box has not changed yet, so this is the state before the click.
			CheckState state = checkedListBox.GetItemCheckState(index);
			// CurrentItem is set only when one item is targeted: a specific entry past the
			// all-selected entry, or a combo with a single entry.
			if((comboBoxItems.Items.Count > 1 && comboBoxItems.SelectedIndex != 0) || comboBoxItems.Items.Count == 1)
			{
				categoryManager.CurrentItem = comboBoxItems.SelectedItem as CategoryItem;
			}

			categoryManager.ChangeCategory(checkedListBox.Items[index].ToString(), state == CheckState.Indeterminate, remove, false);
		}

		private void UpdateButtonState()
		{
			// Edit and Remove need a selected category; Clear needs at least one checked or
			// indeterminate box.
			bool enabled = checkedListBox.SelectedIndices.Count > 0;
			buttonEdit.Enabled = enabled;
			buttonRemove.Enabled = enabled;

			enabled = checkedListBox.CheckedIndices.Count > 0;
			buttonClear.Enabled = enabled;
		}

		private void comboBoxItems_SelectedIndexChanged(object sender, EventArgs args)
		{
			InitializeCheckedCategories();
		}

		private void checkedListBox_ItemCheck(object sender, ItemCheckEventArgs args)
		{
			// Only user clicks reach the manager; changes the code makes while rebinding are
			// ignored.
			if(!initializingList)
			{
				ChangeCategoryState(args.Index, false);
			}
		}

		private void checkedListBox_SelectedIndexChanged(object sender, EventArgs args)
		{
			UpdateButtonState();
		}

		private void buttonClear_Click(object sender, EventArgs args)
		{
			// set initializing list so we don't fire the check changed events
			initializingList = true;

			// When all items are shown, this flag is passed as remove for each cleared category.
			bool fromIndeterminateState = comboBoxItems.Items.Count > 1 && comboBoxItems.SelectedIndex == 0;
			// clear all checked items
			foreach(int index in checkedListBox.CheckedIndices)
			{
				ChangeCategoryState(index, fromIndeterminateState);
			}
			ClearChecked();

			// reset
			initializingList = false;
		}

		private void buttonReset_Click(object sender, EventArgs args)
		{
			// Goes back to index 0 before the manager restores the categories, then rebinds
			// everything.
			comboBoxItems.SelectedIndex = 0;
			categoryManager.RestoreCategories();
			UpdateCategories();
		}

		private void buttonAdd_Click(object sender, EventArgs args)
		{
			// A null or empty name means nothing was added.
			string catName = categoryManager.AddCategory();

			// check data
			if(!string.IsNullOrEmpty(catName))
			{
				var index = checkedListBox.FindStringExact(catName);
				// initializingList is false here, so checking the new box raises ItemCheck and
				// applies it to the targeted items.
				if(index >= 0)
				{
					// sets the check state
					checkedListBox.SetItemCheckState(index, CheckState.Checked);

					// select new item
					checkedListBox.SelectedItems.Clear();
					// Selecting the item raises SelectedIndexChanged, which updates the buttons.
					checkedListBox.SelectedIndices.Add(index);
				}
			}
		}

		private void buttonEdit_Click(object sender, EventArgs args)
		{
			// A selection exists here because Edit is enabled only when a category is selected.
			categoryManager.EditCategory(checkedListBox.SelectedItem.ToString());
			UpdateButtonState();
		}

		private void buttonRemove_Click(object sender, EventArgs args)
		{
			string catName = checkedListBox.SelectedItem.ToString();
			if(System.Windows.Forms.MessageBox.Show(string.Format(GlobalStrings.AreYouSureYouWantToDeleteTheCategory, catName),
				GlobalStrings.CategoryDeletion,
				MessageBoxButtons.YesNo,
				MessageBoxIcon.Question) == DialogResult.Yes)
			{
				// This handler does not rebind the list; the list refreshes only through
				// DataChanged.
				categoryManager.RemoveCategory(catName);
			}
		}

		private void buttonHelp_Click(object sender, EventArgs args)
		{
			// Uses the namespace set in the constructor and the keyword, which OnLoad replaces for
			// non-media collections.
			FTM.Shared.HelpUtility.ShowHelp(helpProvider.HelpNamespace, helpProvider.GetHelpNavigator(this), helpProvider.GetHelpKeyword(this));
		}

		private void categoryManager_DataChanged(object sender, EventArgs args)
		{
			// Rebinding keeps the combo selection because BindMedia restores the previous index.
			UpdateCategories();
		}
	}
}
