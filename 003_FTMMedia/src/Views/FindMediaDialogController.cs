/*
 * Runs a find-media dialog as a modal window. Values injected from work item state are copied onto
 * one dialog instance kept by the controller, the dialog is shown in the "ModalWindows" workspace,
 * and any selection left on it afterwards is written back to state for the caller.
 */
using Microsoft.Practices.CompositeUI;
using TaldaTor.Shared.Interfaces;

namespace FTM.Media.Views
{
    public class FindMediaDialogController : Microsoft.Practices.SmartClient.Library.WorkItemController
    {
        private FindMediaDialog _findDialog;
        [State("SelectedMedia")]
        public System.Collections.Generic.IList<IMedia> SelectedMedia { set; get; }
        [State("SelectedPerson")]
        public IPerson SelectedPerson { set; get; }
        [State("MediaImagesOnly")]
        public bool ImagesOnly { set; get; }
        [State("MediaAllowMultiple")]
        public bool AllowMultiple { set; get; }

        public override void Run()
        {
            if (_findDialog == null)
            {
                // The dialog is created and registered with the work item only on the first Run;
                // later runs reuse it and overwrite its inputs below.
                _findDialog = WorkItem.Items.AddNew<FindMediaDialog>();
                _findDialog.Dock = System.Windows.Forms.DockStyle.Fill;
            }
            _findDialog.SelectedMedia = SelectedMedia;
            _findDialog.SelectedPerson = SelectedPerson;
            _findDialog.ImagesOnly = ImagesOnly;
            _findDialog.Multiselect = AllowMultiple;
            WorkItem.Workspaces["ModalWindows"].Show(_findDialog);
            // A null selection leaves both state entries untouched. With three items selected,
            // LastMediaLinked gets the third; an empty list stores null there.
            if (_findDialog.SelectedMedia != null)
            {
                // return it in the default SelectedMedia state
                WorkItem.State["SelectedMedia"] = _findDialog.SelectedMedia;
                // also return it in LastMediaLinked state to support multi-link
                WorkItem.RootWorkItem.State["LastMediaLinked"] = _findDialog.SelectedMedia.Count > 0
                    ? _findDialog.SelectedMedia[_findDialog.SelectedMedia.Count - 1]
                    : null;
            }
        }
    }
}
