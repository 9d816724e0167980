/*
 * Backs a dialog where the user picks which person and union fact types to use, storing that
 * ordered choice in the data service's settings, and can define a custom fact type. Each method
 * fetches the data service from the work item on every call, so the work item must be set first.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Microsoft.Practices.ObjectBuilder;

using FTM.Shared;
using FTM.Shared.Interfaces;

using TaldaTor.Shared.Interfaces;

namespace FTM.UI.Common {

    public class PeopleCollectionEditFactsSelectFactsDialogPresenter : Microsoft.Practices.SmartClient.Library.Presenter<IPeopleCollectionEditFactsSelectFactsDialog> {
        public IList<IFactType> GetAllFactTypes() {
            // Only person and union fact types are listed.
            return WorkItem.Services.Get<IDataService>().FactTypes.FindAll(
                FactTypeInfo.Person | FactTypeInfo.Union
                );
        }

        public IFactType GetFactType(FactTypeID id) {
            // Any exception from the lookup is swallowed, so callers get null for an unknown id.
            IFactType ft = null; 
            try { 
                ft = WorkItem.Services.Get<IDataService>().FactTypes.Get(id);
            }
            catch(Exception) {
                // FT moeten altijd bestaan.
            }
            return ft;
        }

        public FTM.Shared.OrderedFactTypesList GetSelectedFacts() {
            // Returns null if the stored setting is not an OrderedFactTypesList.
            return ((WorkItem.Services.Get<IDataService>() as FTM.Data.DataManager).Settings.PeCoFactTypes as FTM.Shared.OrderedFactTypesList);
        }
        public void SaveSelectedFacts(FTM.Shared.OrderedFactTypesList pfs) {
            (WorkItem.Services.Get<IDataService>() as FTM.Data.DataManager).Settings.PeCoFactTypes = pfs;
        }

        public IFactType CreateCustomFact() {
            using (CustomFactDialog dialog = new CustomFactDialog(WorkItem.Services.Get<IDataService>(), null)) {
                // Null is returned when the dialog is cancelled or yields no fact type.
                if (dialog.ShowDialog() == DialogResult.OK) {
                    if (dialog.IFactType != null) {
                        return dialog.IFactType;
                    }
                }
            }
            return null;
        }
        internal bool IsReadOnly() {
            return WorkItem.Services.Get<IDataService>().IsReadOnly;
        }
    }
}
