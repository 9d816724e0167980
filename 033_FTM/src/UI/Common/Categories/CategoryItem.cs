/*
 * Wraps a media or task object so it can be categorized and listed. Categories reads through to
 * the wrapped object's own list, so edits made here change that object directly.
 */
using System.Collections.Generic;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.Common.Categories
{
    public class CategoryItem : ICategorized<string>
    {
        #region Constructor

        internal CategoryItem(object item)
        {
            this.Item = item;
        }
        #endregion

        #region Overrides

        public override string ToString()
        {
            if (this.Item != null)
            {
                return this.Item.ToString();
            }

            return base.ToString();
        }

        #endregion

        #region ICategorized

        public IList<string> Categories
        {
            // Item must implement ICategorized<string> for this to return its list.
            get { return (this.Item as ICategorized<string>).Categories; }
        }

        public object Item
        {
            get;
            private set;
        }

        #endregion
    }
}
