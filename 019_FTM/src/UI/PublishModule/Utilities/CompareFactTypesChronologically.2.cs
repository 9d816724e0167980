using System;
using System.Collections.Generic;
using TaldaTor.Shared.Interfaces;
using TaldaTor.Shared;

namespace FTM.UI.PublishModule.Utilities
{
    /// <summary>
    /// Perform a chronological comparison of two IFacts, providing
    /// the first comparison is between two of the SAME TYPE...
    /// </summary>
    public sealed class CompareFactTypesChronologically : IComparer<IFact>
    {
        #region IComparer<IFact> Members

        /// <summary>
        /// Facts of different types compare as 0, so only facts of the same type are put in date
        /// order. Null sorts before any fact.
        /// </summary>
        public int Compare(IFact x, IFact y)
        {
            int result = 0;

            if (x == null)
            {
                if (y == null)
                {
                    // If x is null and y is null, they're
                    // equal. 
                    result = 0;
                }
                else
                {
                    // If x is null and y is not null, y
                    // is greater. 
                    result = -1;
                }
            }
            else
            {
                // If x is not null...
                if (y == null)
                {
                    // ...and y is null, x is greater.
                    result = 1;
                }
                else
                {

                    // ...and y is not null, they are the same
                    // only if their types are the same, but then
                    // we can compare dates...
                    if (x.Type.ID == y.Type.ID)
                    {
                        // Dates are compared only when the type IDs match.
                        result = new FactDateComparer().Compare(x, y);
                    }
                }
            }
            return result;
        }

        #endregion
    }
}
