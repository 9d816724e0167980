/*
 * A place with stored and display names, the facts using it, and a read-only reference count.
 */
using System.Collections.Generic;

namespace FTM.Data.DB
{
    public interface IDbPlace : System.IComparable, IDbDataObject, IDbDataObjectMetaData
    {

        string Name { get; set; }
        string DisplayName { get; set; }
        IList<IDbFact> Facts { get; }
        int ReferenceCount { get; }
        IList<IDbFact> ReferencingFacts { get; }
    }
}
