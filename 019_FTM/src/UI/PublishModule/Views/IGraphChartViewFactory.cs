/*
 * Factory contract that builds a list of graph chart views from a graphics generator, a work item,
 * chart options and a starting number.
 */
using System.Collections.Generic;
using FTM.Charting.Shared.Drawing;
using FTM.Charting.Shared.Models;
using FTM.Charting.Shared.Views.GraphView;
using FTM.UI.PublishModule.Models.ChartOptions;
using Microsoft.Practices.CompositeUI;

namespace FTM.UI.PublishModule.Views
{
    public interface IGraphChartViewFactory {
        IList<IGraphChartView> GenerateViews(IGraphicsGenerator graphicsGenerator, WorkItem workItem, BasicChartOptions chartOptions, ulong startNumber);
    }

}
