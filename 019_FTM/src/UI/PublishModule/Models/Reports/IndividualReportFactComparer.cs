/*
 * Orders facts so that those Shared.Utils.FactIsPreferred reports as preferred for the stored
 * container sort ahead of those it does not. Any other pair compares as equal.
 */
using System.Collections.Generic;

using Fam = TaldaTor.Shared.Interfaces;


namespace FTM.UI.PublishModule.Models.Reports
{
    public class IndividualReportFactComparer : IComparer<TaldaTor.Shared.Interfaces.IFact>
    {
        private readonly TaldaTor.Shared.Interfaces.IFactContainer factContainer;

        
        public IndividualReportFactComparer(TaldaTor.Shared.Interfaces.IFactContainer individual)
        {
            factContainer = individual;
        }


        public int Compare(Fam.IFact x, Fam.IFact y)
        {
            int result = 0;
            bool xpreferred = Shared.Utils.FactIsPreferred(factContainer, x);
            bool ypreferred = Shared.Utils.FactIsPreferred(factContainer, y);

            // Both not preferred is the default - no need
            // to do anything here

            if (xpreferred && !ypreferred)
            {
                result = -1;
            }

            // Two preferred facts, like two non-preferred ones, fall through both tests and return
            // 0.
            if (!xpreferred && ypreferred)
            {
                result = 1;
            }

            return result;
        }
    }
}
