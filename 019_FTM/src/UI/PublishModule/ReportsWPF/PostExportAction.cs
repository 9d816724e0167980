/*
 * Action taken after an export completes; None is the default value 0.
 */
using System.Windows.Controls;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using FTM.Charting.Shared.Gadgets;
using FTM.UI.PublishModule.ReportWPF.UI;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule.ReportsWPF
{
    public enum PostExportAction
    {
        None,
        Open,
        Send,
        PrintAtFamilyChartMasters,
    }
}
