/*
 * Drives a map shown in an embedded browser page. It resolves the map endpoint once and navigates
 * the browser to it, then turns event-broker notices about places, people and facts into
 * JavaScript text that it runs in the page through View.RunJavascript. Places become pins placed
 * from their stored coordinates, which are converted from radians to degrees, and names listed in
 * TempleNames are first looked up in a PlaceAuthority; places without coordinates are queued for
 * geolocation inside the page. People become layers of pins joined by a lifespan line, colored
 * along a gradient that _peopleToLineColor keeps for later redraws. Calls coming back from the
 * page, such as SendLatLong, OnMapDoneGeocoding, OnMapMouseHover, OnMapStyleChanged and setting
 * MapLoaded, are republished as global events.
 */
using System;
using System.Web;
using System.Drawing;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.Windows.Forms;
using System.Text;
using FTM.UI;
using FTM.UI.Common;
using FTM.Shared;
using FTM.Connectivity;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.SmartClient.Library;
using PersonFormatUtilities = FTM.Shared.PersonFormatUtilities;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using FTM.Services;
using ProgramSettingsInfoChanged = FTM.UI.Common.ProgramSettingsInfoChanged;

namespace FTM.UI.PlaceModule
{
    public class PlacesCollectionOnlineMapViewPresenter : Presenter<IPlacesCollectionOnlineMapView>
    {
        #region Fields

        private IDataService _dataManager;
        /// <summary>
        /// Last person the map events referred to; set by the show/hide, redraw, select,
        /// fact-select and hover handlers, and read by HandleMapSelectPerson when the incoming ID
        /// is null or invalid.
        /// </summary>
        private PersonID _selectedPersonID = null;
        /// <summary>
        /// Place last chosen through PlaceSelected or PlaceNameChanged, cleared by PlaceDeleted;
        /// SelectPlace navigates back to it.
        /// </summary>
        private IPlace _selectedPlace;
        /// <summary>
        /// Filled by the first successful locator lookup in ResetPage and reused after that, so the
        /// lookup runs only until it succeeds once.
        /// </summary>
        private Endpoint _mapEndpoint;

        /// <summary>
        /// Line color for each person, rebuilt by every CreateLayers call; it stays null until the
        /// first call and is filled only when more than one person is drawn.
        /// </summary>
        Dictionary<PersonID, Color> _peopleToLineColor;

        [EventPublication("MapLoaded", PublicationScope.Global)]
        public event EventHandler<EventArgs> MapLoadedEvent;
        /// <summary>
        /// Set through the MapLoaded property; NavigateToPlace does nothing while it is false.
        /// </summary>
        private bool _mapLoaded = false;

        /// <summary>
        /// Place names that get special resolution through HandleTempleName. They are compared with
        /// a place's ToString() text by exact, case-sensitive match.
        /// </summary>
        static readonly string[] TempleNames = new string[] 
        { 
            "ABA", "ACCRA", "ADELA", "ALBUQ", "MTIMP", "ANCHO", "SAMOA", "ASUNC", "ATLAN", "BROUG", "SWISS", "BILLI", 
            "BIRMI", "BISMA", "BOGOT", "BOISE", "BOSTO", "BOUNT", "BRISB", "BAIRE", "CAMPI", "CARAC", "ALBER", "CHICA", 
            "CIUJU", "COCHA", "COLJU", "COLSC", "COLUM", "COPEN", "CURIT", "DALLA", "DAYBR", "DENVE", "DETRO", "DRAPE", 
            "EDMON", "FRANK", "FRESN", "FREIB", "FUKUO", "GUADA", "GUATE", "GUAYA", "HALIF", "NZEAL", "NYORK", "HELSI", 
            "HERMO", "HKONG", "HOUST", "IFALL", "JOHAN", "KONA",  "KIEV",  "HAWAI", "LVEGA", "LIMA",   "LOGAN", "LONDO", 
            "LANGE", "LOUIS", "LUBBO", "MADRI", "MANHA", "MANIL", "MANTI", "MEDFO", "MELBO", "MEMPH", "MERID", "ARIZO", 
            "MEXIC", "MONTE", "MNTVD", "MONTI", "MONTR", "NASHV", "NAUVO", "NAUV2", "NBEAC", "NUKUA", "OAKLA", "OAXAC", 
            "OGDEN", "OKLAH", "WINTE", "ORLAN", "PALMY", "PCITY", "PAPEE", "PERTH", "PORTL", "PALEG", "PREST", "PROVO", 
            "RALEI", "RECIF", "REDLA", "REGIN", "RENO",  "REXBU", "SACRA", "SGEOR", "SLOUI", "SPMIN", "SLAKE", "SDEIG", 
            "SANTO", "SJOSE", "SANTI", "SDOMI", "SPAUL", "SEATT", "SEOUL", "SNOWF", "JRIVE", "SPOKA", "STOCK", "SUVA",  
            "SYDNE", "TAIPE", "TAMPI", "HAGUE", "TOKYO", "TORON", "TRICI", "TGUTI", "TFALL", "VERAC", "VERNA", "VILLA", 
            "WASHI", "EHOUS", "POFFI"
        };
        #endregion

        #region Constructors and Initializers

        /// <summary>
        /// The data service is used only by HandleMapRedrawLine to look up the person being
        /// redrawn.
        /// </summary>
        public PlacesCollectionOnlineMapViewPresenter([ServiceDependency] IDataService dataManager)
        {
            _dataManager = dataManager;
        }

        protected override void OnViewSet()
        {
            // The page is loaded only when online; any other state, including Unknown when no
            // connection manager is registered, is handed to the view instead.
            if (CheckConnectionStatus() == ConnectionState.Online)
                ResetPage();
            else
                View.ConnectivityChanged(CheckConnectionStatus());
        }

        internal void ResetPage()
        {
            // The endpoint is fetched asynchronously on first use. The wait indicator is shown
            // until the callback runs, and it is cleared whether or not the lookup succeeded. On
            // failure _mapEndpoint stays null, so the next call tries again.
            if (_mapEndpoint == null)
            {
                View.Wait(true);
                WorkItem.Services.Get<ILocatorService>(true).GetEndpoint(Location.MAP, null, (success, result) =>
                {
                    if (success)
                    {
                        _mapEndpoint = result;
                        View.Browser.Navigate(_mapEndpoint.Location);
                    }
                    View.Wait(false);
                });
            }
            else
            {
                View.Browser.Navigate(_mapEndpoint.Location);
            }
        }

        #endregion

        #region Properties
        public IPlace SelectedPlace { get { return _selectedPlace; } }

        internal Endpoint MapEndpoint { get { return _mapEndpoint; } }
        #endregion
        #region Methods

        public override void OnViewReady()
        {
            base.OnViewReady();
        }

        internal ConnectionState CheckConnectionStatus()
        {
            // Unknown is returned when no IConnectionManager service is registered in the work
            // item.
            IConnectionManager connectionManager = WorkItem.Services.Get<IConnectionManager>();
            if (connectionManager != null)
            {
                return connectionManager.ConnectionState;
            }
            return ConnectionState.Unknown;
        }

        /// <summary>
        /// Resolves a TempleNames code to a place name that has coordinates. Some codes are first
        /// replaced by a longer search string, three codes return a fixed PlaceName with built-in
        /// coordinates and skip the authority, and any other code is searched as it is. The first
        /// authority match that has both latitude and longitude wins. Null is returned when the
        /// authority is not initialized or no match has both values, and callers then keep the
        /// original name.
        /// </summary>
        private static IPlaceName HandleTempleName(string name)
        {
            switch (name)
            {
                case "ALBER": name = "Cardston Alberta Temple"; break;
                case "EHOUS": return new TaldaTor.Shared.PlaceName("Endowment House", null, 0.71158993f, -1.9529083f);
                case "WINTE": return new TaldaTor.Shared.PlaceName("Winter Quarters", null, 0.72141266f, -1.6749244f);
                case "POFFI": return new TaldaTor.Shared.PlaceName("President's Office", null, 0.7115882f, -1.9528384f);
                case "LOGAN": name = "LOGAN UTAH TEMPLE"; break;
                case "PROVO": name = "Provo Utah Temple"; break;
                case "LANGE": name = "Los Angeles California Temple"; break;
                case "MANTI": name = "Manti Utah Temple"; break;
                case "OGDEN": name = "Ogden Utah Temple"; break;
            }

            PlaceAuthority pa = new PlaceAuthority();
            if (pa.Initialized)
            {
                IList<IPlace> matches = pa.FindMatches(name);
                foreach (IPlace place in matches)
                {
                    if (place.Latitude.HasValue && place.Longitude.HasValue)
                        return place.Name;
                }
            }

            return null;
        }

        /// <summary>
        /// Converts a radian value held as text to degrees rounded to four decimals. For example,
        /// "0.5" gives 0.5 × 57.29577951308232 = 28.6478897…, rounded to 28.6479. The callers
        /// format the text with the current culture and float.Parse reads it with the current
        /// culture, so the decimal separator matches. Zero is returned as it is.
        /// </summary>
        private static double ConvertLatLong(string LatOrLong)
        {
            float radians;
            radians = float.Parse(LatOrLong);

            double angle = 57.29577951308232 * radians; //slightly better than calling Math.degrees and passing radians.
            if (angle != 0)
            {
                angle = Math.Round(angle * 10000) / 10000;
            }
            return angle;
        }

        /// <summary>
        /// Builds one JavaScript string that adds a pin for each place and then starts geolocation.
        /// A place without both coordinates still gets a pin at 0, 0, and its ID is queued once for
        /// AddPlaceGeolocation. BeginGeolocating is appended after all pins and queue entries. For
        /// a non-empty list, the result looks like "AddPlacePin( 5, \"Name\", 28.6479, -111.8
        /// );AddPlaceGeolocation(\"7\");BeginGeolocating();". An empty list returns an empty
        /// string.
        /// </summary>
        private static string InitPlaces(List<IPlace> places)
        {
            if (places.Count <= 0)
            {
                return "";
            }

            List<string> templateNames = new List<string>(TempleNames);

            StringBuilder jsToEval = new StringBuilder();
            List<int> geolocationUsed = new List<int>();
            foreach (IPlace place in places)
            {
                IPlaceName name = place.Name;
                string shortName = place.ToString();

                //for temple locations, if the places authority
                //doesn't have the values we use that instead
                //if there are external issues we'll let javascript
                //handle it
                if (templateNames.Contains(shortName))
                {
                    IPlaceName placNameFromAuthority = HandleTempleName(shortName);
                    if (placNameFromAuthority != null)
                    {
                        name = placNameFromAuthority;
                    }
                }

                double Latitude = 0;
                double Longitude = 0;
                // Coordinates are checked on the resolved name, so a temple code found in the
                // authority supplies its coordinates even when the place's own name has none.
                if (!name.Latitude.HasValue || !name.Longitude.HasValue)
                {
                    if (!geolocationUsed.Contains((int)place.ID))
                    {
                        geolocationUsed.Add((int)place.ID);
                    }
                }
                else
                {
                    Latitude = ConvertLatLong(name.Latitude.ToString());
                    Longitude = ConvertLatLong(name.Longitude.ToString());
                }

                // Numbers are written with the invariant culture so the JavaScript always gets a
                // dot as the decimal separator. The place name is escaped for a JavaScript string
                // literal.
                jsToEval.AppendFormat("AddPlacePin( {0}, \"{1}\", {2}, {3} );", place.ID, HttpUtility.JavaScriptStringEncode(name.ToString()), Latitude.ToString(CultureInfo.InvariantCulture), Longitude.ToString(CultureInfo.InvariantCulture));
            }

            foreach (int ID in geolocationUsed)
            {
                jsToEval.AppendFormat("AddPlaceGeolocation(\"{0}\");", ID);
            }
            jsToEval.Append("BeginGeolocating();");

            return jsToEval.ToString();
        }

        [EventSubscription("MapEnableGetPointFromClick", ThreadOption.UserInterface)]
        public void EnableGetPointFromClickHandler(object sender, EventArgs<bool> e)
        {
            // The view switches into click-for-point mode before the page is told to start or stop
            // reporting clicked points.
            View.ClickForPointMode(e.Data);
            View.RunJavascript("GetPointFromClick", e.Data);
        }

        [EventSubscription("PlacesPersonSelected", ThreadOption.UserInterface)]
        public void PlacesPersonSelectedHandler(object sender, EventArgs<Tuple<List<IPerson>, IList<IFact>>> e)
        {
            // Existing layers are cleared before the new pins are added. Places come only from the
            // facts in Item2; a place is added once, found by Contains, and skipped when it or its
            // name is null.
            View.RunJavascript("ClearLayers", null);

            List<IPlace> allPlaces = new List<IPlace>();
            foreach (IFact fact in e.Data.Item2)
            {
                if (fact.Place != null)
                {
                    if (fact.Place.Name != null)
                    {
                        if (!allPlaces.Contains(fact.Place)) allPlaces.Add(fact.Place);
                    }
                }
            }

            string js = InitPlaces(allPlaces);
            View.RunJavascript("eval", js);
        }

        [EventSubscription("MapShowPeople", ThreadOption.UserInterface)]
        public void HandleMapShowPeople(object sender, EventArgs<Tuple<SelectedPersonFactEventArgs, Color[]>> e)
        {

            //if there is only one person and that person has only one place on their timeline, don't show the map
            if (e.Data.Item1.PersonFacts.Count == 1)
            {
                // Only facts with a non-null Place are considered here.
                List<IFact> placedFacts = e.Data.Item1.PersonFacts.Values[0].Where(f => f.Place != null).ToList();
                // The single-pin case applies only to one person whose placed facts all share one
                // place ID. With no placed facts the distinct count is 0, so layers are drawn
                // instead.
                if (placedFacts.Select(f => f.Place.ID).Distinct().Count() == 1)
                {
                    KeyValuePair<IPerson, List<IFact>> personEntry = e.Data.Item1.PersonFacts.First();
                    // Only facts with a place are passed on, because the pin overload reads
                    // Value[0].Place.
                    CreatePushPinAndCenterMap(new KeyValuePair<IPerson, IList<IFact>>(personEntry.Key, placedFacts));
                    return;
                }
            }

            ShowMapLayers(e.Data.Item1, e.Data.Item2);
        }

        /// <summary>
        /// Shows one centered pin for the place of the first fact. When the resolved name has
        /// coordinates, it converts them from radians to degrees, rounds to four decimals and calls
        /// the numeric overload. Otherwise it asks the page for coordinates in _geocodedCache under
        /// the place ID and hands any hit to the host through window.external.CoordsForPlace;
        /// nothing is drawn when the cache has no entry.
        /// </summary>
        private void CreatePushPinAndCenterMap(KeyValuePair<IPerson, IList<IFact>> personFacts)
        {
            IPlace place = personFacts.Value[0].Place;
            IPlaceName name = place.Name;
            
            if (TempleNames.Contains(name.ToString()))
            {
                IPlaceName templeName = HandleTempleName(name.ToString());
                if (templeName != null)
                {
                    name = templeName;
                }
            }
            string description = GetPlaceDescription(personFacts);

            if (name.Longitude.HasValue && name.Latitude.HasValue)
            {
                float latRad = name.Latitude.Value;
                float lonRad = name.Longitude.Value;
                double lat = 57.29577951308232 * latRad; //slightly better than calling Math.degrees and passing radians.
                double lon = 57.29577951308232 * lonRad; //slightly better than calling Math.degrees and passing radians.
                lat = Math.Round(lat * 10000) / 10000;
                lon = Math.Round(lon * 10000) / 10000;
                CreatePushPinAndCenterMap(lat, lon, name.ToString(), description);
            }
            else
            {
                int PlaceID = (int)place.ID;
                View.RunJavascript("eval", string.Format("if(_geocodedCache[{0}] != null) window.external.CoordsForPlace(_geocodedCache[{1}].Latitude, _geocodedCache[{2}].Longitude, \"{3}\", \"{4}\");", 
                    PlaceID, PlaceID, PlaceID, HttpUtility.JavaScriptStringEncode(name.ToString()), description));
            }
        }

        /// <summary>
        /// Describes the first fact as a sentence in the fact type's sentence format, with the
        /// person as root and person tokens formatted as names. The text is HTML-encoded for the
        /// pin popup.
        /// </summary>
        private static string GetPlaceDescription(KeyValuePair<IPerson, IList<IFact>> personFacts)
        {
            FTM.Shared.PersonFormatUtilities.CustomFactSentenceFormatInfo factFormat = new FTM.Shared.PersonFormatUtilities.CustomFactSentenceFormatInfo();
            factFormat.RootPerson = personFacts.Key;
            factFormat.PersonTokenContext = PersonFormatUtilities.PersonTokenContext.FormattedName;
            IFact firstFact = personFacts.Value[0];
            return HttpUtility.HtmlEncode(firstFact.ToString(firstFact.Type.SentenceFormat, factFormat));
        }

        /// <summary>
        /// Centers the map first, then clears it, then adds one custom pushpin. Coordinates use the
        /// invariant culture so they stay valid JavaScript numbers.
        /// </summary>
        public void CreatePushPinAndCenterMap(double latDeg, double lonDeg, string placeName, string description)
        {
            string lat = latDeg.ToString(CultureInfo.InvariantCulture );
            string lng = lonDeg.ToString(CultureInfo.InvariantCulture);

            View.RunJavascript("eval", "_map.SetCenter(new FTMLatLong(" + lat + ", " + lng + "));");
            View.RunJavascript("eval", "_map.Clear();");

            string js = "_map.AddShape(AddCustomPushpin(" + lat + ", " + lng + ", \"" + HttpUtility.JavaScriptStringEncode(placeName) + "\", \"" + description + "\"));";

            View.RunJavascript("eval", js);
        }

        /// <summary>
        /// Gives the color recorded by the last CreateLayers call, or blue when the person has
        /// none. This covers a single-person map, where no colors are recorded.
        /// </summary>
        public Color GetLineColorByPersonID(PersonID id)
        {
            if (_peopleToLineColor != null && _peopleToLineColor.ContainsKey(id))
            {
                return _peopleToLineColor[id];
            }
            return Color.Blue;
        }
        /// <summary>
        /// Saves the thumbnail as BMP into memory and returns it as Base64 text, or an empty string
        /// when there is no thumbnail.
        /// </summary>
        private string Base64EncodeImage(IMedia mediaItem)
        {
            if (mediaItem.Thumbnail != null)
            {
                byte[] bitmapData = new byte[0];
                using (MemoryStream stream = new MemoryStream())
                {
                    mediaItem.Thumbnail.Save(stream, System.Drawing.Imaging.ImageFormat.Bmp);
                    stream.Seek(0, SeekOrigin.Begin);
                    bitmapData = stream.ToArray();
                }
                return Convert.ToBase64String(bitmapData);
            }
            return "";
        }

        /// <summary>
        /// Builds a call that adds a pin for this fact to the person's layer, keyed by person ID
        /// and place ID. The fact sentence is HTML-encoded and the place name is escaped for a
        /// JavaScript string. The caller must make sure f.Place is not null.
        /// </summary>
        private string AddPin(IPerson person, IFact f)
        {
            FTM.Shared.PersonFormatUtilities.CustomFactSentenceFormatInfo factFormat = new FTM.Shared.PersonFormatUtilities.CustomFactSentenceFormatInfo();
            factFormat.RootPerson = person;
            factFormat.PersonTokenContext = PersonFormatUtilities.PersonTokenContext.FormattedName;
            string factPerson = HttpUtility.HtmlEncode(f.ToString(f.Type.SentenceFormat, factFormat));
            string name = HttpUtility.JavaScriptStringEncode(f.Place.ToString());

            PlaceID pID = f.Place.ID;
            StringBuilder functionCall = new StringBuilder();
            functionCall.AppendFormat("AddPlacePinToPersonLayer({0}, {1}, \"{2}\", \"{3}\");", person.ID, pID, name, factPerson);
            
            return functionCall.ToString();
        }
        /// <summary>
        /// Builds script that looks up the pin for the fact's place in the page's _places table
        /// and, when one exists, pushes its first point onto a points array that the surrounding
        /// script must already define.
        /// </summary>
        private string AddPointToLine(IFact f)
        {
            StringBuilder ptToLine = new StringBuilder();
            ptToLine.AppendFormat("pin = _places[\"{0}\"];", f.Place.ID);
            ptToLine.AppendFormat("if(pin!=null) points.push(pin.GetPoints()[0]);");
            return ptToLine.ToString();
        }
        /// <summary>
        /// Returns JavaScript that builds the line color from the RGB parts at half opacity, e.g.
        /// Color.Red gives "new ColorComponents(255, 0, 0, .5)".
        /// </summary>
        private string CreateLine(Color color)
        {
            StringBuilder colorComponents = new StringBuilder();
            colorComponents.AppendFormat("new ColorComponents({0}, {1}, {2}, .5)", color.R, color.G, color.B);
            return colorComponents.ToString();
        }

        /// <summary>
        /// Builds the script for one layer per person. The line color moves from colors[0] toward
        /// colors[1] by an integer step of (end − start) / count for each channel, and division
        /// truncates toward zero. For example, start (0,0,255), end (255,0,0) and three people give
        /// steps +85 and −85, so the people get (85,0,170), (170,0,85) and (255,0,0). With one
        /// person the start color is used and nothing is recorded in _peopleToLineColor.
        /// </summary>
        private string CreateLayers(SelectedPersonFactEventArgs peopleFactArgs, Color[] colors)
        {
            _peopleToLineColor = new Dictionary<PersonID, Color>();
            Color startcolor = colors[0];
            Color endColor = colors[1];
            int count = peopleFactArgs.PersonFacts.Count;
            int deltaR = (endColor.R - startcolor.R) / count;
            int deltaG = (endColor.G - startcolor.G) / count;
            int deltaB = (endColor.B - startcolor.B) / count;

            //Add layers
            StringBuilder jsToEval = new StringBuilder("ClearMap();");
            foreach (IPerson person in peopleFactArgs.PersonFacts.Keys)
            {
                // Each layer is opened, filled with pins for the facts that have a place, and
                // finalized before its line is built.
                jsToEval.AppendFormat("AddPersonLayer({0});", person.ID);
                foreach (IFact f in peopleFactArgs.PersonFacts[person])
                {
                    if (f.Place != null)
                    {
                        jsToEval.Append(AddPin(person, f));
                    }
                }

                jsToEval.AppendFormat("FinalizePersonLayer({0});", person.ID);
                if (count > 1)
                {
                    // The color is stepped before it is used, so the first person already gets
                    // start plus one step and the last person ends near colors[1].
                    startcolor = Color.FromArgb(startcolor.R + deltaR, startcolor.G + deltaG, startcolor.B + deltaB);
                    _peopleToLineColor.Add(person.ID, startcolor);
                }
                jsToEval.AppendFormat("BuildLifespanLineForPersonLayer({0},{1});", person.ID, CreateLine(startcolor)); //has to come after finalize
            }
            //if there is one person, center it (for single person map purposes)
            if (peopleFactArgs.PersonFacts.Count == 1)
            {
                // A lone person's layer is highlighted so the single-person map focuses on it.
                jsToEval.AppendFormat("HighlightLayer({0}, true);", peopleFactArgs.PersonFacts.Keys[0].ID);
            }

            // Runs after every layer exists so the view covers all of them.
            jsToEval.Append("SetBestMapView();");

            return jsToEval.ToString();
        }

        private void ShowMapLayers(SelectedPersonFactEventArgs personFactArgs, Color[] colors)
        {
            string js = CreateLayers(personFactArgs, colors);

            View.RunJavascript("eval", js);
        }

        [EventPublication("LatLongFromMapClick", PublicationScope.Global)]
        public event EventHandler<EventArgs<Tuple<float, float>>> LatLongFromMapClick;
        [EventPublication("MapDoneGeocoding", PublicationScope.Global)]
        public event EventHandler<EventArgs> MapDoneGeocoding;

        /// <summary>
        /// Relays the page's notice that geocoding finished as a global MapDoneGeocoding event.
        /// </summary>
        internal void OnMapDoneGeocoding()
        {
           MapDoneGeocoding.Raise(this, EventArgs.Empty);
        }
        #endregion

        /// <summary>
        /// Setting true makes the calling thread wait one second and then raises MapLoadedEvent.
        /// Setting false only records the value and raises nothing.
        /// </summary>
        public bool MapLoaded
        {
            get
            {
                return _mapLoaded;
            }
            set
            {
                _mapLoaded = value;
                if (_mapLoaded)
                {
                    //we need to sleep otherwise setting the location onto the map will not work
                    System.Threading.Thread.Sleep(1000);
                    if (MapLoadedEvent != null) MapLoadedEvent(this, EventArgs.Empty);
                }
            }
        }

        enum MapMode { Place, Person };

        #region Event Handlers
        [EventSubscription("PlaceSelected", ThreadOption.UserInterface)]
        public void HandlePlaceSelected(object sender, FTM.Shared.EventArgs<IPlace> e)
        {
            // A null place is ignored. Otherwise the view's name, the selection and the map
            // position are all updated.
            IPlace place = e.Data;
            if (place != null)
            {
                View.PlaceName = place.Name.ToString();
                _selectedPlace = place;
                NavigateToPlace(place);
            }
        }

        [EventSubscription("PlaceDeleted", ThreadOption.UserInterface)]
        public void HandlePlaceDeleted(object sender, FTM.Shared.EventArgs<IPlace> e)
        {
            // Name and selection are cleared even when the event carries no place.
            View.PlaceName = string.Empty;
            _selectedPlace = null;

            IPlace place = e.Data;
            if (place != null)
            {
                // Drops the deleted place from the page's geolocation data before the map is
                // cleared.
                View.RunJavascript("eval", string.Format("RemovePlaceGeolocation({0});", place.ID));
            }

            View.RunJavascript("ClearMap", null);
        }

        [EventSubscription("MapShowHidePerson", ThreadOption.UserInterface)]
        public void HandleMapShowHidePerson(object sender, EventArgs<Tuple<PersonID, bool>> e)
        {
            // The flag is turned into lower-case text because bool.ToString() yields
            // "True"/"False" and the page needs a JavaScript literal.
            _selectedPersonID = e.Data.Item1;

            StringBuilder jsToEval = new StringBuilder();
            jsToEval.AppendFormat("ShowHideLayer({0}, {1});", e.Data.Item1, e.Data.Item2.ToString().ToLower());
            jsToEval.Append("SetBestMapView()");

            View.RunJavascript("eval", jsToEval.ToString());
        }

        [EventSubscription("MapRedrawLine", ThreadOption.UserInterface)]
        public void HandleMapRedrawLine(object sender, EventArgs<Tuple<PersonID, IList<IFact>>> e)
        {
            _selectedPersonID = e.Data.Item1;
            IList<IFact> facts = e.Data.Item2;
            // The person is looked up before the branches because both the single-pin path and the
            // pin-building path need it.
            IPerson person = _dataManager.People.Get(_selectedPersonID);

            // With no facts the whole map is cleared. When every placed fact shares one place, the
            // person's layer is rebuilt empty and a single centered pin is shown instead of a
            // line.
            if (facts.Count == 0)
            {
                View.RunJavascript("eval", "_map.Clear();");
                return;
            }
            else if (facts.Where(f => f.Place != null).Select(f => f.Place.ID).Distinct().Count() == 1)
            {
                //single point.
                View.RunJavascript("eval", string.Format("CleanupPersonLayer({0});", _selectedPersonID));
                View.RunJavascript("eval", string.Format("AddPersonLayer({0});", _selectedPersonID));
                View.RunJavascript("eval", string.Format("FinalizePersonLayer({0});", _selectedPersonID));
                CreatePushPinAndCenterMap(new KeyValuePair<IPerson, IList<IFact>>(person, facts.Where(f => f.Place != null).ToList()));
                return;
            }
            // The whole map is cleared before the person's layer is rebuilt.
            View.RunJavascript("eval", "_map.Clear();");

            

            // Uses the color recorded for this person by the last CreateLayers call, or blue.
            Color lcolor = GetLineColorByPersonID(_selectedPersonID);
            StringBuilder jsToEval = new StringBuilder();
            jsToEval.AppendFormat("CleanupPersonLayer({0});", _selectedPersonID);
            jsToEval.AppendFormat("AddPersonLayer({0});", _selectedPersonID);
            foreach (IFact f in facts)
            {
                if (f.Place != null)
                {
                    jsToEval.Append(AddPin(person, f));
                }
            }
            jsToEval.AppendFormat("FinalizePersonLayer({0});", person.ID);
            jsToEval.AppendFormat("BuildLifespanLineForPersonLayer({0},{1});", _selectedPersonID, CreateLine(lcolor));
            jsToEval.Append("SetBestMapView();");

            View.RunJavascript("eval", jsToEval.ToString());
        }

        [EventSubscription("MapSelectPerson", ThreadOption.UserInterface)]
        public void HandleMapSelectPerson(object sender, EventArgs<Tuple<PersonID, bool>> e)
        {
            // A null or invalid ID keeps the earlier selection, and the earlier person is the one
            // highlighted.
            if (e.Data.Item1 != null)
            {
                if (e.Data.Item1.IsValid)
                {
                    _selectedPersonID = e.Data.Item1;
                }
            }

            View.RunJavascript("HighlightLayer", _selectedPersonID.ToString(), e.Data.Item2);
        }

        [EventSubscription("MapSelectFact", ThreadOption.UserInterface)]
        public void HandleMapSelectFact(object sender, EventArgs<Tuple<PersonID, PlaceID>> e)
        {
            // Records the person and asks the page to highlight that person's pin for the given
            // place.
            _selectedPersonID = e.Data.Item1;
            View.RunJavascript("HighlightPinByPlaceID", e.Data.Item1.ToString(), e.Data.Item2.ToString());
        }

        [EventPublication("MapMouseHover", PublicationScope.Global)]
        public event EventHandler<EventArgs<PersonID>> MapMouseHover;

        /// <summary>
        /// Called for the person under the mouse in the page. It records that person as the
        /// selection and republishes it globally.
        /// </summary>
        public void OnMapMouseHover(PersonID personID)
        {
            _selectedPersonID = personID;
            MapMouseHover.Raise(this, new EventArgs<PersonID>(personID));
        }

        [EventSubscription("ProgramSettingsChanged", ThreadOption.UserInterface)]
        public void OnProgramSettingsChanged(object sender, EventArgs<ProgramSettingsInfoChanged.SettingsChanged> e)
        {
            // Program setting changes are passed straight to the view.
            View.PreferencesChanged(e.Data);
        }

        [EventSubscription("PlaceNameChanged", ThreadOption.UserInterface)]
        public void HandlePlaceNameChanged(object sender, FTM.Shared.EventArgs<IPlace> e)
        {
            // Unlike PlaceSelected, this updates the name and selection without moving the map. It
            // also drops the place's geolocation data in the page.
            IPlace place = e.Data;
            if (place != null)
            {
                View.PlaceName = place.Name.ToString();
                _selectedPlace = place;
                View.RunJavascript("eval", string.Format("RemovePlaceGeolocation({0});", place.ID));
            }
        }        

        /// <summary>
        /// Moves the map to a place once the page has loaded. Coordinates come from the place name,
        /// or from HandleTempleName for TempleNames codes. Without coordinates the page's Find is
        /// given the name to search.
        /// </summary>
        private void NavigateToPlace(IPlace place)
        {
            if (!MapLoaded)
            {
                return;
            }

            IPlaceName name = place.Name;

            List<string> templateNames = new List<string>(TempleNames);
            //for temple locations, if the places authority
            //doesn't have the values we use that instead
            //if there are issues we'll let javascript geolocate
            if (templateNames.Contains(name.ToString()))
            {
                IPlaceName templeName = HandleTempleName(name.ToString());
                if (templeName != null)
                {
                    name = templeName;
                }
            }

            if (name.Latitude.HasValue && name.Longitude.HasValue)
            {
                float latRad = name.Latitude.Value;
                float lonRad = name.Longitude.Value;

                double lat = 57.29577951308232 * latRad; //slightly better than calling Math.degrees and passing radians.
                double lon = 57.29577951308232 * lonRad; //slightly better than calling Math.degrees and passing radians.
                // Later checks override earlier ones, so the most detailed part present sets the
                // zoom. Only a country gives 4, Geo1 gives 6, Geo2 gives 7, and Geo3 gives 10. A
                // name with none of these keeps the default 10.
                int zoom = 10;
                if(name.Country != null)
                {
                    zoom = 4;
                }
                if(name.Geo1 != null)
                {
                    zoom = 6;
                }
                if(name.Geo2 != null)
                {
                    zoom = 7;
                }
                if(name.Geo3 != null)
                {
                    zoom = 10;
                }
                lat = Math.Round(lat * 10000) / 10000;
                lon = Math.Round(lon * 10000) / 10000;

                // After a map click (see SendLatLong), the next navigation passes null in place of
                // the zoom, and the flag is cleared. The flag is cleared only on this path, not
                // when Find is used.
                if (_gettingLocationFromMap)
                {
                    View.RunJavascript("LoadMap", lat, lon, null, name.ToString());
                    _gettingLocationFromMap = false;
                }
                else
                {
                    View.RunJavascript("LoadMap", lat, lon, zoom, name.ToString());
                }
                return;
            }
            View.RunJavascript("Find", "", name.ToString());
        }

        internal void SelectPlace()
        {
            // Does nothing when no place is selected.
            if (_selectedPlace != null)
            {
                NavigateToPlace(_selectedPlace);
            }
        }
        #endregion

        #region Connectivity, Focus, and Misc.

        [EventSubscription("FocusPlacesCollectionMapView", ThreadOption.UserInterface)]
        public void OnFocusPlacesCollectionMapView(object sender, EventArgs eventArgs)
        {
            View.ReceiveFocus();
        }

        [EventSubscription("ConnectivityChanged", ThreadOption.UserInterface)]
        public void OnConnectivityChanged(object sender, ConnectionStateChangedEventArgs e)
        {
            // The broker event and the public overload below both pass the new state to the view.
            View.ConnectivityChanged(e.CurrentState);
        }

        public void OnConnectivityChanged(ConnectionState state)
        {
            View.ConnectivityChanged(state);
        }

        [EventSubscription("Publish_PrintMap", ThreadOption.UserInterface)]
        public void OnPrintMap(object sender, EventArgs e)
        {
            // Printing is handled entirely by the view.
            View.PrintMap();
        }
        #endregion

        #region MapMoved - suggestion boxes
        /// <summary>
        /// Set by SendLatLong and read and cleared by NavigateToPlace.
        /// </summary>
        bool _gettingLocationFromMap = false;

        internal void SendLatLong(float lat, float lon)
        {
            // The flag is set before the event is raised, so a navigation that the event triggers
            // already sees it.
            _gettingLocationFromMap = true;
            LatLongFromMapClick.Raise(this, new FTM.Shared.EventArgs<Tuple<float, float>>(Tuple.Create(lat, lon)));
        }
        #endregion

        #region MapStyle
        [EventPublication("MapStyleChanged", PublicationScope.Global)]
        public event EventHandler<EventArgs<string>> MapStyleChanged;
        internal void OnMapStyleChanged(string style)
        {
            // Relays the style chosen in the page as a global MapStyleChanged event.
            MapStyleChanged.Raise(this, new EventArgs<string>(style));
        }
        #endregion

    }
}
