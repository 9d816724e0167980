/*
 * Holds a source count and the up-linked counter objects.
 */
using System.Collections.Generic;

namespace FTM.Data.DB
{
    public interface IDbSourceCounter
    {
        IList<IDbSourceCounter> UpLinkedSourceCounterObjects { get; }

        int SourceCount { get; set; }
    }
}
