using System.Drawing.Drawing2D;
using VELBELIO.Charting.Shared.Models;
using VELBELIO.Charting.Shared.Drawing;

namespace VELBELIO.Charting.Shared.Views.GraphView.Drawables
{
    /// <summary>
    /// Returns a renderer with Setup already called.
    /// </summary>
    public class StraightLineGraphRendererFactory
    {
        public static StraightLineGraphRenderer Generate(PersonPRGraph personGraph, BaseChartOptions chartOptions)
        {
            StraightLineGraphRenderer newRenderer = new StraightLineGraphRenderer(personGraph, chartOptions);
            newRenderer.Setup();
            return newRenderer;
        }
    }
}
