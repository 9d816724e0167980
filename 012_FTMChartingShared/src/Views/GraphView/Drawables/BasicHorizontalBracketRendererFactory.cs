/*
 * Creates a BasicHorizontalBracketRenderer from the graph and chart options and calls Setup on it
 * before returning it.
 */
using FTM.Charting.Shared.Models;

namespace FTM.Charting.Shared.Views.GraphView.Drawables
{
	public class BasicHorizontalBracketRendererFactory
	{
		public static BasicHorizontalBracketRenderer Generate( PersonPRGraph personGraph, BaseChartOptions chartOptions )
		{
			BasicHorizontalBracketRenderer horiz = new BasicHorizontalBracketRenderer( personGraph, chartOptions );
			horiz.Setup();
			return horiz;
		}
	}
}
