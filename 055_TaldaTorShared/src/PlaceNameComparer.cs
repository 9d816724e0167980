/*
 * Formats each place's name with the stored format string and compares the results with
 * TextComparer, optionally reversed; once enabled through ICaching, formatted names are kept per
 * place ID.
 */
using System.Collections.Generic;

using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;


namespace TaldaTor.Shared
{
  public class PlaceNameComparer : IComparer<IPlace>, ICaching
  {
    private string _format;
    private TextComparer _comparer;
		private Dictionary<PlaceID, string> _cache; 
		private bool _cacheEnabled;


    public PlaceNameComparer(string format)
      : this(format, false)
    {
    }

    public PlaceNameComparer(string format, bool reverse)
    {
      _format=format;
      _comparer=new TextComparer(reverse);
    }


    public int Compare(IPlace x, IPlace y)
    {
      // Null places sort after non-null ones, and two nulls compare equal, before any name is
      // read.
      if(x==null&&y!=null)
        return 1;
      else if(x!=null&&y==null)
        return -1;
      else if(x==null&&y==null)
        return 0;

			string xname=null;
			string yname=null;

			if(_cacheEnabled)
			{
				// Entries are keyed by ID, so a renamed place keeps its old formatted name until
				// the cache is flushed.
				if(!_cache.TryGetValue(x.ID, out xname))
					_cache.Add(x.ID, xname=x.Name.ToString(_format));

				if(!_cache.TryGetValue(y.ID, out yname))
					_cache.Add(y.ID, yname=y.Name.ToString(_format));
			}
			else
			{
				xname=x.Name.ToString(_format);
				yname=y.Name.ToString(_format);
			}

			return _comparer.Compare(xname, yname);
    }


    #region ICaching Members

    /// <summary>
    /// The option is ignored; every entry is cleared.
    /// </summary>
    void ICaching.FlushCache(FlushOption option)
    {
      if(_cache!=null)
        _cache.Clear();
    }

    void ICaching.EnableCache()
    {
      if(!_cacheEnabled)
      {
        _cacheEnabled=true;
        _cache=new Dictionary<PlaceID,string>();
      }
    }

    void ICaching.DisableCache()
    {
      if(_cacheEnabled)
      {
        _cacheEnabled=false;
        _cache=null;
      }
    }

    #endregion
  }
}
