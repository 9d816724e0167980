/*
 * Supplies the texts, icon, link and button commands for an information dialog shown at a build's
 * first launch or once its 48-hour period has run out. The public constructor picks strings and a
 * target link from the launch kind: the first launch links to a feedback page, while the later
 * kinds link to a diagnostic-test page whose query carries build, version, product and OS details
 * added by CreateExpirationLink. Both commands set the dialog's result to true; the learn-more
 * command first opens the link in the external browser when it is http or https.
 */
using FTM.Shared;
using FTM.Shared.ViewModels;
using InstallerLib.Registration;
using TaldaTor.Shared.LocationConfiguration;
using System;
using System.Drawing;
using System.Web;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media.Imaging;

namespace FTM.UI.Extra.TimeBombDialog
{
    public class TimeBombDialogVM : ViewModelBase
    {
        public enum Launch
        {
            FirstLaunch,
            Hours48Launch,
            LastLaunch,
            // The names the start-up check uses: shown on its own at a build's first start, and on
            // relaunch once its 48-hour period has run out.
            Automatic = FirstLaunch,
            RelaunchingApp = Hours48Launch
        }

        private RelayCommand<Window> _okCommand;
        private RelayCommand<Window> _learnMoreCommand;

        /// <summary>
        /// The icon is converted once from the system Information icon into a WPF bitmap; the
        /// public constructor chains here first.
        /// </summary>
        protected TimeBombDialogVM()
        {
            MessageIcon =
                Imaging.CreateBitmapSourceFromHIcon(SystemIcons.Information.Handle, Int32Rect.Empty,
                    BitmapSizeOptions.FromEmptyOptions());
        }

        public TimeBombDialogVM(Launch launch, Version appVersion, string clientId, int daysBeta) : this()
        {
            HideNavigationButton = false;
            DialogTitle = Properties.Resources.CoPilotDialogTitle;
            // LastLaunch shares the Hours48Launch branch; a value outside the enum throws
            // ArgumentOutOfRangeException.
            switch (launch)
            {
                case Launch.FirstLaunch:
                    FirstLaunch = true;
                    TextOkButton = Properties.Resources.CoPilotFirstLaunchOkButtonText;
                    TextNavigationButton = Properties.Resources.CoPilotFirstLaunchNavigationButtonText;
                    NavigationButtonUrl = LocationProvider.Current.CopilotFeedbackURL;
                    break;
                case Launch.Hours48Launch:
                case Launch.LastLaunch:
                    FirstLaunch = false;
                    TextOkButton = Properties.Resources.CoPilotDoneOkButtonText;
                    TextNavigationButton = Properties.Resources.CoPilotDoneNavigationButtonText;
                    NavigationButtonUrl = CreateExpirationLink(LocationProvider.Current.FamilyTreeMakerDiagnosticTestURL.AbsoluteUri);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(launch), launch, null);
            }
        }

        public bool FirstLaunch
        {
            get => Get<bool>();
            protected set => Set(value);
        }

        public string DialogTitle
        {
            get => Get<string>();
            set => Set(value);
        }

        public BitmapSource MessageIcon
        {
            get => Get<BitmapSource>();
            set => Set(value);
        }

        public bool HideNavigationButton
        {
            get => Get<bool>();
            protected set => Set(value);
        }

        public string TextMessage
        {
            get => Get<string>();
            set => Set(value);
        }

        public string TextMessageTitle
        {
            get => Get<string>();
            set => Set(value);
        }

        public string TextOkButton
        {
            get => Get<string>();
            protected set => Set(value);
        }

        public string TextNavigationButton
        {
            get => Get<string>();
            protected set => Set(value);
        }

        public Uri NavigationButtonUrl
        {
            get => Get<Uri>();
            protected set => Set(value);
        }

        public RelayCommand<Window> OKCommand => _okCommand ?? (_okCommand = new RelayCommand<Window>(OkExecute));

        protected void OkExecute(Window dialog)
        {
            // Setting DialogResult closes a window shown with ShowDialog.
            dialog.DialogResult = true;
        }

        public RelayCommand<Window> LearnMoreCommand => _learnMoreCommand ?? (_learnMoreCommand = new RelayCommand<Window>(LearnMoreExecute));

        protected void LearnMoreExecute(Window dialog)
        {
            // Any other scheme, or no link, skips opening a browser, but the dialog still closes
            // with a true result.
            if (NavigationButtonUrl != null
                && (NavigationButtonUrl.Scheme == Uri.UriSchemeHttp
                    || NavigationButtonUrl.Scheme == Uri.UriSchemeHttps))
            {
                Utils.OpenUrlInBrowser(NavigationButtonUrl.AbsoluteUri);
            }

            dialog.DialogResult = true;
        }

        /// <summary>
        /// Existing query parameters are kept and these four keys are added or overwritten; for
        /// example a base query of a=1 becomes
        /// a=1&amp;h_build=…&amp;l_kpver=…&amp;l_product=…&amp;h_win=…, URL-decoded before it is
        /// stored. If a step inside the try throws, for instance on a null registration value, the
        /// base link is returned unchanged; a base link that UriBuilder cannot parse throws from
        /// its constructor.
        /// </summary>
        protected static Uri CreateExpirationLink(string baseLink)
        {
            var builder = new UriBuilder(baseLink);

            try
            {
                var query = HttpUtility.ParseQueryString(builder.Query);
                query["h_build"] = Uri.EscapeUriString(RegistrationTools.FTMBuild);
                query["l_kpver"] = Uri.EscapeUriString(RegistrationTools.FTMProductVersion);
                query["l_product"] = Uri.EscapeUriString(RegistrationTools.FTMProductID);
                query["h_win"] = Uri.EscapeUriString(RegistrationTools.OSVersion);

                if (query.Count > 0)
                    builder.Query = HttpUtility.UrlDecode(query.ToString());
            }
            catch { }

            return builder.Uri;
        }
    }
}
