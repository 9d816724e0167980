/*
 * Describes one change to a data item: the operation, plus the item's ID and type, read from the
 * attached item when one is set and from stored values otherwise.
 */
using System;
using FTM.Data.DF;

namespace FTM.Data.DB
{
  public class DataChangeEntry
  {
    public DataOperation Operation { get; set; }

    private int? _itemID;
    public int ItemID
    {
      get { return _item != null ? _item.ID : _itemID.GetValueOrDefault(); }
      set { if (_item == null) _itemID = value; }
    }

    private IDbDataObject _item;
    private Type _itemType;
    public Type ItemType
    {
      get { return _item != null ? _item.GetType() : _itemType; }
      set { if (_item == null) _itemType = value; }
    }
  }
}
