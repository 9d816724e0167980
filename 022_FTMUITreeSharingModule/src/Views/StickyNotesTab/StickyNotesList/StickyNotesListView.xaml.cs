/*
 * Code-behind for the sticky notes list: a mouse button event on a row selects that row, and when
 * a row is unselected, any highlighted text in its note text box is cleared.
 */
using FTM.Data.DB;
using FTM.UI.TreeSharingModule.Controls;
using FTM.UI.TreeSharingModule.Helpers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace FTM.UI.TreeSharingModule.Views.StickyNotesTab.StickyNotesList
{
    public partial class StickyNotesListView : UserControl
    {
        public StickyNotesListView()
        {
            InitializeComponent();
        }

        private void EventSetter_OnHandler(object sender, MouseButtonEventArgs e)
        {
            // Selecting the row here lets a click inside its child controls, such as the note box,
            // still select the row.
            if (sender is ListBoxItem item)
            {
                item.IsSelected = true;
            }
        }

        private void ListBoxItem_Unselected(object sender, RoutedEventArgs e)
        {
            // Searches the row's visual tree for the TextBox named "tbNote"; when none is found,
            // nothing changes.
            var textBox = UITreeSearches.FindChild(sender as ListBoxItem, "tbNote", typeof(TextBox)) as TextBox;
            if (textBox != null)
            {
                textBox.SelectionLength = 0;
            }
        }
    }
}
