/*
 * Holds the descendant report's settings, chiefly which numbering system to use. Changing the
 * system marks the numbers stale and invalidates the layout; the source later reads and clears
 * that mark once before pagination.
 */
using FTM.Charting.Shared.Containers.Graphs;
using FTM.Charting.Shared.Models;
using FTM.Reports;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using FTM.Charting.Shared.MathEx;
using TaldaTor.Shared.Interfaces;
using TaldaTor.Shared;
using FTM.Reports.Utils;
using FTM.Reports.Export;
using DevExpress.XtraPrinting;
using FTM.Data;

namespace FTM.Workspace.Publish.Reports.Descendants
{
    //--------------------------------------------------------------
    public class DescendantsContext : GenealogyReportContext
    {
        private bool _numberingIsInvalid;
        private DescendantNumberingSystem _numberingSystem;
        public DescendantNumberingSystem NumberingSystem
        {
            get { return _numberingSystem; }
            set
            {
                if (_numberingSystem == value) return;

                _numberingSystem = value;
                // Set only on a real change; assigning the same value returns early above and
                // triggers nothing.
                _numberingIsInvalid = true;
                InvalidateLayout();
            }
        }

        //--------------------------------------------------------------
        public DescendantsContext(TaldaTor.Shared.Interfaces.IDataService ds) : base(ds)
        {
        }
        internal bool GetNumberingInvalidFlag()
        {
            // Read-and-clear: a change yields true once, so the numbers are re-evaluated only one
            // time per change.
            var result = _numberingIsInvalid;
            _numberingIsInvalid = false;
            return result;
        }
    } // end of class DescendantsContext
}
