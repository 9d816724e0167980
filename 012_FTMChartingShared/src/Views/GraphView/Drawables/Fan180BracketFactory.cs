/*
 * Creates a Fan180BracketRenderer from the graph and chart options and calls Setup on it before
 * returning it.
 */
using FTM.Charting.Shared.Models;

namespace FTM.Charting.Shared.Views.GraphView.Drawables
{
	public class Fan180BracketFactory
	{
		public static Fan180BracketRenderer Generate( PersonPRGraph personGraph, BaseChartOptions chartOptions )
		{
			Fan180BracketRenderer renderer = new Fan180BracketRenderer( personGraph, chartOptions );
			renderer.Setup();
			return renderer;
		}
	}
}
