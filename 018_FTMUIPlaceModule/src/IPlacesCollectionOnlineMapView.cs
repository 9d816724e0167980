using FTM.Connectivity;
using FTM.UI.Common;

namespace FTM.UI.PlaceModule
{
    using ProgramSettingsInfoChanged = FTM.UI.Common.ProgramSettingsInfoChanged;

    /// <summary>
    /// The places tab's online map, a page in a browser whose script the presenter drives.
    /// </summary>
    public interface IPlacesCollectionOnlineMapView
    {
        MyWebBrowser Browser { get; }
        string PlaceName { set; }
        void ClickForPointMode(bool enable);
        void ConnectivityChanged(ConnectionState state);
        void PreferencesChanged(ProgramSettingsInfoChanged.SettingsChanged info);
        void PrintMap();
        void ReceiveFocus();
        void RunJavascript(string script, params object[] args);
        void Wait(bool enabled);
    }
}
