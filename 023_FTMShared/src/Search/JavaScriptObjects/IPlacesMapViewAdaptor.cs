/*
 * Callbacks a places map page makes into the host: map load and style notices, geocoding progress
 * as a total and then remaining counts, hover over a person, clicked coordinates passed as
 * strings, reload, and logging.
 */
namespace FTM.Shared.Search.JavaScriptObjects
{
    public interface IPlacesMapViewAdaptor
    {
        void MapLoaded();
        string GetKey();
        void MapStyle(string style);
        void No3DInstalled();
        void DoneGeocodingCallback();
        void TotalToGeocode(int total);
        void PlaceGeocodedCallback(int remaining);
        void HandleMouseOverEvent(string personID);
        void HandleMouseOutEvent();
        void LatLonFromClick(string lat, string lon);

        void reload();
        void jsLog(string message);
    }
}
