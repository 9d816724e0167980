/*
 * Creates a BowTieBracketRenderer from the graph and chart options and runs its Setup before
 * returning it.
 */
using FTM.Charting.Shared.Models;

namespace FTM.Charting.Shared.Views.GraphView.Drawables
{
	public class BowTieBracketRendererFactory
	{
		public static BowTieBracketRenderer Generate( PersonPRGraph personGraph, BaseChartOptions chartOptions )
		{
			BowTieBracketRenderer horiz = new BowTieBracketRenderer( personGraph, chartOptions );
			horiz.Setup();
			return horiz;
		}
	}
}
