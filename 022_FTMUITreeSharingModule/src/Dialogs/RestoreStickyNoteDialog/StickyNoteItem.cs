namespace FTM.UI.TreeSharingModule.Dialogs.RestoreStickyNoteDialog
{
    using FTM.Data;
    using FTM.Shared.ViewModels;
    using TaldaTor.Shared;

    /// <summary>
    /// One deleted sticky note of the restore dialog's list, and whether it is chosen.
    /// </summary>
    class StickyNoteItem : ViewModelBase
    {
        public StickyNoteItem(IStickyNote stickyNote, DataManager dataManager)
        {
            StickyNote = stickyNote;
        }

        public IStickyNote StickyNote { get; }

        public bool IsSelected
        {
            get => Get<bool>();
            set => Set(value);
        }
    }
}
