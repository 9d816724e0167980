/*
 * Builds a StraightLineCenterToCenterBracketRenderer for a person graph and its chart options, and
 * calls Setup on it so callers get the renderer only after setup has run.
 */
using System.Drawing.Drawing2D;
using FTM.Charting.Shared.Models;
using FTM.Charting.Shared.Drawing;

namespace FTM.Charting.Shared.Views.GraphView.Drawables
{
    public class StraightLineGraphRendererFactory
    {
        public static StraightLineCenterToCenterBracketRenderer Generate(PersonPRGraph personGraph, BaseChartOptions chartOptions)
        {
            StraightLineCenterToCenterBracketRenderer newRenderer = new StraightLineCenterToCenterBracketRenderer(personGraph, chartOptions);
            newRenderer.Setup();
            return newRenderer;
        }
    }
}
