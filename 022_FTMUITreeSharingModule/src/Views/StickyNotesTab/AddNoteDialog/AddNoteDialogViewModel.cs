using System;
using System.Windows.Input;
using FTM.Shared;
using FTM.Shared.ViewModels;
using FTM.UI.TreeSharingModule.Controls.SelectIndividualControl;
using Microsoft.Practices.CompositeUI;
using TaldaTor.Shared.Data;

namespace FTM.UI.TreeSharingModule.Views.StickyNotesTab
{
    /// <summary>
    /// The add-note dialog's data: the person the note goes to, the note (RTF, shown as its text)
    /// and whether it is private. OK needs a person.
    /// </summary>
    public class AddNoteDialogViewModel : ViewModelBase, IDialogViewModel, IDisposable
    {
        public AddNoteDialogViewModel(WorkItem workItem)
        {
            SelectIndividualViewModel = new SelectIndividualControlViewModel(workItem);
        }

        public SelectIndividualControlViewModel SelectIndividualViewModel { get; }

        /// <summary>
        /// The note as given (RTF or plain text); editing its text in the dialog makes it plain text.
        /// </summary>
        public string Note
        {
            get => Get<string>();
            set
            {
                Set(value);
                RaisePropertyChanged(nameof(NoteText));
            }
        }

        public string NoteText
        {
            get => RtfUtils.StringIsRtf(Note) ? RtfUtils.RtfToText(Note, false) : Note;
            set
            {
                if (value != NoteText)
                    Note = value;
            }
        }

        public bool IsPrivate
        {
            get => Get<bool>();
            set => Set(value);
        }

        public ICommand OkCommand => Get<ICommand>() ?? CreateCommand(() => CloseRequest?.Invoke(this, true),
            () => SelectIndividualViewModel.Person != null);

        public ICommand CancelCommand => Get<ICommand>() ?? CreateCommand(() => CloseRequest?.Invoke(this, false));

        public IntPtr OwnerHandle { get; set; }
        public IntPtr Handle { get; set; }

        public event EventHandler<bool?> CloseRequest;
        public event EventHandler<Action> InvokeInUIThreadRequest;

        public void OnDialogShown()
        {
        }

        public void OnDialogClosed()
        {
        }

        public void Dispose()
        {
        }
    }
}
