/*
 * Code-behind for the tree index dialog: it applies an initial sort keyed by GlobalStrings.New to
 * the list, hides the window icon once the native window exists, and turns a double-click on a
 * list row into the view model's include command.
 */
using System.Windows.Controls;
using System.Windows.Input;
using FTM.UI.Common.TreeVaultInviteGuest.Behavior;
using FTM.UI.Extensions;

namespace FTM.UI.TreeSharingModule
{
    /// <summary>
    /// Interaction logic for TreeIndexDialog.xaml
    /// </summary>
    public partial class TreeIndexDialog 
    {
        public TreeIndexDialog()
        {
            InitializeComponent();

            GridViewSort.ApplySort(ListView, FTM.Shared.GlobalStrings.New, false);
        }  

        protected override void OnSourceInitialized(System.EventArgs e)
        {
            base.OnSourceInitialized(e);
            WindowCustomizer.WindowHelper.HideIcon(this);
        }

        private void ListView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (e.OriginalSource is System.Windows.UIElement source)
            {
                var item = source.FindParent<ListViewItem>();
                if(item != null)
                {
                    // Only a row that is already selected counts, and the view model's selection
                    // is set to that row's person first so IncludeCommand acts on it.
                    if (DataContext is TreeIndexDialogViewModel vm 
                        && item.IsSelected)
                    {
                        if(vm.SelectedPerson != item.DataContext)
                        {
                            vm.SelectedPerson = (TreePersonViewModel)item.DataContext;
                        }
                        
                        vm.IncludeCommand.Execute(null);
                    }
                }               
            }
        }
    }
}
