using System;
using System.Windows;
using System.Windows.Controls;
using FTM.Shared;

namespace FTM.UI.PlanModule.Views.PlanNewProjectPanel.NewTreeVault
{
    /// <summary>
    /// The open tree's cloud copy was last synced from another computer or file: asks whether
    /// this file keeps the cloud copy. ShowDialog answers true (keep) or false.
    /// </summary>
    public class ConnectCloudCopyTVDialog : Window
    {
        public ConnectCloudCopyTVDialog(string lastMachineName, string lastFilePath)
        {
            Title = GlobalStrings.TreeVaultCloudServices;
            SizeToContent = SizeToContent.WidthAndHeight;
            ResizeMode = ResizeMode.NoResize;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;

            var panel = new StackPanel { Margin = new Thickness(12), MaxWidth = 460 };
            panel.Children.Add(new TextBlock { Text = GlobalStrings.KeepCloudHeader, FontWeight = FontWeights.Bold, TextWrapping = TextWrapping.Wrap });
            panel.Children.Add(new TextBlock { Text = GlobalStrings.KeepCloudDescription, TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 8, 0, 0) });
            panel.Children.Add(new TextBlock { Text = lastMachineName + Environment.NewLine + lastFilePath, TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 8, 0, 0) });
            panel.Children.Add(new TextBlock { Text = GlobalStrings.KeepCloudDescriptionNote, TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 8, 0, 0) });

            var buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right, Margin = new Thickness(0, 12, 0, 0) };
            var keep = new Button { Content = GlobalStrings.KeepAccessButtonContent, IsDefault = true, MinWidth = 75, Margin = new Thickness(0, 0, 8, 0) };
            keep.Click += (s, e) => DialogResult = true;
            var no = new Button { Content = GlobalStrings.No, IsCancel = true, MinWidth = 75 };
            buttons.Children.Add(keep);
            buttons.Children.Add(no);
            panel.Children.Add(buttons);
            Content = panel;
        }
    }
}
