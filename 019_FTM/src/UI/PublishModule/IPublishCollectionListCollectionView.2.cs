/*
 * List contract that loads a chart report group, clears, takes focus, creates a chart report and
 * reports its visibility.
 */
using FTM.Charting.Shared.Models;

namespace FTM.UI.PublishModule
{
    public interface IPublishCollectionListCollectionView
    {
        void LoadList(ChartReportGroup group);
        void ReceiveFocus();
        void CreateChartReport();
        void ClearList();
        bool IsVisible { get; }
    }
}
