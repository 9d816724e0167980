/*
 * Holds one process-wide IDataService in a static property that any code can read or replace. It
 * starts null.
 */
using TaldaTor.Shared.Interfaces;

namespace FTM.Charting.Shared.Models
{
    public static class DataServiceManager
    {
        private static IDataService dataService;
        public static IDataService DataService
        {
            get { return dataService; }
            set { dataService = value; }
        }
    }
}
