/*
 * Registers FTM_PLACENAMEKEY, which builds a key from a place-name value by decoding it, zeroing
 * its code, longitude and latitude, and re-encoding it.
 */
using TaldaTor.Shared;
using System.Data.SQLite;

namespace FTM.Data.DB.SQLite
{
    [SQLiteFunction(Name = "FTM_PLACENAMEKEY", Arguments = 1, FuncType = FunctionType.Scalar)]
    public class PlaceNameMaker:SQLiteFunction
    {
        public override object Invoke(object[] args)
        {
            if (args == null || args.Length != 1)
            {
                return null;
            }

            var placeNameValue = args[0] != null ? args[0].ToString() : null;

            string key = null;
            if (!string.IsNullOrEmpty(placeNameValue))
            {
                var placeName = placeNameValue.DecodePlaceName();
                // Clearing these fields means two values that differ only in code or coordinates
                // give the same key.
                placeName.Code = 0;
                placeName.Longitude = 0;
                placeName.Latitude = 0;

                key = placeName.EncodePlaceName();
            }

            // When the input is NULL or empty, or encoding yields an empty string, the original
            // value is returned instead.
            if (!string.IsNullOrEmpty(key))
            {
                return key;
            }
            return placeNameValue;
        }
    }
}
