/*
 * Declares the child-relationship operations of a data object provider: clearing the child sort
 * order, passing pairs of long values to a callback, and setting a preferred relationship.
 */
using System;
using System.Collections.Generic;
using FTM.Data.DF.DataObjects;

namespace FTM.Data.DF.DataObjectProvider {
  #region Interface -> IChildProvider

  public interface IChildProvider : IDataObjectProvider {
    void ClearChildSortOrder();
    void IterateChildRelationship(Action<long, long> callback, bool useMainOperationQueue = false);
    /// <summary>
    /// Returns a list of IDs; the timestamp is optional.
    /// </summary>
    IList<long> SetPreferredChildRelationshipIfAbsent(long personID, long childRelationshipID, DateTime? updateTime = null);
  }

  #endregion
}
