/*
 * Orders relationships by the date of their preferred fact of one fact type, passing both facts to
 * FactDateComparer, optionally reversed.
 */
using System.Collections.Generic;

using TaldaTor.Shared.Interfaces;


namespace TaldaTor.Shared
{
  public class RelationshipDateComparer : IComparer<IRelationship>
  {
    private FactTypeID _factTypeID;
    private FactDateComparer _comparer;


    public RelationshipDateComparer(FactTypeID factTypeID)
      : this(factTypeID, false)
    {
    }

    public RelationshipDateComparer(FactTypeID factTypeID, bool reverse)
    {
      _factTypeID=factTypeID;
      _comparer=new FactDateComparer(reverse);
    }


    public int Compare(IRelationship x, IRelationship y)
    {
      // A null relationship yields a null fact, so null handling is left to FactDateComparer.
      IFact factX=(x==null?null:x.Facts.GetPreferred(_factTypeID));
      IFact factY=(y==null?null:y.Facts.GetPreferred(_factTypeID));

      return _comparer.Compare(factX, factY);
    }
  }
}
