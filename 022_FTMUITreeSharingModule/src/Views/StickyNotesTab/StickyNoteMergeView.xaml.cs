/*
 * When a StickyNotesTabViewModel becomes the DataContext, puts a ResearchNotesView inside
 * NotesHost and keeps the view's Record in step with the view model's Record. It also gives the
 * view model the view's InsertText as InsertNoteAction, so the view model can push text into the
 * notes editor.
 */
using FTM.Research;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace FTM.UI.TreeSharingModule.Views.StickyNotesTab
{
    /// <summary>
    /// Interaction logic for StickyNoteMergeView.xaml
    /// </summary>
    public partial class StickyNoteMergeView : UserControl
    {
        /// <summary>
        /// Key for the notes view in the work item's Items, so a later DataContext change reuses
        /// the stored instance instead of adding another.
        /// </summary>
        const string ResearchNotesViewID = "SNMerge_ResearchNotesView";
        private ResearchNotesView _notesView;

        public StickyNoteMergeView()
        {
            InitializeComponent();
        }

        private void StickyNoteMergeView_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var vm = DataContext as StickyNotesTabViewModel;
            if (vm != null)
            {
                _notesView = vm.WorkItem.Items.Get<ResearchNotesView>(ResearchNotesViewID) 
                    ?? vm.WorkItem.Items.AddNew<ResearchNotesView>(ResearchNotesViewID);

                _notesView.CreateControl();

                // A null Record is not assigned here; Vm_PropertyChanged supplies the Record once
                // the view model sets it.
                if (vm.Record != null)
                {
                    _notesView.Record = vm.Record;
                }

                NotesHost.Child = _notesView;

                vm.PropertyChanged += Vm_PropertyChanged;

                vm.InsertNoteAction = _notesView.InsertText;
            }
        }

        private void Vm_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Matches the property by its string name, so renaming Record on the view model breaks
            // this update.
            if (e.PropertyName == "Record")
            {
                var vm = DataContext as StickyNotesTabViewModel;
                if (vm != null && vm.Record != null)
                {
                    _notesView.Record = vm.Record;
                }
            }
        }


    }
}
