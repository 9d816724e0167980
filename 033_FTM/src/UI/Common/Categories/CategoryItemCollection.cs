/*
 * Holds the items whose categories are being edited, and snapshots each item's categories when it
 * is added so RestoreCategories can put them back later. ToMediaList and ToTaskList pull out the
 * wrapped objects by type.
 */
using System;
using System.Collections.Generic;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.Common.Categories
{
    public class CategoryItemCollection : List<CategoryItem>
    {
        /// <summary>
        /// Keyed by item instance. The values are copies, so later edits to an item's list do not
        /// change them.
        /// </summary>
        private Dictionary<CategoryItem, IList<string>> originalCategories;

        #region Constructor

        internal CategoryItemCollection() : base()
        {
            originalCategories = new Dictionary<CategoryItem, IList<string>>();
        }

        #endregion

        #region Internal Methods

        internal void AddMedia(IMedia media)
        {
            AddItem(new CategoryItem(media));
        }

        internal void AddTask(ITask task)
        {
            // Tasks get a TaskItem so that they display by their text.
            AddItem(new TaskItem(task));
        }

        internal void AddItem(CategoryItem item)
        {
            this.Add(item);
            // Each instance can be added only once, because Dictionary.Add throws
            // ArgumentException for a repeated key.
            originalCategories.Add(item, item.Categories != null ? new List<string>(item.Categories) : null);
        }

        internal void RestoreCategories()
        {
            foreach (CategoryItem item in this)
            {
                if (originalCategories.ContainsKey(item))
                {//restore it's category
                    item.Categories.Clear();
                    foreach (string category in originalCategories[item])
                    {
                        // A failing Add is ignored so that the remaining categories are still
                        // restored.
                        try
                        {
                            item.Categories.Add(category);
                        }
                        catch { }
                    }
                }
            }
        }

        internal IList<IMedia> ToMediaList()
        {
            IList<IMedia> embeddedMediaList = new List<IMedia>(this.Count);
            foreach (CategoryItem item in this)
            {
                // A TaskItem's Item is the ITask itself, so tasks go to ToTaskList and not here.
                if (item.Item is IMedia)
                    embeddedMediaList.Add(item.Item as IMedia);
            }
            return embeddedMediaList;
        }

        internal IList<ITask> ToTaskList()
        {
            IList<ITask> taskList = new List<ITask>(this.Count);
            foreach (CategoryItem item in this)
            {
                if (item.Item is ITask)
                    taskList.Add(item.Item as ITask);
            }
            return taskList;
        }

        #endregion
    }
}
