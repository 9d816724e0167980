using System;
using System.Collections.Generic;
using TaldaTor.Shared.Interfaces;
using TaldaTor.Shared;

namespace FTM.UI.PublishModule.Utilities
{
    /// <summary>
    /// Facts are ordered by date only when their types share an ID. Facts of different types
    /// compare as 0, and null sorts before any fact.
    /// </summary>
    public sealed class CompareFactTypesChronologically : IComparer<IFact>
    {
        public int Compare(IFact x, IFact y)
        {
            int ret = 0;
            if (x == null)
            {
                if (y == null)
                {
                    // If x is null and y is null, they're equal.
                    ret = 0;
                }
                else
                {
                    // If x is null and y is not null, y is greater.
                    ret = -1;
                }
            }
            else
            {
                // If x is not null...
                if (y == null)
                {
                    // ...and y is null, x is greater.
                    ret = 1;
                }
                else
                {
                    // ...and y is not null, compare the fact types
                    if (x.Type.ID == y.Type.ID)
                    {
                        // A new FactDateComparer is created for each call that reaches this line.
                        ret = new FactDateComparer().Compare(x, y);
                    }
                    else
                    {
                        // facts of different types are treated as equal
                        ret = 0;
                    }
                }
            }
            return ret;
        }

    }
}
