/*
 * Presenter for the Soundex calculator dialog that holds the view and work item and looks up a
 * surname by running a person-finder dialog. CompositeUI injects WorkItem through the
 * ServiceDependency attribute, and it must be set before GetPersonName is called.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.SmartClient.Library;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.Common
{
    public class SoundexCalculatorDialogPresenter : IDisposable
    {
        #region Destructor

        ~SoundexCalculatorDialogPresenter()
        {
            this.Dispose(false);
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Only explicit disposal removes the presenter from its work item; the finalizer path
            // does nothing.
            if (disposing)
            {
                if (this._workItem != null)
                {
                    this._workItem.Items.Remove(this);
                }
            }
        }

        #endregion

        #region Public Properties

        public ISoundexCalculatorDialog View
        {
            set { this._view = value; }
        }

        [ServiceDependency]
        public WorkItem WorkItem
        {
            set { this._workItem = value; }
        }

        #endregion

        #region Private Members
        ISoundexCalculatorDialog _view;
        WorkItem _workItem;
        #endregion

        #region Private Methods

        internal string GetPersonName()
        {
            // Each call adds a new child work item under the active one. The registered activation
            // service must be a WorkItemActivationService, otherwise the cast yields null.
            ControlledWorkItem<FindPersonDialogController> fpdc = (_workItem.Services.Get<IWorkItemActivationService>(true) as WorkItemActivationService).ActiveWorkItem.WorkItems.AddNew<ControlledWorkItem<FindPersonDialogController>>();

            fpdc.Run();
            IPerson person = fpdc.Controller.Person;
            // Returns null when no person was chosen or the person has no family name.
            if (person != null && person.Name.FamilyName != null)
                return person.Name.FamilyName.ToString();

            return null;
        }
        #endregion
    }
}
