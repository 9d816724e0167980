/*
 * Credits window that binds the assembly version and install product code, and lets the user open
 * the acknowledgements, launch msinfo32, or leave. Leaving records in State how the window closed:
 * About when the user asks for the About window, None on Escape. The code that showed it can then
 * decide what to open next.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using FTM.Properties;
using FTM.Shared;
using InstallerLib;

namespace FTM.About
{
    /// <summary>
    /// Interaction logic for AboutCredits.xaml
    /// </summary>
    public partial class AboutCredits
    {
        public string AssemblyVersion
        {
            get
            {
                return string.Format(GlobalStrings.Version, "", Assembly.GetExecutingAssembly().GetName().Version);
            }
        }

        public AboutState State { get; set; }

        public string ProductCode
        {
            get
            {
                // Reads the install entry from the registry on every get, so the text follows the
                // current install.
                return string.Format(GlobalStrings.ProductCode, RegistryManager.Default.GetFTMInstallEntry().ProductCode);
            }
        }

        public AboutCredits()
        {
            Title = Properties.Resources.FTMCreditsTitle;
            InitializeComponent();
            // Needed because the enum's default, 0, is About, and a close from the title bar would
            // otherwise read as a request for the About window.
            State = AboutState.None;
        }

        protected override void Window_OnClosing(object sender, CancelEventArgs e)
        {
            // Sets Cancel to false so the window really closes, unlike WpfWindowNoIcon's handler,
            // which cancels and hides.
            e.Cancel = false;
        }

        private void Ack_OnClick(object sender, RoutedEventArgs e)
        {
            Utils.OpenUrlInBrowser(Utils.GetAcknowledgementsFileUrl());
        }

        private void About_OnClick(object sender, RoutedEventArgs e)
        {
            State = AboutState.About;
            Close();
        }

        private void SysInfo_OnClick(object sender, RoutedEventArgs e)
        {
            Process.Start("msinfo32");
        }

        public ICommand CloseOnEscape
        {
            get { return new RelayCommand(() => { State = AboutState.None; Close(); }); }
        }

    }
}
