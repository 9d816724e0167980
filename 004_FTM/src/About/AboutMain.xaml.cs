using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Navigation;
using FTM.Properties;
using FTM.Shared;
using InstallerLib;
using TaldaTor.Shared.LocationConfiguration;

namespace FTM.About
{
    public partial class AboutMain
    {
        public AboutState State { get; set; }

        #region PROPERTIES

        /// <summary>
        /// Registered default image, which the constructor's language switch replaces.
        /// </summary>
        public static readonly DependencyProperty SplashBGProperty =
          DependencyProperty.Register("SplashBG", typeof(ImageSource), typeof(AboutMain),
          new PropertyMetadata(AboutResources.AboutImg));

        public ImageSource SplashBG
        {
            get { return (ImageSource)GetValue(SplashBGProperty); }
            set { SetValue(SplashBGProperty, value); }
        }

        /// <summary>
        /// The metadata default is the short description; the constructor overwrites it with the
        /// full one.
        /// </summary>
        public static readonly DependencyProperty CopyrightDescriptionProperty =
          DependencyProperty.Register("CopyrightDescription", typeof(string),
          typeof(AboutMain),
          new PropertyMetadata(Properties.Resources.FTMAboutDescriptionShort));

        public string CopyrightDescription
        {
            get { return (string) GetValue(CopyrightDescriptionProperty); }
            set { SetValue(CopyrightDescriptionProperty, value); }
        }

        public string AssemblyVersion
        {
            get
            {
                return string.Format(GlobalStrings.Version, "", Assembly.GetExecutingAssembly().GetName().Version);
            }
        }

        public string ProductCode
        {
            get
            {
                return string.Format(GlobalStrings.ProductCode, RegistryManager.Default.GetFTMInstallEntry().ProductCode);
            }
        }

        public Uri GarriVikUrl
        {
            get
            {
                // Requires LocationProvider.Current to implement ILocationSet; otherwise the cast
                // throws InvalidCastException.
                return ((ILocationSet)LocationProvider.Current).GarrivikURL;
            }
        }
        #endregion

        public AboutMain()
        {
            var oFTMInstallEntry = RegistryManager.Default.GetFTMInstallEntry();

            var lang = Utils.GetApplicationUILanguageCode();

            // Only the three listed codes get their own image; every other code uses the default
            // AboutImg.
            switch (lang)
            {
                case 4105:
                    SplashBG = AboutResources.About4105Img;
                    break;

                case 3081:
                    SplashBG = AboutResources.About3081Img;
                    break;

                case 2057:
                    SplashBG = AboutResources.About2057Img;
                    break;

                default:
                    SplashBG = AboutResources.AboutImg;
                    break;
            }

            CopyrightDescription = Properties.Resources.FTMAboutDescription;
            // State defaults to About (0), so it is reset to None, meaning no follow-up window
            // unless Credits is pressed.
            State = AboutState.None;

            Title = Properties.Resources.FTMAboutTitle;

            // Properties are set before InitializeComponent, so the XAML's bindings find the
            // chosen image and text already in place.
            InitializeComponent();

        }

        private void Hyperlink_OnRequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            try
            {
                // Any exception from starting the link's process is swallowed, so a link that
                // cannot open leaves the window as it is, with no message.
                Process.Start(e.Uri.AbsoluteUri);
            }
            catch
            {
            }
        }

        private void Ack_OnClick(object sender, RoutedEventArgs e)
        {
            Utils.OpenUrlInBrowser(Utils.GetAcknowledgementsFileUrl());
        }

        protected override void Window_OnClosing(object sender, CancelEventArgs e)
        {
            e.Cancel = false;
        }

        private void Credits_OnClick(object sender, RoutedEventArgs e)
        {
            State = AboutState.Credits;
            Close();
        }

        public ICommand CloseOnEscape
        {
            // Each read builds a new RelayCommand; State is reset to None so that Escape never
            // asks for a follow-up window.
            get { return new RelayCommand(() => { State = AboutState.None; Close(); }); }
        }

        private void SysInfo_OnClick(object sender, RoutedEventArgs e)
        {
            Process.Start("msinfo32");
        }
    }
}
