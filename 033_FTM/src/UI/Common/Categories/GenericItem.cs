/*
 * A plain categorized item with just a name and its own category list, for entries that are
 * neither media nor tasks. ChangeCategory edits it without any data command.
 */
using System.Collections.Generic;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.Common.Categories
{
    class GenericItem : ICategorized<string>
    {
        #region Constructor

        internal GenericItem() {
            Categories = new List<string>();
        }
        #endregion

        #region Overrides

        public override string ToString()
        {
            if (!string.IsNullOrEmpty(Name))
            {
                return Name;
            }
            return string.Empty;
        }

        #endregion

        #region ICategorized

        public string Name { get; set; }

        public IList<string> Categories { get; set; }

        #endregion
    }
}
