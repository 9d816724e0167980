/*
 * A history entry recording an action description against a changed object's ID and type number.
 */
using System;

namespace FTM.Data.DB
{
    public interface IDbHistoryList : System.IComparable, IDbDataObject, IDbDataObjectMetaData
    {
        DateTime HistoryDate { get; }
        string ActionDescription { get; set; }
        int ChangedObjectID { get; set; }
        int ChangedObjectType { get; set; }
    }
}
