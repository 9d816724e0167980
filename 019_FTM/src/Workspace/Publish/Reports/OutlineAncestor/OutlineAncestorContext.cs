/*
 * Holds the settings for an outline ancestor report. Changing the ancestor or the children option
 * discards the items built so far. Its data-change check answers only from the watcher's person
 * flag. OutlineAncestorItem adds nothing to its base item.
 */
using FTM.BaseWPF.Reports.Document;
using FTM.Reports;
using FTM.UI.PublishModule;
using FTM.UI.PublishModule.ReportsWPF.Common;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.Workspace.Publish.Reports.OutlineAncestor {

    public class OutlineAncestorContext : OutlineCommonContext {
        private PersonID _ancestorID;
        private bool _includeChildren;

        public PersonID AncestorID {
            get => _ancestorID;
            set {
                // Setting the same ID again returns early, so InvalidateItems runs only when the
                // value really changes.
                if(_ancestorID == value) {
                    return;
                }
                _ancestorID = value;
                InvalidateItems();
            }
        }

        public bool IncludeChildren {
            get => _includeChildren;
            set {
                // This works like the AncestorID guard: an unchanged value leaves the existing
                // items in place.
                if(_includeChildren == value) {
                    return;
                }
                _includeChildren = value;
                InvalidateItems();
            }
        }

        public OutlineAncestorContext(IDataService ds) : base(ds) {
        }

        /// <summary>
        /// Only the watcher's HasChangedPerson flag is read here, so other kinds of data change
        /// never make this override return true.
        /// </summary>
        protected override bool CheckDataChangesImpl(IReportDataChangeWatcher dcw) {
            return dcw.HasChangedPerson;
        }
    }

    public class OutlineAncestorItem : OutlineCommonItem {

        internal OutlineAncestorItem(int idx, OutlineAncestorContext ctx) : base(idx, ctx) {
        }

    }
}
