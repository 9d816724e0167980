/*
 * Factory contract that turns a graphics generator, work item, chart options and ulong start
 * number into a list of graph chart views.
 */
using FTM.Charting.Shared.Drawing;
using FTM.Charting.Shared.Views.GraphView;
using Microsoft.Practices.CompositeUI;
using System.Collections.Generic;
using FTM.UI.PublishModule.Models.ChartOptions;

namespace FTM.UI.PublishModule.Views
{
    public interface IGraphChartViewFactory
    {
        IList<IGraphChartView> GenerateViews(IGraphicsGenerator graphicsGenerator, WorkItem workItem, BasicChartOptions chartOptions, ulong startNumber);
    }
}
