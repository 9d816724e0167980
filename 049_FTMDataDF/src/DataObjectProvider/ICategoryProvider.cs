using System;
using System.Collections.Generic;
using FTM.Data.DF.DataObjects;

namespace FTM.Data.DF.DataObjectProvider
{
#region Interface -> ICategoryProvider

  /// <summary>
  /// Lookups take an object ID together with the ID of the table that object belongs to.
  /// </summary>
  public interface ICategoryProvider : IDataObjectProvider
  {
    /// <summary>
    /// Gets the categories linked to a given object
    /// </summary>
    /// <param name="objectID">Object ID</param>
    /// <param name="objectLinkTableID">Table id of the ancestor table for the described object</param>
    /// <returns>The tags linked to the given object</returns>
    IList<IDataObject> GetTagsLinkedToObject(Int64 objectID, Int64 objectLinkTableID);
  }

#endregion
}
