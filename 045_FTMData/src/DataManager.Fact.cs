/*
 * Builds a fact manager on top of the database fact manager, which it reaches by casting the
 * provider's NextDB to IDbManagersProvider. The remaining base arguments are null. The constructor
 * initializes the manager and then subscribes DB_FactSaved to the database FactSaved event.
 */
using System.Collections.Generic;

using FTM.Data.DB;
using FTM.Data.NextDB;
using TaldaTor.Shared.Interfaces;

namespace FTM.Data
{
  public sealed partial class DataManager
  {
    private partial class MyFactManager : FtmFactManager
    {
      IDictionary<string, int> _descriptions;
      object _syncObj = new object();

      public MyFactManager(IManagersProvider managersProvider)
        : base(((IDbManagersProvider)managersProvider.NextDB).DbFactManager, managersProvider, null, null, null, null, null, null, null, null, null)
      {
        Initialize();
        DbManager.FactSaved += DB_FactSaved;
      }
    }
  }
}
