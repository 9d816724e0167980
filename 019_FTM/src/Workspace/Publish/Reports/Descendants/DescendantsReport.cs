/*
 * Wires the descendants report to its parts: it loads the "Descendants" XAML resources and creates
 * the context and source that the generic base report works with.
 */
namespace FTM.Workspace.Publish.Reports.Descendants
{
    //--------------------------------------------------------------
    public class DescendantsReport : FTM.Workspace.Publish.Reports.BaseReport<DescendantsContext, DescendantsSource>
    {
        public DescendantsReport(TaldaTor.Shared.Interfaces.IDataService ds) : base(ds)
        {
        }

        //--------------------------------------------------------------
        protected override FTM.BaseWPF.XAMLResource LoadResources()
        {
            return new FTM.BaseWPF.XAMLResource(this.UriStringForReportResources("Descendants"));
        }

        //--------------------------------------------------------------
        protected override DescendantsContext CreateContext()
        {
            return new DescendantsContext(this.DataService);
        }

        //--------------------------------------------------------------
        protected override DescendantsSource CreateSource()
        {
            // The source gets this report's Context, so root person, generation count and
            // numbering system are read from the same object the user edits.
            return new DescendantsSource(this.Context, DataService);
        }
    } // end of class DescendantsReport
} // end namespace FTM.Workspace.Publish.Reports.Descendants
