/*
 * Holds the parentage report settings: the base persons-report context plus one flag,
 * TestProperty. Setting the flag to a new value calls InvalidateItems, and setting the same value
 * does nothing.
 */
using FTM.BaseWPF.Reports.Document;
using FTM.Data.Kinship;
using FTM.Reports;
using FTM.Shared.PersonFormatUtilities;
using FTM.UI.PublishModule.ReportsWPF;
using FTM.UI.PublishModule.Utilities;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.Workspace.Publish.Reports.Parentage {
    public class ParentageContext : BasePersonsReportContext {
        private bool _testProperty;

        public bool TestProperty {
            get => _testProperty;
            set {
                if(_testProperty == value) {
                    return;
                }
                _testProperty = value;
                InvalidateItems();
            }
        }

        public ParentageContext(IDataService ds) : base(ds) {
        }
        
    }
}
