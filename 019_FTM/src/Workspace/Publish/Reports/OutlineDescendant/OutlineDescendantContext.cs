/*
 * Holds the settings for an outline descendant report. Setting DescendantID to a different person
 * discards the items built so far. The data-change check looks only at changed people.
 * OutlineDescendantItem adds nothing to its base item.
 */
using FTM.BaseWPF.Reports.Document;
using FTM.Reports;
using FTM.UI.PublishModule;
using FTM.UI.PublishModule.ReportsWPF.Common;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.Workspace.Publish.Reports.OutlineDescendant {

    public class OutlineDescendantContext : OutlineCommonContext {
        private PersonID _descendantID;

        public PersonID DescendantID {
            get => _descendantID;
            set {
                // Reassigning the current ID returns early. A null ID is a valid value and turns
                // off the line-of-descent filter in OutlineDescendantSource.
                if(_descendantID == value) {
                    return;
                }
                _descendantID = value;
                InvalidateItems();
            }
        }

        public OutlineDescendantContext(IDataService ds) : base(ds) {
        }

        protected override bool CheckDataChangesImpl(IReportDataChangeWatcher dcw) {
            return dcw.HasChangedPerson;
        }
    }

    public class OutlineDescendantItem : OutlineCommonItem {

        internal OutlineDescendantItem(int idx, OutlineDescendantContext ctx) : base(idx, ctx) {
        }

    }
}
