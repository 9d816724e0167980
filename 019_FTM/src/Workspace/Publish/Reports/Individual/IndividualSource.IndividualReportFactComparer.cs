/*
 * Orders facts so that those the given container marks as preferred sort ahead of the rest,
 * testing each side with FactIsPreferred.
 */
using TaldaTor.Shared.Interfaces;
using System.Collections.Generic;
using FactUtilities = FTM.Shared.Utils;

namespace FTM.Workspace.Publish.Reports.Individual
{
	public partial class IndividualSource
	{
		internal class IndividualReportFactComparer : IComparer<IFact>
		{
			private readonly IFactContainer factContainer;

			public IndividualReportFactComparer(IFactContainer individual)
			{
				this.factContainer = individual;
			}

			public int Compare(IFact x, IFact y)
			{
				// When both or neither fact is preferred, result stays 0; x preferred and y not
				// gives -1, and the reverse gives 1.
				int result = 0;
				bool flag = FactUtilities.FactIsPreferred(this.factContainer, x);
				bool flag2 = FactUtilities.FactIsPreferred(this.factContainer, y);
				if (!flag && !flag2)
				{
					result = 0;
				}
				if (flag && !flag2)
				{
					result = -1;
				}
				if (!flag && flag2)
				{
					result = 1;
				}
				return result;
			}
		}
	}
}
