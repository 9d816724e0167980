/*
 * Wires the media album report to its base. It supplies the album XAML resources, a
 * MediaAlbumContext over the data service, and a MediaAlbumSource built on that context.
 */
using FTM.BaseWPF;
using FTM.Reports;
using TaldaTor.Shared.Interfaces;

namespace FTM.Workspace.Publish.Reports.MediaAlbum
{
    public class MediaAlbumReport : BaseReport<MediaAlbumContext, MediaAlbumSource>
    {
        internal MediaAlbumReport(IDataService ds) : base(ds) { }

        protected override XAMLResource LoadResources()
        {
            return new XAMLResource(this.UriStringForReportResources("MediaAlbum"));
        }

        protected override MediaAlbumContext CreateContext()
        {
            return new MediaAlbumContext(DataService);
        }

        protected override MediaAlbumSource CreateSource()
        {
            return new MediaAlbumSource(Context);
        }
    }
}
