/*
 * Exposes map-key, weather-key, login and map-event members on JavaScriptBrowserObject. Each
 * member forwards directly to the matching ScriptProvider member, passing its arguments unchanged
 * and adding no logic of its own. The class keeps no state here, so any state, ordering or
 * validation sits behind ScriptProvider.
 */
namespace FTM.Shared.JavaScriptObjects
{
    public partial class JavaScriptBrowserObject
    {
        /// <summary>
        /// Evaluated on every access rather than cached, so each read returns ScriptProvider's
        /// current value.
        /// </summary>
        public string mapKey { get => ScriptProvider.mapKey; }
        public string weatherKey { get => ScriptProvider.weatherKey; }

        public string getMapKey()
        {
            return ScriptProvider.getMapKey();
        }

        public string getWeatherKey()
        {
            return ScriptProvider.getWeatherKey();
        }

        public void completeInitialization()
        {
            ScriptProvider.completeInitialization();
        }

        public string[] getLogins()
        {
            return ScriptProvider.GetLogins();
        }

        /// <summary>
        /// Wraps the single result in a one-element array. Callers always get length 1, even when
        /// GetPassword returns null, in which case the element is null.
        /// </summary>
        public string[] getPassword(string login)
        {
            return new string[] { ScriptProvider.GetPassword(login) };
        }

        public void savePassword(string login, string password)
        {
            ScriptProvider.SavePassword(login, password);
        }

        public void MapLoaded()
        {
            ScriptProvider.MapLoaded();
        }

        public string GetKey()
        {
            return ScriptProvider.GetKey();
        }

        public void MapStyle(string style)
        {
            ScriptProvider.MapStyle(style);
        }

        public void No3DInstalled()
        {
            ScriptProvider.No3DInstalled();
        }

        public void DoneGeocodingCallback()
        {
            ScriptProvider.DoneGeocodingCallback();
        }

        /// <summary>
        /// Counts pass through unchecked, so zero or negative values reach ScriptProvider as given.
        /// </summary>
        public void TotalToGeocode(int total)
        {
            ScriptProvider.TotalToGeocode(total);
        }

        public void PlaceGeocodedCallback(int remaining)
        {
            ScriptProvider.PlaceGeocodedCallback(remaining);
        }

        public void HandleMouseOverEvent(string personID)
        {
            ScriptProvider.HandleMouseOverEvent(personID);
        }

        public void HandleMouseOutEvent()
        {
            ScriptProvider.HandleMouseOutEvent();
        }

        /// <summary>
        /// Coordinates stay strings; nothing is parsed or validated here.
        /// </summary>
        public void LatLonFromClick(string lat, string lon)
        {
            ScriptProvider.LatLonFromClick(lat, lon);
        }

        public void reload()
        {
            ScriptProvider.reload();
        }

        public void jsLog(string message)
        {
            ScriptProvider.jsLog(message);
        }
    }
}
