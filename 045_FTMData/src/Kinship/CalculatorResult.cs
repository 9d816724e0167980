/*
 * Carries the outcome of a kinship calculation: a flag for whether it finished and a dictionary
 * mapping each KinshipVertex to a KinshipEdge, both set once by the internal constructor and
 * exposed through getter-only properties.
 */
using System.Collections.Generic;

namespace FTM.Data.Kinship
{
	internal class CalculatorResult
	{
		private bool _finished;
		private IDictionary<FTM.Data.Kinship.KinshipVertex, FTM.Data.Kinship.KinshipEdge> _predecessors;

		internal CalculatorResult(bool finished, IDictionary<FTM.Data.Kinship.KinshipVertex, FTM.Data.Kinship.KinshipEdge> predecessors)
		{
			this._finished = finished;
			this._predecessors = predecessors;
		}

		public bool Finished
		{
			get
			{
				return this._finished;
			}
		}

		public IDictionary<FTM.Data.Kinship.KinshipVertex, FTM.Data.Kinship.KinshipEdge> Predecessors
		{
			get
			{
				return this._predecessors;
			}
		}
	}
}
