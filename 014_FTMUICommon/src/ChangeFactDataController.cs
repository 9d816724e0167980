/*
 * Shows the change-fact-data dialog as a modal window for one work item. Callers first pick either
 * a single fact with its person (SetFact) or a fact type (SetFactType), then call Run. Run may
 * offer a database backup, creates the dialog once and reuses it, and loads it with the chosen
 * fact, the chosen type, or birth facts when neither was set. It then shows the dialog and
 * terminates the work item.
 */
using System.Windows.Forms;
using FTM.Shared;
using FTM.UI.Common.Properties;
using Microsoft.Practices.CompositeUI.UIElements;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.Common {
	public class ChangeFactDataController : Microsoft.Practices.SmartClient.Library.WorkItemController {
		private string _title="";

		private ChangeFactData _dialog;
		private IPerson _selectedPerson;
		private IFact _selectedFact;
		private IFactType _factType;

		public ChangeFactData View {
			get { return _dialog; }
		}
		public string Title {
			get { return _title; }
			set { _title = value; }
		}
		public void SetFact( IFact fact, IPerson person ) {
			_selectedFact = fact;
			_selectedPerson = person;
		}
		public void SetFactType( IFactType factType ) {
			// Clearing the fact means Run loads every fact of this type rather than a single fact
			// picked earlier.
			_selectedFact = null;
			_factType = factType;
		}

		public override void Run() {
			if( FTM.Shared.Settings.Default.ShowBackupWarningDialog ) {
				using( BackupWarningDialog backupWarningForm = new BackupWarningDialog( false ) ) {
					// Only a Yes answer runs the backup command; any other answer goes on without
					// a backup.
					if( DialogResult.Yes == backupWarningForm.ShowDialog() ) {
						WorkItem.Commands["BackupFtmDatabase"].Execute();
					}
				}
			}
			if( _dialog == null ) {
				_dialog = WorkItem.Items.AddNew<ChangeFactData>();
				_dialog.Dock = DockStyle.Fill;
			}
			if( _selectedFact != null ) {
				_dialog.LoadFact( _selectedFact, _selectedPerson );
			}
			else if( _factType != null ) {
				_dialog.LoadFacts( _factType );
			}
			else {
				_dialog.LoadFacts( FactTypeID.Birth );
			}
			WorkItem.Workspaces["ModalWindows"].Show( _dialog );
			WorkItem.Terminate();
		}

	}
}
