using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using FTM.Shared;

namespace FTM.UI.PlanModule.Views.PlanNewProjectPanel.NewTreeVault
{
    /// <summary>
    /// Asks the user to confirm a cloud-copy step that can't be undone: the message, and a check
    /// box the user ticks before OK can be pressed. ShowDialog answers true when confirmed.
    /// </summary>
    public class ConfirmationTreeVaultWindow : Window
    {
        public ConfirmationTreeVaultWindow(IntPtr owner, string title, string message, string checkBoxText)
        {
            new WindowInteropHelper(this).Owner = owner;
            Title = title;
            SizeToContent = SizeToContent.WidthAndHeight;
            ResizeMode = ResizeMode.NoResize;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;

            var panel = new StackPanel { Margin = new Thickness(12), MaxWidth = 460 };
            panel.Children.Add(new TextBlock { Text = message, TextWrapping = TextWrapping.Wrap });
            var check = new CheckBox { Content = checkBoxText, Margin = new Thickness(0, 12, 0, 0) };
            panel.Children.Add(check);

            var buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right, Margin = new Thickness(0, 12, 0, 0) };
            var ok = new Button { Content = GlobalStrings.OK, IsDefault = true, IsEnabled = false, MinWidth = 75, Margin = new Thickness(0, 0, 8, 0) };
            ok.Click += (s, e) => DialogResult = true;
            check.Checked += (s, e) => ok.IsEnabled = true;
            check.Unchecked += (s, e) => ok.IsEnabled = false;
            var cancel = new Button { Content = GlobalStrings.Cancel, IsCancel = true, MinWidth = 75 };
            buttons.Children.Add(ok);
            buttons.Children.Add(cancel);
            panel.Children.Add(buttons);
            Content = panel;
        }
    }
}
