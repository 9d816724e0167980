/*
 * Contract for a list view filled from a ChartReportGroup. It can be cleared, focused, queried for
 * visibility, and asked to create a chart report.
 */
using System.Windows.Controls;

using FTM.UI.PublishModule.Models;
using FTM.Charting.Shared.Models;
using FTM.UI.PublishModule.Models.ReportOptions;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule {
    public interface IPublishCollectionListCollectionView {
        void LoadList(ChartReportGroup group);
        void ReceiveFocus();
        void CreateChartReport();
        void ClearList();
        bool IsVisible { get; }
    }
}
