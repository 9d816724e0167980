using System;
using System.Windows;
using System.Windows.Interop;
using FTM.Shared;

namespace FTM.UI.Common.CompanionGuide
{
    /// <summary>
    /// Offers the companion guide: show it on screen (download) or go to the store. Closing the
    /// window gives no choice. "Do not show again" turns the offer off, after which the guide is
    /// downloaded without asking.
    /// </summary>
    public partial class CompanionGuideDialog
    {
        public CompanionGuideDialog(IntPtr ownerHandle)
        {
            InitializeComponent();
            new WindowInteropHelper(this).Owner = ownerHandle;

            Title = GlobalStrings.CompanionGuideDialog_Title;
            HeaderText.Text = GlobalStrings.CompanionGuideDialog_Header;
            ShowOnScreenButton.Content = GlobalStrings.CompanionGuideDialog_ShowOnScreen;
            GoToStoreButton.Content = GlobalStrings.CompanionGuideDialog_GoToStore;
            DoNotShowAgainCheckBox.Content = GlobalStrings.CompanionGuideDialog_DoNotShowAgain;
        }

        public CompanionGuideActions Action { get; private set; }

        private void ShowOnScreen_Click(object sender, RoutedEventArgs e)
        {
            Choose(CompanionGuideActions.Download);
        }

        private void GoToStore_Click(object sender, RoutedEventArgs e)
        {
            Choose(CompanionGuideActions.GoToStore);
        }

        private void Choose(CompanionGuideActions action)
        {
            Action = action;
            if (DoNotShowAgainCheckBox.IsChecked == true)
            {
                Settings.Default.DoNotShowCompanionGuideOffer = true;
            }
            DialogResult = true;
        }
    }
}
