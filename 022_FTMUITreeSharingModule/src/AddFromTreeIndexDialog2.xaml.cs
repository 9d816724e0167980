/*
 * Forwards the family circle slider's drag start and drag completion events from this window to
 * its view model.
 */
using System.Windows;
using System.Windows.Controls.Primitives;

namespace FTM.UI.TreeSharingModule
{
    /// <summary>
    /// Interaction logic for AddFromTreeIndexDialog2.xaml
    /// </summary>
    public partial class AddFromTreeIndexDialog2 : Window
    {
        public AddFromTreeIndexDialog2()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Does nothing when DataContext is null or not an AddFromTreeIndexDialogViewModel2,
        /// because the as cast yields null and the ?. call is skipped.
        /// </summary>
        public void FamilyCircleSlider_DragStarted(object sender, DragStartedEventArgs e)
        {
            (DataContext as AddFromTreeIndexDialogViewModel2)?.FamilyCircleSlider_DragStarted(sender, e);
        }
        public void FamilyCircleSlider_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            (DataContext as AddFromTreeIndexDialogViewModel2)?.FamilyCircleSlider_DragCompleted(sender, e);
        }

    }
}
