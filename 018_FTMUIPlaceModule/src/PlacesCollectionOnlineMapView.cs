/*
 * Places are shown on an online map hosted in the base view's web browser, with a find bar above
 * it. An offline picture panel covers the browser while the presenter reports no connection.
 * ObjectForScripting exposes this control to the page's script, so public methods such as
 * MapLoaded, CoordsForPlace, TotalToGeocode, HandleMouseOverEvent and LatLonFromClick are
 * callbacks from the map page. The callbacks that touch controls marshal onto the UI thread with
 * Invoke first. Calls from the control to the page go through RunJavascript, which runs only while
 * online and retries once after the presenter resets the page. The Presenter setter must run
 * before any of this, because RunJavascript and the callbacks use the presenter without a null
 * check.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;
using TaldaTor.Shared.Interfaces;
using FTM.Connectivity;
using FTM.Services;
using FTM.Shared;
using FTM.UI.Common;
using ProgramSettingsInfoChanged = FTM.UI.Common.ProgramSettingsInfoChanged;
using FTM.Shared.Search.JavaScriptObjects;

using SharedFTMSecure;

namespace FTM.UI.PlaceModule
{
    [SmartPart]
    [ComVisible(true)]
    [ComDefaultInterface(typeof(IPlacesCollectionOnlineMapView))]
    public partial class PlacesCollectionOnlineMapView : BrowserView, IPlacesCollectionOnlineMapView, IBrowserView, IPlacesMapViewAdaptor
    {
        private PrintDocument _printDocument;
        /// <summary>
        /// This flag is true until the first MapLoaded after start or after coming back online. It
        /// gates the one-time resize, place selection and navigation hook.
        /// </summary>
        private bool _firstTime = true;
        private PlacesCollectionOnlineMapViewPresenter _presenter;
        /// <summary>
        /// The timer delays hover reports by 250 ms, and its Tag holds the pending person ID.
        /// </summary>
        private System.Windows.Forms.Timer _mouseOverTimer = new System.Windows.Forms.Timer();
        private string _mapStyle = "";

        public PlacesCollectionOnlineMapView()
        {
            InitializeComponent();
            _printDocument = new PrintDocument();
            _printDocument.PrintPage += PrintDocumentPrintPage;
            // Script errors are suppressed and the page's own context menu is turned off.
            // ObjectForScripting requires the ComVisible attribute that the class carries.
            Browser.IsWebBrowserContextMenuEnabled = false;
            Browser.ObjectForScripting = this;
            Browser.ScriptErrorsSuppressed = true;
            SetDisplayColors();
            panel1.BackgroundImage = GlobalResources.offlineMap;
            buttonGo.Click += buttonGo_Click;
            textBoxWhere.KeyUp += textBoxWhere_KeyUp;
            // Pressing Return in either find box runs the same search as the Go button.
            comboBoxWhat.KeyUp += textBoxWhere_KeyUp;
            _mouseOverTimer.Interval = 250;
            _mouseOverTimer.Tick += _mouseOverTimer_Tick;
        }

        private void SetDisplayColors()
        {
            panel1.BackColor = Settings.Default.GrayTextColor;
            label1.BackColor = Settings.Default.ControlColor;
            borderTop.BackColor = Settings.Default.GrayTextColor;
            borderLeft.BackColor = Settings.Default.GrayTextColor;
            borderBottom.BackColor = Settings.Default.GrayTextColor;
            borderRight.BackColor = Settings.Default.GrayTextColor;
        }

        public void PreferencesChanged(ProgramSettingsInfoChanged.SettingsChanged info)
        {
            // Only a Display change recolours the offline panel.
            if (info.HasFlag(ProgramSettingsInfoChanged.SettingsChanged.Display))
            {
                SetDisplayColors();
            }
        }

        /// <summary>
        /// While the links panel waits for a point clicked on the map, the map shows a cross
        /// cursor; the page reports the click through LatLonFromClick, which ends the mode.
        /// </summary>
        public void ClickForPointMode(bool enable)
        {
            webBrowser1.Cursor = enable ? Cursors.Cross : Cursors.Default;
        }

        private void PrintDocumentPrintPage(object sender, PrintPageEventArgs e)
        {
            Rectangle r = e.MarginBounds;

            // The browser snapshot is fitted into the margin rectangle with its aspect ratio kept,
            // and it is never scaled up. For example, a 1000x500 image in a 600x800 margin area
            // has the wider ratio (2 against 0.75), so the width stays 600 and the height becomes
            // 500/1000*600 = 300. An image that fits inside the margins prints at its own size.
            using ( Image image = Browser.ToImage() )
            {
                if ( image == null )
                {
                    return;
                }
                if ( image.Width > r.Width || image.Height > r.Height )
                {
                    if ( (double)image.Width / (double)image.Height >
                        (double)r.Width / (double)r.Height )
                    {
                        r.Height = (int)(image.Height / (double)image.Width * r.Width);
                    }
                    else
                    {
                        r.Width = (int)(image.Width / (double)image.Height * r.Height);
                    }
                }
                else
                {
                    r.Height = image.Height;
                    r.Width = image.Width;
                }
                e.Graphics.DrawImage(image, r);
            }
        }

        private void textBoxWhere_KeyUp(object sender, KeyEventArgs e)
        {
            if ( e.KeyCode == Keys.Return )
            {
                buttonGo_Click(this, new EventArgs());
            }
        }

        public string PlaceName
        {
            set
            {
                textBoxWhere.Text = value;
            }
        }

        private void buttonGo_Click(object sender, EventArgs e)
        {
            // At least one of the two boxes must be filled. The page's Find function receives both
            // texts, even when one of them is empty.
            if ( string.IsNullOrEmpty(comboBoxWhat.Text) && string.IsNullOrEmpty(textBoxWhere.Text) )
            {
                MessageBox.Show(GlobalStrings.FindPlaceText, GlobalStrings.NothingToFind);
                return;
            }
            RunJavascript("Find", new object[] { comboBoxWhat.Text, textBoxWhere.Text });
        }

        /// <summary>
        /// The presenter is injected on creation. The setter links it back to this view and chooses
        /// between the map browser and the offline panel from the connection state at that moment.
        /// </summary>
        [CreateNew]
        public PlacesCollectionOnlineMapViewPresenter Presenter
        {
            set
            {
                _presenter = value;
                _presenter.View = this;
                if ( _presenter.CheckConnectionStatus() == ConnectionState.Online )
                {
                    webBrowser1.BringToFront();
                    panel1.Visible = false;
                }
                else
                {
                    webBrowser1.SendToBack();
                    panel1.Visible = true;
                }
            }
        }

        public void RunJavascript(string script, object[] args)
        {
            // Calls made while offline are dropped without any message.
            if ( _presenter.CheckConnectionStatus() != ConnectionState.Online )
            {
                return;
            }

            if ( string.IsNullOrEmpty(script) == false )
            {
                try
                {
                    // For eval, the code text in args[0] is wrapped in a try/catch, so a script
                    // error goes to the page's FTM.jsLog instead of failing the call. This
                    // rewrites the caller's array in place.
                    if ( script == "eval" )
                    {
                        StringBuilder sb = new StringBuilder();
                        sb.Append("try{ ");
                        sb.Append(args[ 0 ]);
                        sb.Append("} catch (e) { FTM.jsLog(e.description); }");
                        args[ 0 ] = sb.ToString();
                    }
                    InvokeScript(script, args);
                }
                catch
                {
                    // A failed call is retried once after the presenter resets the page. If the
                    // retry also fails, the user sees a load error message and no exception leaves
                    // this method.
                    try
                    {
                        _presenter.ResetPage();
                        InvokeScript(script, args);
                    }
                    catch
                    {
                        MessageBox.Show(GlobalStrings.AnErrorHasOccuredWhileTryingToLoadTheSelectedPlacePleaseCheckYourInternetConnectionAndTryAgain, GlobalStrings.ErrorLoadingPlace);
                    }
                }
            }
        }

        public void MapLoaded()
        {
            if ( InvokeRequired )
            {
                Invoke((Action)MapLoadedInternal);
                return;
            }

            MapLoadedInternal();
        }

        void MapLoadedInternal()
        {
            // MapLoaded is set on every load. The resize, place selection and navigation hook run
            // only on the first load after start or after reconnection.
            _presenter.MapLoaded = true;
            if ( _firstTime )
            {
                InvokeScript("MapResize", null);
                _presenter.SelectPlace();
                _firstTime = false;
                // Removing the handler before adding it keeps a single subscription when this
                // block runs again after a reconnect.
                Browser.Navigating -= Browser_Navigating;
                Browser.Navigating += Browser_Navigating;
            }
        }

        private void InvokeScript(string scriptName, object[] args)
        {
            Browser.InvokeScript(scriptName, args);
        }

        void Browser_Navigating(object sender, WebBrowserNavigatingEventArgs args)
        {
            // Without an endpoint location that parses as a URI, every navigation is allowed.
            // Otherwise, links outside the endpoint and not file URLs are cancelled here and
            // opened in the external browser. Pages under the endpoint and local files load in the
            // control.
            Endpoint endpoint = _presenter?.MapEndpoint;
            if ( string.IsNullOrEmpty( endpoint?.Location ) ||
                Uri.TryCreate( endpoint?.Location, UriKind.RelativeOrAbsolute, out Uri uriEndpoint ) == false )
            {
                return;
            }
            if ( uriEndpoint.IsBaseOf( args.Url ) == false &&
                args.Url.IsFile == false )
            {
                args.Cancel = true;
                Utils.OpenUrlInBrowser(args.Url.AbsoluteUri);
            }
        }

        public string GetKey()
        {
            return SecureUtils.UnPrivatizeSMK(@"<MAP_SERVICE_KEY>", false, false);
        }

        /// <summary>
        /// Log messages from page script arrive here and are dropped.
        /// </summary>
        public void jsLog(string message)
        {
        }

        public void DisableFindPOI()
        {
            comboBoxWhat.Visible = false;
            // The where box takes the what box's place and adds its width. With the designer
            // sizes, it moves to 3,3 and becomes 200 + 150 = 350 pixels wide.
            textBoxWhere.Location = comboBoxWhat.Location;
            textBoxWhere.Size = new Size(textBoxWhere.Size.Width + comboBoxWhat.Size.Width,
                textBoxWhere.Size.Height);
        }


        public void reload()
        {
            if ( this.InvokeRequired )
            {
                Invoke((Action)reloadInternal);
                return;
            }

            reloadInternal();
        }

        void reloadInternal()
        {
            // A reload request from the page is handled as the connection coming online again, so
            // the presenter runs its online path.
            _presenter.OnConnectivityChanged(ConnectionState.Online);
        }

        void IPlacesCollectionOnlineMapView.ConnectivityChanged(ConnectionState state)
        {
            // Going online sets _firstTime again, so the next MapLoaded repeats the first-load
            // steps, and hides the offline panel. Going offline shows the panel over the browser.
            // The page is reset in both cases.
            if ( state == ConnectionState.Online )
            {
                _firstTime = true;
                _presenter.ResetPage();
                panel1.SendToBack();
                panel1.Visible = false;
            }
            else
            {
                _presenter.ResetPage();
                panel1.BringToFront();
                panel1.Visible = true;
            }
        }

        void IPlacesCollectionOnlineMapView.ReceiveFocus()
        {
            Focus();
            // After the control takes focus, focus moves on to the first tab stop among its child
            // controls.
            SelectNextControl(this, true, true, true, true);
        }

        public void MapStyle(string style)
        {
            if ( InvokeRequired )
            {
                Invoke((Action)(() => mapStyleInternal(style)));
                return;
            }

            mapStyleInternal(style);
        }
        void mapStyleInternal(string style)
        {
            // The style the page reports is stored and then passed to the presenter.
            _mapStyle = style;
            _presenter.OnMapStyleChanged(style);
        }

        public void No3DInstalled()
        {
            if ( this.InvokeRequired )
            {
                Invoke((Action)no3DInstalledInternal );
                return;
            }

            no3DInstalledInternal();
        }

        private void no3DInstalledInternal()
        {
            // Choosing OK opens the installer page in the external browser. Cancel does nothing.
            if ( MessageBox.Show(GlobalStrings.VirtualEarthDIsNotCurrentlyInstalledClickOkToInstallItOnceTheInstallerFinishesClickTheDModeButtonAgainToActivateIt,
                                GlobalStrings.VirtualEarthDNotInstalled, MessageBoxButtons.OKCancel) == DialogResult.OK )
            {
                Utils.OpenUrlInBrowser("http://go.microsoft.com/fwlink/?LinkId=72623");
            }
        }

        void IPlacesCollectionOnlineMapView.PrintMap()
        {
            // Printing the map uses the browser's own print dialog.
            Browser.ShowPrintDialog();
        }

        public void DoneGeocodingCallback()
        {
            if ( InvokeRequired )
            {
                Invoke((Action)doneGeocodingCallback);
                return;
            }

            doneGeocodingCallback();
        }

        private void doneGeocodingCallback()
        {
            progressBar1.Visible = false;
            _presenter.OnMapDoneGeocoding();
        }

        public void CoordsForPlace(double lat, double @long, string placeName, string description)
        {
            // The page calls this with a geocoded position, and the presenter places the pin and
            // centres the map on it.
            _presenter.CreatePushPinAndCenterMap(lat, @long, placeName, description);
        }

        public void TotalToGeocode(int total)
        {
            if ( InvokeRequired )
            {
                Invoke((Action)(() => totalToGeocode(total)));
                return;
            }

            totalToGeocode(total);
        }

        private void totalToGeocode(int total)
        {
            // Only a total that arrives while the bar is hidden sets the maximum and shows the
            // bar. Later totals are ignored until DoneGeocodingCallback hides the bar again.
            if ( !progressBar1.Visible )
            {
                progressBar1.Maximum = total;
                progressBar1.Visible = true;
            }
        }

        public void PlaceGeocodedCallback(int remaining)
        {
            if ( InvokeRequired )
            {
                Invoke((Action)(() => placeGeocodedCallback(remaining)));
                return;
            }

            placeGeocodedCallback(remaining);
        }

        private void placeGeocodedCallback(int remaining)
        {
            // The page reports how many places remain, so progress is the maximum minus the
            // remaining count. With a maximum of 10 and 3 remaining, the bar shows 7. A remaining
            // count at or above the maximum fills the bar.
            progressBar1.Value = remaining < progressBar1.Maximum ? progressBar1.Maximum - remaining : progressBar1.Maximum;
        }

        public void HandleMouseOverEvent(string personID)
        {
            if ( InvokeRequired )
            {
                Invoke((Action)(() => handleMouseOverEventInternal(personID)));
                return;
            }

            handleMouseOverEventInternal(personID);
        }

        void handleMouseOverEventInternal(string personID)
        {
            // The latest ID is stored in the timer's Tag, and the report is sent on the tick
            // unless a mouse-out stops the timer first.
            _mouseOverTimer.Tag = personID;
            _mouseOverTimer.Start();
        }

        private void _mouseOverTimer_Tick(object sender, EventArgs e)
        {
            // The page sends the ID as a string. It is converted to an int and cast to PersonID,
            // and the timer is then stopped, so one hover gives at most one report.
            _presenter.OnMapMouseHover( (PersonID)Convert.ToInt32( _mouseOverTimer.Tag ) );
            _mouseOverTimer.Stop();
            _mouseOverTimer.Tag = null;
        }

        public void HandleMouseOutEvent()
        {
            if ( InvokeRequired )
            {
                Invoke((Action)handleMouseOutEventInternal);
                return;
            }

            handleMouseOutEventInternal();
        }

        void handleMouseOutEventInternal()
        {
            _mouseOverTimer.Stop();
            _mouseOverTimer.Tag = null;
        }

        public void LatLonFromClick(string lat, string lon)
        {
            if ( InvokeRequired )
            {
                Invoke((Action)(() => latLonFromClick(lat, lon)));
                return;
            }
            latLonFromClick(lat, lon);
        }

        private void latLonFromClick(string lat, string lon)
        {
            // The click ends the cross-cursor mode whatever values arrive.
            ClickForPointMode(false);
            // The joined string is empty only when both values are empty. Values that fail to
            // parse in the invariant culture send nothing.
            if ( string.IsNullOrEmpty(lat + lon) == false )
            {
                try
                {
                    _presenter.SendLatLong(Single.Parse(lat, System.Globalization.CultureInfo.InvariantCulture), Single.Parse(lon, System.Globalization.CultureInfo.InvariantCulture));
                }
                catch
                {
                }
            }
        }
    }
}
