using System;
using FTM.Shared;
using TaldaTor.Shared.LocationConfiguration;

namespace FTM.UI.Common.FenberaOffersDialog
{
    /// <summary>
    /// Help > Fenbera Offers: the offers page of the location configuration in a browser window.
    /// </summary>
    public partial class FenberaOffersView
    {
        public FenberaOffersView()
        {
            InitializeComponent();
            Title = GlobalStrings.Fenbera;
            Uri offers = LocationProvider.Current?.FenberaOffers;
            if (offers != null)
            {
                Browser.Navigate(offers.AbsoluteUri);
            }
            Closed += (sender, e) => Browser.Dispose();
        }
    }
}
