/*
 * Presenter for the master facts view: it reads and deletes fact types and facts through the
 * injected data service and publishes global events so other parts of the application can react to
 * changes. Fact change notifications are forwarded only when the changed fact concerns the person
 * stored under "SelectedPerson" in the root work item's state. Editing fact data runs a child work
 * item, reactivates the previously active work item, and then requests a global refresh if any
 * records changed.
 */
using System;
using System.Collections.Generic;

using System.Collections;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using Microsoft.Practices.CompositeUI.UIElements;
using Microsoft.Practices.SmartClient.Library;
using FTM.Shared;
using FTM.UI.Common;

namespace FTM.UI.Common
{
    public class MasterFactsViewPresenter : Presenter<IMasterFactsView>
    {
        /// <summary>
        /// Supplied by the constructor through the ServiceDependency attribute and exposed
        /// unchanged by DataManager, so the field and the property refer to the same service.
        /// </summary>
        private IDataService _dbManager;

        public MasterFactsViewPresenter([ServiceDependency]IDataService dataManager)
        {
            _dbManager = dataManager;
            
        }

        public IDataService DataManager
        {
            get { return _dbManager; }
        }

        internal IList<IFactType> GetFactTypes()
        {
            return _dbManager.FactTypes.FindAll(FactTypeInfo.All);
        }

        internal IList<IFact> GetFacts(FactTypeID factTypeID)
        {
            return DataManager.Facts.FindAll(factTypeID);
        }

        internal void DeleteFactType(IFactType factType)
        {
            DataManager.FactTypes.Delete(factType);
        }

        /// <summary>
        /// Event fired when a FactType is created, changed, or deleted
        /// </summary>
        [EventPublication("FactTypeChanged", PublicationScope.Global)]
        public event EventHandler<EventArgs<IFactType>> FactTypeChanged;

        /// <summary>
        /// Event fired when a FactType is deleted
        /// </summary>
        [EventPublication("FactTypeDeleted", PublicationScope.Global)]
        public event EventHandler<EventArgs<IFactType>> FactTypeDeleted;
        /// <summary>
        /// Event fired to ask for global refresh after a fact Type change
        /// </summary>
        [EventPublication("GlobalRefresh", PublicationScope.Global)]
        public event EventHandler<EventArgs> GlobalRefresh;

        /// <summary>
        /// Each Send method checks for subscribers first, so publishing with nobody listening does
        /// nothing.
        /// </summary>
        internal void SendFactTypeChanged(EventArgs<IFactType> e)
        {
            if (FactTypeChanged != null)
            {
                FactTypeChanged(this, e);
            }
        }
        internal void SendFactTypeDeleted(EventArgs<IFactType> e)
        {
            if (FactTypeDeleted != null)
            {
                FactTypeDeleted(this, e);
            }
        }

        internal void SendGlobalRefresh()
        {
            if (GlobalRefresh != null)
            {
                GlobalRefresh(this, new EventArgs());
            }
        }

        /// <summary>
        /// Event fired when a Fact that may affect the current Person is created, changed, or deleted
        /// </summary>
        [EventPublication("FactChanged", PublicationScope.Global)]
        public event EventHandler<EventArgs<IFact>> FactChanged;

        /// <summary>
        /// Returns without publishing when no one subscribes or when the event carries no fact.
        /// </summary>
        internal void OnFactChanged(EventArgs<IFact> e)
        {
            if (FactChanged != null)
            {
                IFact f = e.Data;
                if (f != null)
                {
                    IPerson owner = (f as IOwned).Owner as IPerson;
                    IRelationship owningRelationship = (f as IOwned).Owner as IRelationship;
                    // Person owners are matched by ID; returning here keeps the event from being
                    // raised a second time by the relationship check below.
                    if (owner != null && SelectedPerson != null && SelectedPerson.ID == owner.ID)
                    {
                        FactChanged(this, e);
                        return;
                    }
                    if (owningRelationship != null && SelectedPerson != null)
                    {
                        // A relationship-owned fact is forwarded when the selected person is
                        // either side, compared with Equals rather than by ID.
                        if (this.SelectedPerson.Equals(owningRelationship.Primary) || this.SelectedPerson.Equals(owningRelationship.Secondary))
                        {
                            FactChanged(this, e);
                        }
                    }
                }
            }
        }

        internal void EditFactData(IFactType ft)
        {
            // The active work item is captured before the child is created so it can be
            // reactivated once the editor finishes.
            WorkItem currWI = (this.WorkItem.Services.Get<IWorkItemActivationService>() as WorkItemActivationService).ActiveWorkItem;
            ControlledWorkItem<ChangeFactDataController> changeFactWI = this.WorkItem.WorkItems.AddNew<ControlledWorkItem<ChangeFactDataController>>();
            changeFactWI.Controller.SetFactType(ft);
            changeFactWI.Run();
            currWI.Activate();
            // For example, RecordsChanged of 0 sends no refresh, while 3 sends one GlobalRefresh.
            if (changeFactWI.Controller.View.RecordsChanged > 0)
            {
                this.SendGlobalRefresh();
            }
        }

        public IPerson SelectedPerson
        {
            get
            {
                // Returns null when the root state holds no IPerson; otherwise the person is
                // looked up again through the data service by its ID, cast to int.
                IPerson selected = this.WorkItem.RootWorkItem.State["SelectedPerson"] as IPerson;
                if (selected == null)
                {
                    return null;
                }
                return this.WorkItem.Services.Get<IDataService>().People.Get((int)selected.ID);
            }
        }
    }
}
