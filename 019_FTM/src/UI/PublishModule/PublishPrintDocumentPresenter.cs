/*
 * Acts as the presenter for PublishPrintDocument. The composite UI framework injects the view and
 * the work item, while OnViewReady and OnCloseView are empty, so the class's one working action is
 * removing itself from the work item's Items when disposed.
 */
using System;
using System.Collections.Generic;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using FTM.Shared;
using FTM.Shared.Controls;
using FTM.Data.DF;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule
{
    public class PublishPrintDocumentPresenter : IDisposable
    {
        #region Class members
        private PublishPrintDocument _view;
        private WorkItem _workItem;
        #endregion


        #region Class constructors
        #region destructor *********************************************************************

        ~PublishPrintDocumentPresenter()
        {
            // The finalizer passes false, so it skips the work item, which is managed state that
            // may already be finalized.
            Dispose(false);
        }

        #endregion
        #region Dispose ************************************************************************

        public void Dispose()
        {
            Dispose(true);
            // After explicit disposal the finalizer is suppressed, since it would have nothing
            // left to do.
            GC.SuppressFinalize(this);
        }

        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_workItem != null)
                    _workItem.Items.Remove(this);
            }
        }
        #endregion
        #endregion

        #region Events Handling Methods
        #region Ui Events Handlings Methods
        #endregion
        #region Framework Events Handlings Methods
        #endregion
        #endregion

        #region Properties

        public PublishPrintDocument View
        {
            set
            {
                _view = value;
            }
        }

        [ServiceDependency]
        public WorkItem WorkItem
        {
            set
            {
                _workItem = value;
            }
        }

        #endregion
        #region Methods

        public void OnViewReady()
        {

        }


        public void OnCloseView()
        {

        }

     
        #endregion
    }
}
