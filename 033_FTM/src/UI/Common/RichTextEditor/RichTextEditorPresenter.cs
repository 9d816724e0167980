/*
 * Presenter for the rich text editor view. It forwards program setting changes published on the
 * event broker to the view, and exposes the data service and its read-only flag.
 */
using System;
using TaldaTor.Shared.Interfaces;
using Microsoft.Practices.CompositeUI.EventBroker;
using FTM.Shared;
using Microsoft.Practices.SmartClient;
using Microsoft.Practices.SmartClient.Library;
using Microsoft.Practices.CompositeUI;

namespace FTM.UI.Common.RichTextEditor
{
    public class RichTextEditorPresenter : Presenter<IRichTextEditor>
    {
        #region  Private Attributes... 

        private IDataService _dbManager;

        #endregion Private Attributes... 

        #region  Public Properties...          

        public IDataService DBManager
        {
            get
            {
                // Falls back to the WorkItem's services when the constructor received null, and
                // caches the result for later reads.
                if (_dbManager == null)
                {
                    _dbManager = WorkItem.Services.Get<IDataService>();
                }
                return _dbManager;
            }
        }

        #endregion Public Properties...         

        #region  Public Methods...  

        /// <summary>
        /// The event broker calls this on the UI thread, so the view can be updated directly.
        /// </summary>
        [EventSubscription("ProgramSettingsChanged", ThreadOption.UserInterface)]
        public void OnProgramSettingsChanged(object sender, EventArgs<ProgramSettingsInfoChanged.SettingsChanged> e)
        {
            View.PreferencesChanged(e.Data);
        }

        #endregion Public Methods... 

        #region  Constructor... 

        public RichTextEditorPresenter([ServiceDependency] IDataService dataManager)
        {
            _dbManager = dataManager;
        }

        #endregion Constructor...

        #region Functions...

        public bool IsReadOnly()
        {
            // Looks the service up again instead of using DBManager, and reports false when none
            // is registered.
            var dataManager = WorkItem.Services.Get<IDataService>();
            return dataManager != null && dataManager.IsReadOnly;
        }

        #endregion Functions...
    }
}
