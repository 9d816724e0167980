/*
 * Presenter behind the places button strip. It turns menu requests into event broker publications
 * or a command, remembers the last place selected elsewhere, and forwards settings changes to its
 * view. Every action is ignored unless the owning work item is Active.
 */
using System;

using FTM.UI.Common;
using ProgramSettingsInfoChanged = FTM.UI.Common.ProgramSettingsInfoChanged;
using FTM.Shared;

using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

using Microsoft.Practices.SmartClient.Library;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.CompositeUI.Utility;

namespace FTM.UI.PlaceModule
{
    public class PlaceButtonPanelPresenter : Presenter<IPlaceButtonPanel>
    {
        /// <summary>
        /// PrintMap reaches subscribers in this work item only, while the two usage report events
        /// are published globally.
        /// </summary>
        [EventPublication("Publish_PrintMap", PublicationScope.WorkItem)]
        public event EventHandler<System.EventArgs> Publish_PrintMap;
        [EventPublication("Publish_PlaceUsageReport", PublicationScope.Global)]
        public event EventHandler<FTM.Shared.EventArgs<IPlace>> Publish_PlaceUsageReport;
        [EventPublication("Publish_Share_PlaceUsageReport", PublicationScope.Global)]
        public event EventHandler<FTM.Shared.EventArgs<Tuple<IPlace, bool>>> Publish_Share_PlaceUsageReport;

        #region Member

        private IDataService _dbManager;
        /// <summary>
        /// Last non-null place received from PlaceSelected; null until one arrives.
        /// </summary>
        private IPlace _place;

        #endregion

        #region Properties

        public IPlace SelectedPlace
        {
            get
            {
                return _place;
            }
        }
        #endregion

        #region Construction and Opening

        public PlaceButtonPanelPresenter(
            [ServiceDependency]
            IDataService dataManager)
        {
            _dbManager = dataManager;            
        }

        internal void PrintPlaceUsage(IPlace place)
        {
            // Requests made while the work item is not Active are dropped without notice.
            if (WorkItemStatus.Active == WorkItem.Status)
            {
                Publish_PlaceUsageReport.Raise(this, new FTM.Shared.EventArgs<IPlace>(place));
            }
        }

        internal void SharePlaceUsage(IPlace place, bool send)
        {
            if (WorkItemStatus.Active == WorkItem.Status)
            {
                // Both values travel in one tuple: the place, or null, and whether to send rather
                // than export.
                Publish_Share_PlaceUsageReport.Raise(this, new FTM.Shared.EventArgs<Tuple<IPlace, bool>>(Tuple.Create(place, send)));
            }
        }

        internal void UploadToFenbera()
        {
            if (WorkItemStatus.Active == WorkItem.Status)
            {
                WorkItem.Commands["UploadToFenbera"].Execute();
            }
        }

        [EventSubscription("PlaceSelected", ThreadOption.UserInterface)]
        public void OnPlaceSelected(object sender, FTM.Shared.EventArgs<IPlace> e)
        {
            IPlace thePlace = e.Data;         
            // A null selection keeps the previous place, so SelectedPlace never returns to null
            // once set.
            if (thePlace != null)
            {
                _place = thePlace;
            }
        }

        [EventSubscription("ProgramSettingsChanged", ThreadOption.UserInterface)]
        public void OnProgramSettingsChanged(object sender, FTM.Shared.EventArgs<ProgramSettingsInfoChanged.SettingsChanged> e)
        {
            // Forwards the flags unchanged; the view decides which ones matter.
            View.PreferencesChanged(e.Data);
        }
        #endregion

        internal void PrintMap()
        {
            if (WorkItemStatus.Active == WorkItem.Status)
            {
                Publish_PrintMap.Raise(this, new System.EventArgs());
            }
        }

        /// <summary>
        /// Reads the read-only state of the injected data service on each call.
        /// </summary>
        internal bool IsReadOnly()
        {
            return _dbManager.IsReadOnly;
        }
    }
}
