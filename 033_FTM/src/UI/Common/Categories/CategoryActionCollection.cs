/*
 * Records category adds, deletes and renames in the order they happen, so they can later be
 * reversed on a list of names. Each record method appends one CategoryAction. UndoActions walks
 * the list backwards, because a later action can refer to a name that an earlier one created.
 */
using System;
using System.Collections.Generic;
using ActionType = FTM.Shared.Controls.CategoryViewsWPF.TypesAndDTO.ActionTypes;

namespace FTM.UI.Common.Categories
{
    internal class CategoryAction
    {
        internal ActionType Type
        {
            get;
            set;
        }

        internal string Value
        {
            get;
            set;
        }

        /// <summary>
        /// Set only by EditCategory, where it holds the name before the rename.
        /// </summary>
        internal string Previous
        {
            get;
            set;
        }

        internal CategoryAction()
        {
        }
    }

    internal class CategoryActionCollection : List<CategoryAction>
    {
        #region Constructor

        internal CategoryActionCollection()
        {
        }

        #endregion

        #region Internal Methods
        internal void AddCategory(string categoryName)
        {
            this.Add(new CategoryAction() {Type = ActionType.Add, Value = categoryName});
        }

        internal void RemoveCategory(string categoryName)
        {
            this.Add(new CategoryAction() { Type = ActionType.Delete, Value = categoryName });
        }


        internal void EditCategory(string originalName, string changedName)
        {
            this.Add(new CategoryAction() { Type = ActionType.Rename, Previous = originalName, Value = changedName });
        }

        /// <summary>
        /// Replays actions newest first against categoryList. Adds are removed, removes are added
        /// back once, and edits turn Value back into Previous. Names no longer present are skipped.
        /// </summary>
        internal void UndoActions(IList<string> categoryList)
        {
            // Example: add "A", then rename "A" to "B". Walking back, the rename turns "B" into
            // "A", and then the add removes "A", so the list is as it was before both actions.
            for (int i = this.Count - 1; i >= 0; i--)
            {
                CategoryAction action = this[i];
                if (action.Type == ActionType.Add)
                {
                    categoryList.Remove(action.Value);
                }
                else if (action.Type == ActionType.Delete)
                {
                    if (categoryList.Contains(action.Value) == false)
                    {
                        categoryList.Add(action.Value);
                    }
                }
                else
                {
                    // Any type other than Add or Delete is handled as a rename, and only the first
                    // match of the new name is replaced.
                    int count = categoryList.IndexOf(action.Value);
                    if (count >= 0)
                    {
                        categoryList[count] = action.Previous;
                    }
                }
            }
        }
        #endregion
    }
}
