/*
 * View model that hosts a WinForms notes editor for the currently selected image media and records
 * whether its notes were edited. InitView creates the editor in the work item and routes its
 * create, update, delete and touch events to one handler that sets IsNoteChanged. MediaSelected
 * events set Media, and MediaNoteChanged events redisplay the notes. DisplayNote sets
 * _isDisplayInit while it loads the view, so editor events raised during loading don't count as
 * edits.
 */
using System;
using System.Linq;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using TaldaTor.Shared.Interfaces;
using FTM.Shared.Controls.WPFUtils;
using FTM.UI.Common;

namespace FTM.Shared.Controls.NotesEditor
{
    public class NoteEditorVM : WinFormsViewModelBase<FTM.UI.Common.NotesEditor>
    {
        private readonly WorkItem _workItem;
        private readonly IDataService _dataService;
        /// <summary>
        /// True only for the duration of DisplayNote(INoteContainer).
        /// </summary>
        private bool _isDisplayInit;

        public IMedia Media
        {
            get => Get<IMedia>();
            set => Set(value);
        }

        public bool IsNoteChanged
        {
            get => Get<bool>();
            set => Set(value);
        }

        /// <summary>
        /// False when no IDataService was registered in the work item.
        /// </summary>
        public bool IsReadOnly => _dataService != null && _dataService.IsReadOnly;

        public NoteEditorVM([ServiceDependency] WorkItem workItem) : base()
        {
            _workItem = workItem;
            // Resolved once, at construction.
            _dataService = _workItem.Services.Get<IDataService>();
        }

        public override FTM.UI.Common.NotesEditor InitView()
        {
            var editorUi = _workItem.Items.AddNew<FTM.UI.Common.NotesEditor>();
            if (editorUi != null)
            {
                editorUi.NoteCreated += EditorOnNoteChanged;
                editorUi.NoteUpdated += EditorOnNoteChanged;
                editorUi.NoteDeleted += EditorOnNoteChanged;
                editorUi.NoteTouched += EditorOnNoteChanged;

                // With AutoSave off, edits are written only when Save is called.
                editorUi.AutoSave = false;
                editorUi.Dock = System.Windows.Forms.DockStyle.Fill;
                editorUi.InitNotesEditor(NoteOwner.Media);
            }

            return editorUi;
        }

        private void EditorOnNoteChanged(object sender, EventArgs<INote> e)
        {
            // Events raised while notes are being loaded into the view are ignored.
            if (_isDisplayInit)
            {
                return;
            }

            IsNoteChanged = true;
        }

        private void DisplayNote(INoteContainer noteContainer)
        {
            _isDisplayInit = true;
            View.DisplayNote(noteContainer);
            View.ResizeMe();
            _isDisplayInit = false;
        }

        [EventSubscription("MediaSelected", ThreadOption.UserInterface)]
        public void OnMediaSelected(object sender, MediaEventArgs args)
        {
            if (args.HasMedia)
            {
                // Takes the first image file. Media becomes null when the selection has none; when
                // HasMedia is false, Media is left as it was.
                Media = args.Media.FirstOrDefault(a=>a.FileType == FileTypeEnum.Image);
            }
        }

        [EventSubscription("MediaNoteChanged", ThreadOption.UserInterface)]
        public void OnMediaNoteChanged(object sender, EventArgs<INote> e)
        {
            if (e.Data != null)
            {
                DisplayNote();
            }
        }

        public void DisplayNote()
        {
            // Media that isn't an INoteContainer is passed on as null.
            DisplayNote(Media as INoteContainer);
        }

        public void Save()
        {
            View.Save();
        }
        
    }
}
