/*
 * Event arguments that carry an IChartPrintDocument, set at construction and exposed read-only, on
 * top of the string dictionary inherited from StringDictionaryEventArgs.
 */
using FTM.Charting.Shared.Containers.EventArgs;
using FTM.Charting.Shared.Utilities;

namespace FTM.UI.PublishModule
{
    public class ChartPrintDocumentEventArgs : StringDictionaryEventArgs
    {
        protected IChartPrintDocument chartPrintDoc;
        public ChartPrintDocumentEventArgs(IChartPrintDocument pubPrintDoc)
        {
            this.chartPrintDoc = pubPrintDoc;
        }

        public IChartPrintDocument ChartPrintDocument
        {
            get { return this.chartPrintDoc; }
        }
    }

}
