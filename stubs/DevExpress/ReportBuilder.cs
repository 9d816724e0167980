// Stand-in for the DevExpress report engine's document builders (DevExpress.XtraReports.UI
// RootReportBuilder, DetailWriterBase, DetailWriterWithGroups, XRGroup), its document bands
// (DevExpress.XtraPrinting.Native) and the data controller of DevExpress.Data: the hooks a report
// class can override to steer where group footers and page footers go. The stand-in's renderer
// (XtraReports.cs) lays reports out by itself and builds none of these; they keep what they are
// given and answer from the report's bands.
using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraPrinting.Native;

namespace DevExpress.Data
{
    /// <summary>
    /// A group's start in the controller's rows, and its level.
    /// </summary>
    public class GroupRowInfo
    {
        public int ChildControllerRow { get; set; }
        public byte Level { get; set; }
    }

    public class GroupRowInfoCollection : List<GroupRowInfo> { }

    public class DataController
    {
        public GroupRowInfoCollection GroupInfo { get; } = new GroupRowInfoCollection();
    }
}

namespace DevExpress.XtraPrinting.Native
{
    public enum DocumentBandKind { PageFooter }

    /// <summary>
    /// A band of the document being built, with the page bands it holds.
    /// </summary>
    public class DocumentBand
    {
        internal DocumentBand(DocumentBandKind kind) { Kind = kind; }
        internal DocumentBandKind Kind { get; }
        internal List<DocumentBand> Bands { get; } = new List<DocumentBand>();
        public DocumentBand GetPageBand(DocumentBandKind kind) => Bands.FirstOrDefault(b => b.Kind == kind);
    }
}

namespace DevExpress.XtraReports.UI
{
    /// <summary>
    /// A group of a report: its header band.
    /// </summary>
    public class XRGroup
    {
        public XRGroup(GroupHeaderBand header) { Header = header; }
        public GroupHeaderBand Header { get; }
    }

    /// <summary>
    /// Writes a report's detail rows into the document.
    /// </summary>
    public class DetailWriterBase
    {
        protected readonly XtraReportBase fReport;
        private readonly DocumentBand fRoot;

        protected DetailWriterBase(XtraReportBase report, DocumentBand root)
        {
            fReport = report;
            fRoot = root;
        }

        public static DetailWriterBase CreateInstance(XtraReportBase report, DocumentBand root)
        {
            return report.Bands.OfType<GroupHeaderBand>().Any() ? new DetailWriterWithGroups(report, root) : new DetailWriterBase(report, root);
        }

        /// <summary>
        /// Group footers are written when the report has any.
        /// </summary>
        public virtual bool ShouldWriteGroupFooters(DocumentBand band) => fReport.Bands.OfType<GroupFooterBand>().Any();

        public virtual void Write(DocumentBand band, XRGroup group) { }

        public virtual DocumentBand GetPageFooterBand(DocumentBand band) => fRoot?.GetPageBand(DocumentBandKind.PageFooter);
    }

    /// <summary>
    /// A detail writer for a report with groups: finds which group the next row starts.
    /// </summary>
    public class DetailWriterWithGroups : DetailWriterBase
    {
        public DetailWriterWithGroups(XtraReportBase report, DocumentBand root) : base(report, root)
        {
            Groups = report.Bands.OfType<GroupHeaderBand>().OrderBy(b => b.Level).Select(b => new XRGroup(b)).ToList();
        }

        /// <summary>
        /// The report's groups, innermost (level 0) first.
        /// </summary>
        protected IList<XRGroup> Groups { get; }

        /// <summary>
        /// The group the next row starts; -1 when it starts none.
        /// </summary>
        protected virtual int FindNextGroupIndex() => -1;
    }

    /// <summary>
    /// Builds a report's document from its root band.
    /// </summary>
    public class RootReportBuilder
    {
        protected readonly XtraReport report;

        public RootReportBuilder(XtraReport report, DocumentBand docBand)
        {
            this.report = report;
            RootBand = docBand;
        }

        public DocumentBand RootBand { get; }

        public virtual void EnsureGroupFooter(DocumentBand documentBand) { }

        public virtual DocumentBand GetPageFooterBand(DocumentBand band) => band.GetPageBand(DocumentBandKind.PageFooter);
    }
}
