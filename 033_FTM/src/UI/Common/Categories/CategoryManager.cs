/*
 * Coordinates category edits for a set of items. The category names of one CategoryType come from
 * IDataService, and changes to those names or to an item's categories run inside category, media
 * or task command objects created around the change. Add, edit and delete show AddEditDialog
 * through ShowAddEditCategory, validate the name, update the list returned by AllCategories, and
 * raise DataChanged so views rebuild. ChangeCategory toggles one name on CurrentItem, or on every
 * item when CurrentItem is null.
 */
using System;
using System.Collections.Generic;
using TaldaTor.Shared.Interfaces;
using FTM.Data.Commands.CommandCreators;
using FTM.Shared;
using FTM.Data.Commands.Category;
using FTM.Data.Commands.Media;
using System.Windows.Forms;
using FTM.Data.Commands.Tasks;
using System.Linq;
using CategoryType = TaldaTor.Shared.Interfaces.CategoryType;

namespace FTM.UI.Common.Categories
{
    public class CategoryManager
    {
        #region Private Attributes

        private CategoryItemCollection itemCollection;
        private CategoryType collectionType;
        private IDataService dataService;

        #endregion

        #region Public Events

        public event EventHandler DataChanged;

        #endregion

        #region Public Properties
        /// <summary>
        /// When this is null, ChangeCategory applies to the whole ItemCollection. The list view's
        /// SetDefaultCategories sets it item by item and then restores it.
        /// </summary>
        public CategoryItem CurrentItem
        {
            get;
            set;
        }

        public CategoryItemCollection ItemCollection
        {
            get { return this.itemCollection; }
        }

        public CategoryType CollectionType
        {
            get { return this.collectionType; }
        }

        public IList<string> AllCategories
        {
            get
            {
                // Fetched from the data service on every read.
                return dataService.GetCategories(this.collectionType);
            }
        }

        public IList<string> Categories
        {
            get 
            {
                // A new list on each read, so callers cannot change the first item's categories
                // through it.
                List<string> categories = new List<string>();
                if (HasCategories)
                {
                    categories.AddRange(itemCollection[0].Categories);
                }
                return categories;
            }
        }

        public bool HasCategories
         {
            get
            {
                return itemCollection.Count > 0
                    && itemCollection[0].Categories != null
                    && itemCollection[0].Categories.Count > 0;
            }
        }
        #endregion

        #region Constructor

        /// <summary>
        /// The data service is not checked here, but AllCategories and every id lookup use it.
        /// </summary>
        public CategoryManager(IDataService dataService, CategoryItemCollection itemCollection, CategoryType collectionType)
        {
            this.dataService = dataService;
            this.itemCollection = itemCollection;
            this.collectionType = collectionType;
        }
        #endregion

        #region Public Methods

        public void RestoreCategories()
        {
            itemCollection.RestoreCategories();
        }

        public string ShowAddEditCategory(string categoryName)
        {
            // The using block disposes the dialog whether or not it returned OK.
            using (AddEditDialog dialog = new AddEditDialog(categoryName))
            {
                if (dialog.ShowDialog(FTMApplicationContext.Instance.MainForm) == DialogResult.OK)
                {
                    if (ValidateCategory(categoryName, dialog.CategoryName))
                    {
                        return dialog.CategoryName;
                    }
                }
            }
            // An empty string means the dialog was cancelled or the name was rejected. Callers
            // test the result with IsNullOrEmpty.
            return string.Empty;
        }

        public string AddCategory()
        {
            // Passing null makes the dialog show the add title with an empty box.
            string name = ShowAddEditCategory(null);
            if (!string.IsNullOrEmpty(name))
            {
                using (ICategoryCommandPostUpdate addCategoryCommand = CategoryCommandCreator.Create<CommandAddCategory>(name))
                {
                    IList<string> categoryNames = AllCategories;
                    if (!categoryNames.Contains(name))
                    {
                        categoryNames.Add(name);
                        // The id is looked up after the name is added to the list, and is then
                        // handed to the command through UpdateCommand.
                        int? categoryId = dataService.GetCategoryId(this.collectionType, name);
                        addCategoryCommand.UpdateCommand(categoryId);
                        OnDataChanged();
                    }
                }
            }
            // Returned whenever the dialog produced a valid name, even if nothing new was stored.
            return name;
        }

        public void EditCategory(string categoryName)
        {
            string newName = ShowAddEditCategory(categoryName);
            // The id is read for the old name before it is known whether the dialog was accepted.
            int? categoryId = dataService.GetCategoryId(this.collectionType, categoryName);
            if (!string.IsNullOrEmpty(newName))
            {
                using (CategoryCommandCreator.Create<CommandEditCategory>(newName, categoryName, categoryId))
                {
                    IList<string> categoryNames = AllCategories;
                    for (int index = 0; index < categoryNames.Count; index++)
                    {
                        // Matching ignores case, and only the first match is replaced. If nothing
                        // matches, DataChanged is not raised.
                        if (string.Compare(categoryName, categoryNames[index], StringComparison.CurrentCultureIgnoreCase) == 0)
                        {
                            categoryNames[index] = newName;
                            OnDataChanged();
                            return;
                        }
                    }
                }
            }
        }

        public void RemoveCategory(string categoryName)
        {
            // The id is read before the name is removed from the list.
            int? categoryId = dataService.GetCategoryId(this.collectionType, categoryName);
            using (CategoryCommandCreator.Create<CommandRemoveCategory>(categoryName, categoryId))
            {
                IList<string> categoryNames = AllCategories;
                if (categoryNames.Contains(categoryName))
                {
                    categoryNames.Remove(categoryName);
                    OnDataChanged();
                }
            }
        }

        public void ChangeCategory(string categoryName, bool uncheckOnly, bool removeCategory, bool isDefault = false)
        {
            // The Item's type decides which command, if any, wraps the update. The update runs
            // inside the using block, so it happens before the command is disposed. An Item of any
            // other type matches no branch, and nothing changes.
            if (CurrentItem?.Item is IMedia media)
            {
                using (FTM.Data.Commands.Media.IMediaCommand editMediaCommand = MediaCommandCreator.Create<CommandEditMedia>(new List<IMedia> { media }, null, true, true))
                {
                    UpdateCategoryItem(categoryName, uncheckOnly, removeCategory);
                }

            }
            else if (CurrentItem?.Item is ITask task)
            {
                using (FTM.Data.Commands.Tasks.ITaskEditCommand editTaskCommand = FTM.Data.Commands.CommandCreators.TaskCommandCreator.Create<CommandEditTask>(task))
                {
                    UpdateCategoryItem(categoryName, uncheckOnly, removeCategory);
                }
            }
            else if (CurrentItem?.Item is GenericItem)
            {
                // A GenericItem is updated without any data command.
                UpdateCategoryItem(categoryName, uncheckOnly, removeCategory);
            }
            else if (CurrentItem?.Item == null)
            {
                // CurrentItem or its Item is null here, so the change targets the whole
                // collection. It is wrapped in a media command, a task command or no command,
                // depending on what the collection holds.
                IList<IMedia> mediaList = itemCollection.ToMediaList();
                if (mediaList != null && mediaList.Any())
                {
                    using (FTM.Data.Commands.Media.IMediaCommand editMediaCommand = MediaCommandCreator.Create<CommandEditMedia>(mediaList, null, true, true))
                    {
                        UpdateCategoryItem(categoryName, uncheckOnly, removeCategory);
                    }
                }
                else
                {
                    IList<ITask> taskList = itemCollection.ToTaskList();
                    if (taskList != null && taskList.Any())
                    {
                        // A single task gets its own edit command.
                        if (taskList.Count == 1)
                        {
                            using (FTM.Data.Commands.Tasks.ITaskEditCommand editTaskCommand = FTM.Data.Commands.CommandCreators.TaskCommandCreator.Create<CommandEditTask>(taskList.First()))
                            {
                                UpdateCategoryItem(categoryName, uncheckOnly, removeCategory);
                            }
                        }
                        else
                        {
                            //for task collection we can only update via a multiple transaction, there's no command to update via collection
                            UpdateCategoryItem(categoryName, uncheckOnly, removeCategory);
                        }
                    }
                    else if (isDefault)
                    {
                        // Reached only when the collection holds neither media nor tasks and the
                        // call came from setting defaults.
                        using (FTM.Data.Commands.Media.IMediaCommand editMediaCommand = MediaCommandCreator.Create<CommandEditMedia>(mediaList, null, true, true))
                        {
                            UpdateCategoryItem(categoryName, uncheckOnly, removeCategory);
                        }
                    }//end of else if for checking defaults
                    else
                    {
                        UpdateCategoryItem(categoryName, uncheckOnly, removeCategory);
                    }
                }
            }//end of else - media list
        }//end of method - ChangeCategory

        #endregion

        #region Private Methods

        private void UpdateCategoryItem(string categoryName, bool uncheckOnly, bool removeCategory)
        {
            if (!string.IsNullOrEmpty(categoryName))
            {
                if (CurrentItem != null)
                {
                    // An empty name changes nothing. With CurrentItem set, only that item changes.
                    // Otherwise each item in the collection is updated in turn.
                    UpdateCategoryItem(CurrentItem, categoryName, removeCategory, false);
                }
                else if (itemCollection != null)
                {
                    for (int index = 0; index < itemCollection.Count; index++)
                    {
                        UpdateCategoryItem(itemCollection[index], categoryName, removeCategory, uncheckOnly);
                    }
                }
            }
        }

        /// <summary>
        /// With removeCategory set, the name is only deleted if present. Otherwise the name is
        /// toggled: removed if present, and added if absent unless uncheckOnly is set. Example:
        /// with categories ["A"], name "A" gives [], and name "B" gives ["A","B"], or leaves ["A"]
        /// when uncheckOnly is set.
        /// </summary>
        private void UpdateCategoryItem(CategoryItem categoryItem, string categoryName, bool uncheckOnly, bool removeCategory)
        {
            ICategorized<string> item = categoryItem;
            if (item != null)
            {
                if (removeCategory)
                {
                    if (item.Categories.Contains(categoryName))
                    {
                        item.Categories.Remove(categoryName);
                    }
                }
                else
                {
                    if (item.Categories.Contains(categoryName))
                    {
                        item.Categories.Remove(categoryName);
                    }
                    else
                    {
                        if (!uncheckOnly)
                        {
                            item.Categories.Add(categoryName);
                        }
                    }
                }
            }
        }

        private bool ValidateCategory(string orignalName, string categoryName)
        {
            // Returns false to reject a name. Only the None case and the duplicate case tell the
            // user why.
            if (string.IsNullOrEmpty(categoryName))
            {
                return false;
            }
            // A name equal to the original apart from case is rejected without a message, so that
            // edit leaves the category unchanged. Example: editing "Work" to "work" returns false.
            if (!string.IsNullOrEmpty(orignalName)
                && (string.Compare(categoryName.ToLower(), orignalName.ToLower(), StringComparison.CurrentCultureIgnoreCase) == 0))
            {
                return false;
            }
            // A name matching GlobalStrings.None, ignoring case, is refused with a message.
            if (string.Compare(categoryName.ToLower(), GlobalStrings.None.ToLower(), StringComparison.CurrentCultureIgnoreCase) == 0)
            {
                MessageBox.Show(GlobalStrings.InvalidCategory,
                    GlobalStrings.InvalidCategoryTitle);
                return false;
            }
            // This test uses the list's own Contains, not the case-insensitive comparisons above.
            if (AllCategories.Contains(categoryName))
            {
                MessageBox.Show(GlobalStrings.CategoryAlreadyExists,
                    GlobalStrings.CategoryExistsTitle);
                return false;
            }
            return true;
        }

        private void OnDataChanged()
        {
            // Raised only by add, edit and remove when they changed the list. CategoryListView
            // rebuilds itself on it.
            if (DataChanged != null)
            {
                DataChanged(this, EventArgs.Empty);
            }
        }
        #endregion
    }
}
