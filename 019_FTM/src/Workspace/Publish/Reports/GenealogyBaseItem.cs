/*
 * Models the rows of a genealogy report, each tied to a generation and drawn with a data template
 * chosen by its DataTemplateKey string. The base item turns the generation index into TableId. It
 * also turns the "last in block" flag into DisplaySeparator. The main and child items carry a
 * numbered summary and optional image info. The relationship item carries only a header paragraph.
 * Every item is built with a shared GenealogyReportContext that the base class holds.
 */
using FTM.Reports;
using System.Windows.Media;
using FTM.Reports.Utils;
using System.Windows;
using TaldaTor.Shared.Interfaces;
using TaldaTor.Shared;
using TaldaTor.Shared.Data;
using FTM.Data.NextDB;
using FTM.UI.PublishModule;
using FTM.Sync;
using Newtonsoft.Json;
using FTM.Shared;
using System.Windows.Threading;
using FTM.Reports.Export;
using FTM.Charting.Shared.Models;

namespace FTM.Workspace.Publish.Reports
{
    /// <summary>
    /// TableId is the generation index as text, so all items of one generation share a table id;
    /// for example, genIndex 3 gives "3".
    /// </summary>
    public abstract class GenealogyBaseItem : FTM.Reports.ReportDataItemGeneric<GenealogyReportContext>
    {
        private string _tableId;
        public int GenIndex { get; }

        public override string TableId
        {
            get { return _tableId; }
        }
        /// <summary>
        /// isLastInBlock sets DisplaySeparator, so only the item that closes a block shows a
        /// separator line.
        /// </summary>
        protected GenealogyBaseItem(int genIndex, bool isLastInBlock, int id, GenealogyReportContext ctx) : base(id, ctx)
        {
            GenIndex = genIndex;
            _tableId = genIndex.ToString();
            DisplaySeparator = isLastInBlock;
        }
    }

    public class GenealogyMainItem : GenealogyBaseItem
    {
        public override string DataTemplateKey { get { return "GenealogyMainItem"; } }
        public string NumberString { get; }
        public ReportInlinesProcessor Summary { get; }
        internal GenericImageInfo ImageInfo { get; }
        /// <summary>
        /// Returns null when no image info was given, so the template can show its placeholder or
        /// nothing.
        /// </summary>
        public ImageSource Image
        {
            get { return ImageInfo?.Image; }
        }

        internal GenealogyMainItem(string numberStr, ReportInlinesProcessor summary, GenericImageInfo img, int genIndex, bool withSep, int id, GenealogyReportContext ctx) : base(genIndex, withSep, id, ctx)
        {
            // A number gets a trailing period for display, so "12" becomes "12."; a null or empty
            // number is kept as it is, so no lone period appears.
            NumberString = string.IsNullOrEmpty(numberStr) ? numberStr : numberStr + ".";
            Summary = summary;
            ImageInfo = img;
        }
    }

    public class GenealogyChildItem : GenealogyBaseItem
    {
        public override string DataTemplateKey { get { return "GenealogyChildItem"; } }
        public string NumberString { get; }
        public string ChildIndex { get; }
        public ReportInlinesProcessor Summary { get; }
        internal GenericImageInfo ImageInfo { get; }
        public ImageSource Image
        {
            get { return ImageInfo?.Image; }
        }

        internal GenealogyChildItem(string numberStr, string childIdx, ReportInlinesProcessor summary, GenericImageInfo img, int genIndex, bool withSep, int id, GenealogyReportContext ctx) : base(genIndex, withSep, id, ctx)
        {
            NumberString = string.IsNullOrEmpty(numberStr) ? numberStr : numberStr + ".";
            // Same rule for the child index: "2" becomes "2.", and null or empty stays unchanged.
            ChildIndex = (string.IsNullOrEmpty(childIdx) ? childIdx : childIdx + ".");
            Summary = summary;
            ImageInfo = img;
        }
    }

    /// <summary>
    /// Item that shows the header paragraph for a relationship block, such as a spouse line above
    /// that couple's children.
    /// </summary>
    public class RelationshipChildrenItem : GenealogyBaseItem
    {
        public override string DataTemplateKey { get { return "RelationshipChildrenItem"; } }
        public ReportInlinesProcessor Header { get; }
        public RelationshipChildrenItem(ReportInlinesProcessor header, int genIndex, bool withSep, int id, GenealogyReportContext ctx) : base(genIndex, withSep, id, ctx)
        {
            Header = header;
        }
    }
}
