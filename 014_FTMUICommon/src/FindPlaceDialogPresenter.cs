/*
 * Supplies the place dialog with its data. GetPlaceList loads the place IDs sorted by name once,
 * caches them and pushes them to the view. GetPlace turns a chosen ID into a place. Both go
 * through the injected data service, which must be set before either is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using FTM.Data;
using FTM.Shared;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.SmartClient.Library;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.Common
{
    public class FindPlaceDialogPresenter : Presenter<IFindPlaceDialog>
    {        
        IDataService _dataManager;
        List<PlaceID> _placeList;

        public async Task<List<PlaceID>> GetPlaceList()
        {
            if (_placeList == null)
            {
                try
                {
                    var sortedList = await ((DataManager)_dataManager).NextDB.DbPlaceManager.GetSortedByName(true);
                    _placeList = sortedList.GetOrderedIDs().ToList().ConvertAll<PlaceID>(id => (PlaceID)id);
                }
                catch(Exception ex)
                {
                    Console.WriteLine(ex);
                    _placeList = new List<PlaceID>();
                }
            }
            // This runs on every call, cached or not, so the view is refreshed each time.
            View.RefreshPlaceList(_placeList);
            return _placeList;
        }
        
        [ServiceDependency]
        public IDataService DataService { set { _dataManager = value; } }

        internal IPlace GetPlace(PlaceID placeID)
        {
            return _dataManager.Places.Get(placeID);
        }
    }
}
