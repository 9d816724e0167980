/*
 * Context for the placeholder report that holds its page count; setting NumberOfPages to a
 * different value calls InvalidateLayout, and setting an equal value does nothing.
 */
using FTM.UI.PublishModule.ReportsWPF;
using FTM.Workspace.Publish.Reports;

namespace FTM.UI.PublishModule.ReportsWPF.Placeholder
{
    public class PlaceholderContext : BaseReportContext
    {
        private int _numberOfPages;

        public int NumberOfPages
        {
            get { return this._numberOfPages; }
            set
            {
                if (this._numberOfPages == value)
                    return;
                this._numberOfPages = value;
                this.InvalidateLayout();
            }
        }

        public PlaceholderContext(TaldaTor.Shared.Interfaces.IDataService ds)
            : base(ds)
        {
        }
    }
}
