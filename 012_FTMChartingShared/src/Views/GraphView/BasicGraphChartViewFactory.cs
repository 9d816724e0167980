using System;
using System.Collections.Generic;
using System.Drawing;
using FTM.Charting.Shared.Drawing;
using FTM.Charting.Shared.Models;

namespace FTM.Charting.Shared.Views.GraphView
{
    /// <summary>
    /// Makes one graph chart view of the options' chart and loads it (its people read from the tree
    /// and laid out). The publish module's factories say which view class (CreateGraphView) and how
    /// a failure is shown.
    /// </summary>
    public class BasicGraphChartViewFactory : IChartViewFactory
    {
        /// <summary>
        /// The content area of a page of the chart (the page less margins, header and footer).
        /// </summary>
        protected RectangleF pageTemplateRect;

        protected BasicGraphChartViewFactory()
        {
        }

        public BasicGraphChartViewFactory(RectangleF pageTemplateRectangle)
        {
            pageTemplateRect = pageTemplateRectangle;
        }

        public virtual IList<IGraphChartView> GenerateViews(IGraphicsGenerator graphicsGenerator, BaseChartOptions chartOptions, ulong startNumber)
        {
            List<IGraphChartView> views = new List<IGraphChartView>();
            if (chartOptions == null || chartOptions.RootPerson == null)
            {
                return views;
            }
            IGraphChartView view = null;
            try
            {
                view = CreateGraphView(chartOptions);
                BasicGraphChartView graphView = view as BasicGraphChartView;
                if (graphView != null)
                {
                    graphView.ChartNumber = startNumber;
                    graphView.LoadChart(null, graphicsGenerator);
                    PlaceView(graphView);
                }
                views.Add(view);
            }
            catch (Exception)
            {
                if (view != null)
                {
                    view.Dispose();
                }
                ShowErrorMessage();
            }
            return views;
        }

        /// <summary>
        /// The view of the chart type, not loaded yet.
        /// </summary>
        protected virtual IGraphChartView CreateGraphView(BaseChartOptions chartOptions)
        {
            return new BasicGraphChartView(chartOptions);
        }

        /// <summary>
        /// The chart could not be made.
        /// </summary>
        protected virtual void ShowErrorMessage()
        {
        }

        /// <summary>
        /// Sets the laid out chart at the page template's top left corner.
        /// </summary>
        protected virtual void PlaceView(BasicGraphChartView view)
        {
            view.Location = pageTemplateRect.Location;
        }
    }
}
