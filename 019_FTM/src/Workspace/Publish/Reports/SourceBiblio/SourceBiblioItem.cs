/*
 * One bibliography entry, shown through the template named by DataTemplateKey, that carries a
 * formatted source paragraph and an optional comment. The private constructor, reachable only
 * through CreateItemWithoutData, builds a placeholder item used when the report has no data.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using FTM.UI.PublishModule.ReportsWPF.Common;
using FTM.UI.PublishModule.Utilities;
using FTM.Shared;
using FTM.Reports;

namespace FTM.Workspace.Publish.Reports.SourceBiblio
{
    public class SourceBiblioItem : ReportDataItemGeneric<SourceBiblioContext>
    {
        public override string DataTemplateKey { get => "SourceBiblioItem"; }
        public ParagraphWithInlines Source { get; private set; }

        public string Comment { get; set; }

        public SourceBiblioItem(
            ParagraphWithInlines source,
            int idx, SourceBiblioContext ctx)
            : base(idx, ctx)
        {
            this.Source = source;
        }

        #region For Zero Data
        /// <summary>
        /// Source stays null here, so anything that renders this placeholder must cope with a
        /// missing paragraph.
        /// </summary>
        private SourceBiblioItem(int idx, SourceBiblioContext ctx) : base(idx, ctx) {
        }

        public static ReportDataItem CreateItemWithoutData(int idx, SourceBiblioContext ctx)
        {
            return new SourceBiblioItem(idx, ctx);
        }
        #endregion
    }
}
