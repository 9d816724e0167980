/*
 * Wires the media errors report to its base. It supplies the media errors XAML resources, a
 * MediaErrorsContext on the data service, and a MediaErrorsSource on that context, which gathers
 * and renders the findings.
 */
using FTM.BaseWPF;
using FTM.Reports;
using TaldaTor.Shared.Interfaces;

namespace FTM.Workspace.Publish.Reports.MediaErrors
{
    public class MediaErrorsReport : BaseReport<MediaErrorsContext, MediaErrorsSource>
    {
        internal MediaErrorsReport(IDataService ds) : base(ds) { }

        protected override XAMLResource LoadResources()
        {
            return new XAMLResource(this.UriStringForReportResources("MediaErrors"));
        }

        protected override MediaErrorsContext CreateContext()
        {
            return new MediaErrorsContext(DataService);
        }

        protected override MediaErrorsSource CreateSource()
        {
            return new MediaErrorsSource(Context);
        }
    }
}
