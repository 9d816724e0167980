namespace FTM.Data.DF.SQLiteImpl.DataObjectProvider
{
    using System.Collections.Generic;
    using FTM.Data.DF.DataObjectProvider;

    /// <summary>
    /// Storage for the Place table. Facts refer to places through Fact.PlaceID.
    /// </summary>
    internal class SQLitePlaceProvider : SQLiteDataObjectProvider, IPlaceProvider
    {
        public SQLitePlaceProvider(ISQLiteDatabaseManager databaseManager) : base(databaseManager)
        {
        }

        public override string TableName => "Place";

        protected override IDictionary<string, object> DefaultValues()
        {
            return new Dictionary<string, object>()
            {
                { "Name", "" },
            };
        }

        public long GetCountOfReferencesToPlace(long placeID)
        {
            DatabaseManager.FactProvider.Commit();
            return RunCountQueryWithAction("SELECT COUNT() FROM Fact WHERE PlaceID = ?", placeID);
        }

        /// <summary>
        /// -1 when no place has exactly this name.
        /// </summary>
        public long GetIdByPlaceName(string placeName)
        {
            return GetObjectIDByFilter("Name = ?", placeName);
        }

        public IList<long> GetAllIDs()
        {
            return GetObjectIDsByQuery($"SELECT ID FROM {TableName}") ?? new List<long>();
        }
    }
}
