/*
 * A report source with no items that renders only page breaks: one paragraph containing as many
 * page breaks as the context's NumberOfPages.
 */
using FTM.BaseWPF.Reports.Document;
using FTM.Reports;
using FTM.UI.PublishModule.ReportsWPF;
using FTM.Workspace.Publish.Reports;
using System;

namespace FTM.UI.PublishModule.ReportsWPF.Placeholder
{
    public class PlaceholderSource : BaseReportSource<PlaceholderContext>
    {
        protected override int ItemsCountImpl
        {
            get { return 0; }
        }

        protected override bool IsNoDataReportSupported
        {
            get { return false; }
        }

        protected override ReportDataItem CreateItemAtIndexImpl(int idx)
        {
            // With zero items no index is valid, so any call throws NotSupportedException.
            throw new NotSupportedException();
        }

        public PlaceholderSource(PlaceholderContext ctx) : base(ctx) { }


        protected override void RenderDocumentNoTable(IDocumentContentRenderer renderer, IDocumentRenderContext renderContext)
        {
            using (renderer.AddParagraph())
            {
                // Three pages add three breaks; zero or a negative count adds none and leaves an
                // empty paragraph.
                for (int i = 0; i < this.Context.NumberOfPages; i++)
                {
                    renderer.AddPageBreak();
                }
            }
        }
    }
}
