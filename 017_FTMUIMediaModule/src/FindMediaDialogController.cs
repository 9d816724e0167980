/*
 * Shows the find-media dialog as a modal window and carries data both ways between WorkItem state
 * and the dialog. Run builds the dialog on its first call and reuses it later. It pushes each
 * state-injected option into the dialog, shows it in the "ModalWindows" workspace, then reads back
 * the selection. SelectedMedia goes to local state, and in pick-image mode the picked images are
 * stored, otherwise the last selected item is.
 */
using System.Collections.Generic;
using Microsoft.Practices.SmartClient.Library;
using Microsoft.Practices.CompositeUI;
using System.Windows.Forms;
using TaldaTor.Shared.Interfaces;


namespace FTM.UI.MediaModule
{
    public class FindMediaDialogController : WorkItemController
    {
    	FindMediaDialog _findDialog;
        
        [State("SelectedMedia")]
        public IList<IMedia> SelectedMedia { get; set; }

        [State("SelectedPerson")]
        public IPerson SelectedPerson { get; set; }

        [State("MediaImagesOnly")]
        public bool ImagesOnly { get; set; }

        [State("FindMediaDialogAddMediaEnabled")]
        public bool AddMediaEnabled { get; set; }

        [State("FindMediaDialogHideTapFiles")]
        public bool HideTapFiles { get; set; }

        [State("FindMediaDialogPickImageMode")]
        public bool PickImageMode { get; set; }

        [State("MediaAllowMultiple")]
        public bool AllowMultiple { get; set; }


        public override void Run()
        {
            // The dialog instance survives across runs, so every option below is reassigned on
            // each call and nothing from the previous run carries over.
            if (_findDialog == null)
            {
                _findDialog = WorkItem.Items.AddNew<FindMediaDialog>();
                _findDialog.Dock = DockStyle.Fill;
            }
            _findDialog.SelectedMedia = SelectedMedia;
            _findDialog.SelectedPerson = SelectedPerson;
            _findDialog.ImagesOnly = ImagesOnly;
            _findDialog.AddMediaEnabled = AddMediaEnabled;
            _findDialog.HideTapFiles = HideTapFiles;
            _findDialog.PickImageMode = PickImageMode;
            _findDialog.Multiselect = AllowMultiple;

			WorkItem.Workspaces["ModalWindows"].Show(_findDialog);
			WorkItem.State["SelectedMedia"] = _findDialog.SelectedMedia;
            if (PickImageMode)
            {
                WorkItem.State["FindMediaDialogPickedImages"] = _findDialog.PickedImages;
            }
            else
            {
                if (_findDialog.SelectedMedia != null)
                {
                    // With three selected items the one at index 2 becomes LastMediaLinked in root
                    // state, and an empty list stores null; a null list leaves the old value
                    // untouched.
                    WorkItem.RootWorkItem.State["LastMediaLinked"] = _findDialog.SelectedMedia.Count > 0
                        ? _findDialog.SelectedMedia[_findDialog.SelectedMedia.Count - 1]
                        : null;
                }
            }
        }
  }
}
