/*
 * Supplies fact types to the FactTypeManager base, built over a default cache, by reading and
 * writing records through the database fact-type manager. The protected Inner overrides fetch,
 * create, delete and list records, and each record becomes an FtmFactType through Inflate. A
 * handler subscribed to the database FactTypeSaved event in the constructor passes saves on to a
 * matching fact type and evicts deleted ones from the cache. Dispose removes that subscription.
 * Static helpers copy fields between FactTypeData and database records in both directions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FTM.Data.DB;
using FTM.Data.NextDB.Managers;
using FTM.Shared;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.Data
{
  internal class FtmFactTypeManager : FactTypeManager
  {
    private IDbFactTypeManager _dbFactTypeManager;
    private IManagersProvider _managersProvider;

    public FtmFactTypeManager( IManagersProvider managersProvider )
      : base( CacheFactory.CreateDefaultCache<IFactType>() )
    {
      this._managersProvider = managersProvider;
      _dbFactTypeManager = managersProvider.NextDB.DbFactTypeManager;
      _dbFactTypeManager.FactTypeSaved += new EventHandler<DataEventArgs>( DB_FactTypeSaved );
    }

    protected override void Dispose( bool disposing )
    {
      if ( disposing )
      {
        // A new delegate for the same method and instance compares equal to the one added in the
        // constructor, so this removes that subscription.
        _dbFactTypeManager.FactTypeSaved -= new EventHandler<DataEventArgs>( DB_FactTypeSaved );
      }
      base.Dispose( disposing );
    }

    public IDbFactTypeManager DbManager
    {
      get { return _dbFactTypeManager; }
    }

    private void DB_FactTypeSaved( object sender, DataEventArgs e )
    {
      // Get finds the fact type for the saved record's ID so it can react to the save.
      var original = Get( (TaldaTor.Shared.Interfaces.FactTypeID) e.Data.ID ) as FtmFactType;
      if ( original != null )
      {
        original.OnRecordSaved( e );
      }
      // A null NewValues marks a deletion: the cached entry is removed, and disposed if it is
      // disposable.
      if ( e.NewValues == null )
      {
        //It's deleted.
        string key = ( Cache == null ? null : GetCacheKey( (TaldaTor.Shared.Interfaces.FactTypeID) e.Data.ID ) );
        if ( key != null )
        {
          IDisposable disposable = ( Cache.Remove( key ) as IDisposable );
          if ( disposable != null )
            disposable.Dispose();
        }
      }
    }

    protected override IFactType InnerInflate( TaldaTor.Shared.Interfaces.FactTypeID id, object dbObj )
    {
      return new FtmFactType( _managersProvider, dbObj as IDbFactType );
    }

    protected override IFactType InnerCreate( FactTypeData data )
    {
      // Nothing is created when the provider reports read-only, or when the data has neither Name
      // nor Label; both cases return null.
      if ( _managersProvider.CheckReadOnly() )
      {
        return null;
      }
      if ( !IsEmpty( data ) )
      {
        IDbFactType dbObj = DbManager.CreateFactType();
        // The initializer saves the record, so it is stored with all fields set before being
        // inflated under its ID.
        InitializeDbFactTypeWithFactTypeData( dbObj, data );
        return Inflate( (TaldaTor.Shared.Interfaces.FactTypeID) dbObj.ID, dbObj );
      }
      else
        return null;
    }

    protected override FactTypeData InnerDelete( IFactType item )
    {
      if ( _managersProvider.CheckReadOnly() )
      {
        return null;
      }

      // The data is captured before the record is removed, so the caller still gets the deleted
      // values.
      FactTypeData deleted = new FactTypeData( item );
      DbManager.RemoveObject( ( (FtmFactType) item ).Record );

      return deleted;
    }

    protected override IList<IFactType> InnerGetAll()
    {
      List<IFactType> factTypes = new List<IDbFactType>( DbManager.GetAll() ).ConvertAll(
          delegate( IDbFactType dbFactType )
          {
            return Inflate( (TaldaTor.Shared.Interfaces.FactTypeID) dbFactType.ID, dbFactType );
          } );
      // Orders by each fact type's IFormattableEx string; a null item maps to a null string, which
      // string.Compare sorts before any non-null string.
      factTypes.Sort( delegate( IFactType x, IFactType y )
           {
             string xstr = x == null ? null : ( x as IFormattableEx ).ToString();
             string ystr = y == null ? null : ( y as IFormattableEx ).ToString();
             return string.Compare( xstr, ystr );
           } );


      return factTypes;
    }

    protected override IFactType InnerGet( TaldaTor.Shared.Interfaces.FactTypeID id )
    {
      IFactType factType = null;
      IDbFactType dbFactType = DbManager.Get( (int) id );
      if ( dbFactType != null )
      {
        factType = Inflate( (TaldaTor.Shared.Interfaces.FactTypeID) dbFactType.ID, dbFactType );
      }
      return factType;
    }

    #region Fact Type Transformations...

    internal static void InitializeDbFactTypeWithFactTypeData( IDbFactType dest, FactTypeData src )
    {
      // Label goes to the record's Name and Name to its Tag; a null Label is stored as an empty
      // string, and Save is called last.
      dest.FactClass = (int) src.Info;
      dest.Name = ( src.Label ?? string.Empty );
      dest.ShortName = src.ShortLabel;
      dest.Abbreviation = src.AbbreviatedLabel;
      dest.Tag = src.Name;
      dest.Save();
    }

    internal static void InitializeFactTypeDataWithDbFactType( FactTypeData dest, IDbFactType src )
    {
      dest.ID = (TaldaTor.Shared.Interfaces.FactTypeID) src.ID;
      dest.Info = (FactTypeInfo) src.FactClass;
      // The reverse mapping turns empty database strings back into null labels, so a null Label
      // stored as empty comes back null; Tag is copied as it is.
      dest.Label = ( string.IsNullOrEmpty( src.Name ) ? null : src.Name );
      dest.ShortLabel = ( string.IsNullOrEmpty( src.ShortName ) ? null : src.ShortName );
      dest.AbbreviatedLabel = ( string.IsNullOrEmpty( src.Abbreviation ) ? null : src.Abbreviation );
      dest.Name = src.Tag;
    }

    #endregion

    #region Helper Functions...

    /// <summary>
    /// Null data, or data whose Name and Label are both null or empty, counts as empty; for example
    /// an empty Name with Label "Birth" is not empty.
    /// </summary>
    internal bool IsEmpty( FactTypeData data )
    {
      if ( data == null )
        return true;
      else
        return string.IsNullOrEmpty( data.Name ) && string.IsNullOrEmpty( data.Label );
    }


    #endregion





    public override int Count
    {
      // Counts records in the database manager rather than items in the cache.
      get { return DbManager.ObjectsCount; }
    }

    public override IList<IFactType> FindAll( TaldaTor.Shared.Interfaces.FactTypeInfo info )
    {
      // Items that Inflate returns as null are dropped, and the rest are sorted by Label.
      return DbManager.FindAllWithFactTypeInfo( info )
          .Select( 
                dbFactType => Inflate( (TaldaTor.Shared.Interfaces.FactTypeID) dbFactType.ID, dbFactType ) )
                .Where( a => a != null )
                .OrderBy( a => a.Label ).ToList();
    }
  }
}
