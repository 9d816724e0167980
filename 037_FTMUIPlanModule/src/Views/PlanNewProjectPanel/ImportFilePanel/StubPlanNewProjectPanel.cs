/*
 * An IPlanNewProjectPanel that does nothing. Both property setters discard their values, and every
 * method returns without doing anything. As a Windows Forms Control, it is attached at
 * construction to the first form in Application.OpenForms.
 */
using System;
using System.Runtime.CompilerServices;

namespace FTM.UI.PlanModule.Views.PlanNewProjectPanel.ImportFilePanel
{
    using FTM.Connectivity;
    using FTM.Shared;
    using FTM.UI.Common;
    using FTM.UI.Extra;
    using FTM.UI.PlanModule.BaseView;
    using System.Windows.Forms;

    // Created temporaryly instead real PlanProjectSummaryPresenter, waiting for its lazy initialization
    // to retrieve its link to PlanNewProjectPanel

    /// <seealso cref="FTM.UI.PlanModule.Views.PlanNewProjectPanel.INewProjectPanel" />
    internal class StubPlanNewProjectPanel : System.Windows.Forms.Control, IPlanNewProjectPanel
    {
        #region Constructors

        public StubPlanNewProjectPanel()
        {
            // At least one form must be open, because indexing an empty OpenForms collection
            // throws. Setting Parent adds this control to that form's Controls collection.
            Parent = System.Windows.Forms.Application.OpenForms[0];
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Write-only properties whose values are discarded, so reading them back is not possible.
        /// </summary>
        public string TreeName { set { } }
        public string PersonId { set { } }

        #endregion Properties

        #region Methods

        /// <summary>
        /// This method and all those below ignore their arguments and have no effect, so callers
        /// may invoke them in any order.
        /// </summary>
        public void ClearForms()
        {
        }

        public void ConnectionStateChanged(ConnectionState cs)
        {
        }

        public void DownloadFromFenbera()
        {
        }

        public void FtmDatabaseClosed()
        {
        }

        public void FtmDatabaseOpened()
        {
        }

        public void HandleSyncComplete(EventArgs<FtmSyncState> args)
        {
        }

        public void LoginStateChanged(bool isUserLoggedIn)
        {
        }

        public void MRUChanged()
        {
        }

        public void OpenCloudSyncView()
        {
        }

        public void OpenDownloadView()
        {
        }

        public void OpenFamilySearchView()
        {
        }

        public void OpenGedzView()
        {
        }

        public void OpenImportView(bool launchBrowse)
        {
        }

        public void OpenImportView(string filename)
        {
        }

        public void OpenNewTreeView()
        {
        }

        public void PreferencesChanged(ProgramSettingsInfoChanged.SettingsChanged info)
        {
        }

        #endregion Methods
    }
}
