/*
 * Event arguments carrying one RelationshipData value, set in the constructor and exposed
 * read-only through Data.
 */
using System;
using TaldaTor.Shared;

namespace FTM.Data
{
  public class RelationshipEventArgs : EventArgs
  {
    private RelationshipData _rData;

    public RelationshipEventArgs( RelationshipData rData )
    {
      _rData = rData;
    }

    public RelationshipData Data
    {
      get { return _rData; }
    }
  }
}
