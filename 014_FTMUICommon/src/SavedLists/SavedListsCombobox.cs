using System.Windows.Controls;
using System.Windows.Data;

namespace FTM.UI.Common
{
    /// <summary>
    /// Drop-down of the saved lists; its DataContext is a SavedListsVM.
    /// </summary>
    public class SavedListsCombobox : ComboBox
    {
        public SavedListsCombobox()
        {
            DisplayMemberPath = nameof(FilterItem.Name);
            SetBinding(ItemsSourceProperty, new Binding(nameof(SavedListsVM.Filters)));
            SetBinding(SelectedItemProperty, new Binding(nameof(SavedListsVM.SelectedFilter)) { Mode = BindingMode.TwoWay });
        }

        /// <summary>
        /// Shown in the look of the WinForms dialog that hosts it.
        /// </summary>
        public bool EnableWinFormStyle { get; set; }

        /// <summary>
        /// Whether the first entry is a button (creating a list) rather than a list.
        /// </summary>
        public bool EnableFirstItemButton { get; set; }
    }
}
