/*
 * Pairs a fixed page index with the report context the page belongs to.
 */
namespace FTM.Reports {
    public class PageDataContext {
        public int PageIndex { get; }
        public ReportContext Context { get; }

        public PageDataContext(int pageIndex, ReportContext ctx) {
            PageIndex = pageIndex;
            Context = ctx;
        }
    }
}
