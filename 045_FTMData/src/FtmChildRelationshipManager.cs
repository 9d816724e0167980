/*
 * Wraps the database child-relationship manager taken from a managers provider and turns its raw
 * records into FtmChild objects, handing each child that same database manager and the provider.
 */
using System;
using FTM.Data.DB;
using FTM.Data.NextDB.Managers;
using TaldaTor.Shared.Interfaces;

namespace FTM.Data
{
  public class FtmChildRelationshipManager
  {
    private IDbChildRelationshipManager _dbChildRelationshipManager;
    private IManagersProvider _managersProvider;

    /// <summary>
    /// A null provider throws before NextDB is read, so both fields are always set together.
    /// </summary>
    internal FtmChildRelationshipManager( IManagersProvider managersProvider )
    {
      if ( managersProvider == null )
      {
        throw new ArgumentNullException( "managersProvider" );
      }
      _dbChildRelationshipManager = managersProvider.NextDB.DbChildRelationshipManager;
      _managersProvider = managersProvider;
    }

    public IDbChildRelationshipManager DbManager
    {
      get { return _dbChildRelationshipManager; }
    }

    public FtmChild Get( int id )
    {
      return CreateChild( _dbChildRelationshipManager.Get( id ) );
    }

    internal FtmChild CreateChild( IDbChildRelationship dbRelationship )
    {
      return new FtmChild( dbRelationship, _dbChildRelationshipManager, _managersProvider );
    }
  }
}
