/*
 * Ancestors report context with a localized title and an ExcludeChildren flag; changing the flag
 * invalidates the report items.
 */
using FTM.Reports;
using FTM.Shared;
using FTM.Shared.Controls;
using FTM.Themes;
using TaldaTor.Shared.Interfaces;
using System.Windows;

namespace FTM.Workspace.Publish.Reports
{
    public class AncestorsReportContext : GenealogyReportContext
    {
        private bool _excludeChildren;
        public bool ExcludeChildren
        {
            get { return _excludeChildren; }
            set
            {
                // Setting the current value returns early, so items are rebuilt only on a real
                // change.
                if (_excludeChildren == value) return;
                _excludeChildren = value;
                InvalidateItems();
            }
        }
        
        public AncestorsReportContext(IDataService ds) : base(ds)
        {
            Title = Localized.Get("Ancestors report");
        }

       
    }
}
