/*
 * One row of the outline report, shown with the "OutlineItem" template. It holds the generation,
 * indent and generation strings, the person-name paragraph, the facts and the summary, and it
 * computes its top margin from the shared context.
 */
using System.Collections.Generic;
using System.Windows;

using FTM.Shared;
using FTM.UI.PublishModule.ReportsWPF;
using FTM.Workspace.Publish.Reports;

namespace FTM.UI.PublishModule.ReportsWPF.Common
{
    public class OutlineCommonItem : FTM.Reports.ReportDataItemGeneric<OutlineCommonContext>
    {
        public override string DataTemplateKey
        {
            get { return "OutlineItem"; }
        }

        public int Generation { get; set; }
        public string IndentString { get; set; }
        public bool HideIndentChars { get; set; }
        public string GenString { get; set; }
        public ParagraphWithInlines PersonName { get; }

        private List<SourceFactItem> _facts;
        public IReadOnlyList<SourceFactItem> Facts
        {
            get { return this._facts; }
        }
        public ReportInlinesProcessor Summary { get; set; }

        /// <summary>
        /// The top margin is the body font size (10 when BodyInfo is null) times the blank-line
        /// count. For example, size 12 with 2 blank lines gives 24, and 0 blank lines gives no
        /// margin.
        /// </summary>
        public Thickness ItemSpacing
        {
            get
            {
                double size = ((this.Context.BodyInfo != null) ? this.Context.BodyInfo.Size : 10) * this.Context.NumberOfBlanksLinesBetweenIndividuals;
                return new Thickness(0d, size, 0d, 0d);
            }
        }


        internal OutlineCommonItem(int idx, OutlineCommonContext ctx) 
            : base(idx, ctx)
        {
            this.PersonName = new ParagraphWithInlines();
        }
    }
}
