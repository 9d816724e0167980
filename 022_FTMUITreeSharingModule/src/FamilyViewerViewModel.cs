using System;
using System.Collections.Generic;
using FTM.Data;
using FTM.Data.DB;
using FTM.Shared.ViewModels;
using Microsoft.Practices.CompositeUI;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.TreeSharingModule
{
    /// <summary>
    /// What the family viewer shows: the person it centres on, in the open tree. It tells the
    /// viewer to redraw when a person (by id) or a relationship (any person) of the tree is saved.
    /// </summary>
    public class FamilyViewerViewModel : ViewModelBase, IDisposable
    {
        public FamilyViewerViewModel(WorkItem workItem)
        {
            DataManager = workItem?.Services.Get<IDataService>();
            var nextDb = (DataManager as DataManager)?.NextDB;
            if (nextDb != null)
            {
                nextDb.DbPersonManager.Saved += DbPersonManager_Saved;
                nextDb.DbRelationshipManager.Saved += DbRelationshipManager_Saved;
            }
        }

        public IDataService DataManager { get; }

        public IPerson SelectedPerson { get => Get<IPerson>(); set => Set(value); }

        public event Action<int> InvalidateTreeContainingPerson;

        /// <summary>
        /// Null ids: any person may be concerned.
        /// </summary>
        public event Action<IEnumerable<int>> InvalidateTreeContainingPersons;

        private void DbPersonManager_Saved(object sender, DataEventArgs e)
        {
            if (e.Data != null)
            {
                InvalidateTreeContainingPerson?.Invoke(e.Data.ID);
            }
            else
            {
                InvalidateTreeContainingPersons?.Invoke(null);
            }
        }

        private void DbRelationshipManager_Saved(object sender, DataEventArgs e)
        {
            InvalidateTreeContainingPersons?.Invoke(null);
        }

        public void Dispose()
        {
            var nextDb = (DataManager as DataManager)?.NextDB;
            if (nextDb != null)
            {
                nextDb.DbPersonManager.Saved -= DbPersonManager_Saved;
                nextDb.DbRelationshipManager.Saved -= DbRelationshipManager_Saved;
            }
        }
    }
}
