/*
 * WPF host for the WinForms notes editor that refreshes the displayed note whenever the view model
 * is replaced or its Media property changes.
 */
using System.ComponentModel;
using FTM.Shared.Controls.WPFUtils;

namespace FTM.Shared.Controls.NotesEditor
{
    public class NoteEditorWpfWrapper : WinFormsControlWrapper<FTM.UI.Common.NotesEditor, NoteEditorVM>
    {
        public NoteEditorWpfWrapper() : base()
        {
        }

        protected override void OnViewModelChanged(NoteEditorVM oldVm, NoteEditorVM newVm)
        {
            if (oldVm != null)
            {
                // Unsubscribing stops a replaced view model from triggering refreshes.
                oldVm.PropertyChanged -= OnPropertyChanged;
            }

            if (newVm != null)
            {
                newVm.PropertyChanged += OnPropertyChanged;
            }

            // Uses the current ViewModel rather than newVm, and is skipped when it is null.
            ViewModel?.DisplayNote();
        }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ViewModel.Media))
            {
                ViewModel?.DisplayNote();
            }
        }
    }
}
