/*
 * Holds direct and indirect media link counts, a read-only total and presence check, and the
 * up-linked counter objects.
 */
using System.Collections.Generic;

namespace FTM.Data.DB
{
    public interface IDbMediaCounter
    {
        IList<IDbMediaCounter> UpLinkedMediaCounterObjects { get; }

        int MediaDirectlyLinkedCount { get; set; }
        int MediaIndirectlyLinkedCount { get; set; }

        int MediaLinkedCount { get; }
        bool HasLinkedMedia { get; }
    }
}
