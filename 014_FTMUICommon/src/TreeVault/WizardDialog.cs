using System;
using System.Windows;
using System.Windows.Controls;
using FTM.Shared;

namespace FTM.UI.Common.TreeVault
{
    /// <summary>
    /// The start page of the tree's cloud copy: what it does, and the way to its settings
    /// (launchSettings opens the tree-vault tab of the preferences).
    /// </summary>
    public class WizardDialog : Window
    {
        public WizardDialog(Action launchSettings)
        {
            Title = GlobalStrings.TreeVaultCloudServices;
            SizeToContent = SizeToContent.WidthAndHeight;
            ResizeMode = ResizeMode.NoResize;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;

            var panel = new StackPanel { Margin = new Thickness(12), MaxWidth = 460 };
            panel.Children.Add(new TextBlock { Text = GlobalStrings.YouCanAccessYourTreeFromAnyInternetConnection, TextWrapping = TextWrapping.Wrap });
            panel.Children.Add(new TextBlock { Text = GlobalStrings.ProgramOptionsTreeVaultBackupTabDescription, TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 8, 0, 0) });

            var buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right, Margin = new Thickness(0, 12, 0, 0) };
            var settings = new Button { Content = GlobalStrings.OpenSettings, MinWidth = 75, Margin = new Thickness(0, 0, 8, 0) };
            settings.Click += (s, e) =>
            {
                Close();
                launchSettings?.Invoke();
            };
            buttons.Children.Add(settings);
            buttons.Children.Add(new Button { Content = GlobalStrings.Close, IsCancel = true, IsDefault = true, MinWidth = 75 });
            panel.Children.Add(buttons);
            Content = panel;
        }
    }
}
