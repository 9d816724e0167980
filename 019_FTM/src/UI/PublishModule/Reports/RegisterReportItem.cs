/*
 * Holds one register-report entry: a descendant and an ancestor, plus generation and order values
 * stored through the base class. Person is overridden to return the descendant, so code that works
 * with the base type sees the descendant, including any value later set through Descendant.
 */
using DevExpress.XtraReports.UI;
using DevExpress.XtraPrinting;
using TaldaTor.Shared.Interfaces;
using TaldaTor.Shared;

namespace FTM.UI.PublishModule.Reports
{
    public sealed class RegisterReportItem : GenealogyReportItem
    {
        private IPerson descendant;
        private IPerson ancestor;

        public RegisterReportItem(IPerson descendant, IPerson ancestor, int generation, int order)
        {
            this.descendant = descendant;
            this.ancestor = ancestor;
            Generation = generation;
            Order = order;
        }

        public IPerson Descendant { get { return descendant; } set { descendant = value; } }
        public IPerson Ancestor { get { return ancestor; } set { ancestor = value; } }

        public override IPerson Person { get { return descendant; } }
    }
}
