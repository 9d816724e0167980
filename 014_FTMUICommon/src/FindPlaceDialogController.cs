/*
 * Runs a modal place picker. The controller creates one dialog, seeds it with the current place
 * and title, and shows it in the ModalWindows workspace. On OK it copies the chosen place back; on
 * any other result it clears Place. Callers set Place and Title before Run and read Place
 * afterwards, because Run ends by terminating the work item.
 */
using System.Windows.Forms;
using FTM.Shared;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Collections;
using Microsoft.Practices.SmartClient.Library;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.Common
{
	public class FindPlaceDialogController : WorkItemController
	{
        IPlace _Place;
        

        public IPlace Place
        {
            get {
                return _Place;
            }
            set {
                _Place = value;
            }

        }
       
        FindPlaceDialog _FindPlaceDialog;
        string _title = "";

        public string Title { 
            get{ 
                return _title; 
            } 
            set{
                _title = value;
            }
        }
        
        public override void Run()
		{
            if (_FindPlaceDialog == null)
            {
                // The dialog is created only on the first Run, and the field keeps it so later
                // runs reuse it.
                _FindPlaceDialog = WorkItem.Items.AddNew<FindPlaceDialog>();
                _FindPlaceDialog.Dock = DockStyle.Fill;
            }

            _FindPlaceDialog.PlaceSelected = _Place;
            _FindPlaceDialog.TitleText = _title;                       
            WorkItem.Workspaces["ModalWindows"].Show(_FindPlaceDialog);
            
            // The result is read as soon as Show returns, so this relies on the workspace showing
            // the dialog modally. The button result is held by the hosting Form, not by the
            // control.
            if (DialogResult.OK == (_FindPlaceDialog.Parent as Form).DialogResult)
            {
                _Place = _FindPlaceDialog.PlaceSelected;
            }
            else
            {
                _Place = null;
            }

			WorkItem.Terminate();
		}

       
	}
}
