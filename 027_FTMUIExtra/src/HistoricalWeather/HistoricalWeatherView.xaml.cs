using System;
using System.Globalization;
using System.Windows;
using System.Windows.Interop;
using FTM.Connectivity;
using FTM.Shared;
using TaldaTor.Shared.Interfaces;
using TaldaTor.Shared.LocationConfiguration;

namespace FTM.UI.Common.HistoricalWeatherDialog
{
    /// <summary>
    /// Modeless window showing the online historical weather page for a fact's day and place.
    /// A fact without a full date or a place, or no connection, shows the not-found message.
    /// </summary>
    public partial class HistoricalWeatherView
    {
        private readonly IConnectionManager _connectionManager;

        public HistoricalWeatherView(IConnectionManager connectionManager)
        {
            _connectionManager = connectionManager;
            InitializeComponent();
            Title = GlobalStrings.HistoricalWeather;
            NotFoundTitle.Text = GlobalStrings.HistoricalWeatherNotFoundTitle;
            NotFoundMessage.Text = GlobalStrings.HistoricalWeatherNotFoundMessage;
            Closed += (sender, e) => Browser.Dispose();
        }

        public void SetFact(IFact fact)
        {
            IDate date = fact?.Date;
            string place = fact?.Place?.DisplayName;
            Uri weatherUri = LocationProvider.Current.TreeVaultHistoricalWeatherURL;
            bool online = _connectionManager?.ConnectionState == ConnectionState.Online;

            if (date?.Year == null || date.Month == null || date.Day == null || string.IsNullOrEmpty(place) || weatherUri == null || !online)
            {
                Browser.Visibility = Visibility.Collapsed;
                NotFoundPanel.Visibility = Visibility.Visible;
                return;
            }

            string day = new DateTime(date.Year.Value, date.Month.Value, date.Day.Value).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
            NotFoundPanel.Visibility = Visibility.Collapsed;
            Browser.Visibility = Visibility.Visible;
            Browser.Navigate(weatherUri.AbsoluteUri + (string.IsNullOrEmpty(weatherUri.Query) ? "?" : "&")
                + "date=" + Uri.EscapeDataString(day) + "&place=" + Uri.EscapeDataString(place));
        }

        /// <summary>
        /// Shows the window modeless above a Windows Forms owner.
        /// </summary>
        public void Show(System.Windows.Forms.IWin32Window owner)
        {
            new WindowInteropHelper(this).Owner = owner.Handle;
            Show();
        }
    }
}
