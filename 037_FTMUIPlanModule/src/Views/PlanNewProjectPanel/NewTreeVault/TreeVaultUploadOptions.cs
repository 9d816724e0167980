using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using FTM.Data.DF.DataObjectProvider.Journal;
using FTM.Shared;
using FTM.Shared.ViewModels;

namespace FTM.UI.PlanModule.Views.PlanNewProjectPanel.NewTreeVault
{
    /// <summary>
    /// The cloud copy's upload options: whether the tree is backed up by itself and whether its
    /// media go with it. Media can be chosen only while the account allows them (the tree's
    /// journal says so); otherwise the subscription page is offered.
    /// </summary>
    public class TreeVaultUploadOptionsViewModel : ViewModelBase
    {
        private readonly Action _manageSubscription;

        public TreeVaultUploadOptionsViewModel(ITreeVaultJournalProvider journalProvider, Action manageSubscription, bool autoBackup, bool includeMedia)
        {
            _manageSubscription = manageSubscription;
            IsMediaAllowed = journalProvider?.IsMediaAllowed ?? true;
            AutoBackup = autoBackup;
            IncludeMedia = includeMedia && IsMediaAllowed;
        }

        public bool AutoBackup { get => Get<bool>(); set => Set(value); }

        public bool IncludeMedia { get => Get<bool>(); set => Set(value); }

        public bool IsMediaAllowed { get; }

        public ICommand ManageSubscriptionCommand => CreateCommand(() => _manageSubscription?.Invoke());
    }

    /// <summary>
    /// Shows a TreeVaultUploadOptionsViewModel (its DataContext); OK answers true.
    /// </summary>
    public class TreeVaultUploadOptionsDialog : Window
    {
        public TreeVaultUploadOptionsDialog()
        {
            Title = GlobalStrings.TreeVaultCloudServices;
            SizeToContent = SizeToContent.WidthAndHeight;
            ResizeMode = ResizeMode.NoResize;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;

            var panel = new StackPanel { Margin = new Thickness(12), MaxWidth = 460 };
            var autoBackup = new CheckBox { Content = GlobalStrings.EnableAutomaticBackup };
            autoBackup.SetBinding(ToggleButton_IsChecked, new Binding(nameof(TreeVaultUploadOptionsViewModel.AutoBackup)));
            panel.Children.Add(autoBackup);
            var includeMedia = new CheckBox { Content = GlobalStrings.TreeVaultButton_IncludeMedia, Margin = new Thickness(0, 8, 0, 0) };
            includeMedia.SetBinding(ToggleButton_IsChecked, new Binding(nameof(TreeVaultUploadOptionsViewModel.IncludeMedia)));
            includeMedia.SetBinding(IsEnabledProperty, new Binding(nameof(TreeVaultUploadOptionsViewModel.IsMediaAllowed)));
            panel.Children.Add(includeMedia);
            var subscriptions = new Button { Content = GlobalStrings.Subscriptions, HorizontalAlignment = HorizontalAlignment.Left, Margin = new Thickness(0, 8, 0, 0) };
            subscriptions.SetBinding(Button.CommandProperty, new Binding(nameof(TreeVaultUploadOptionsViewModel.ManageSubscriptionCommand)));
            panel.Children.Add(subscriptions);

            var buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right, Margin = new Thickness(0, 12, 0, 0) };
            var ok = new Button { Content = GlobalStrings.OK, IsDefault = true, MinWidth = 75, Margin = new Thickness(0, 0, 8, 0) };
            ok.Click += (s, e) => DialogResult = true;
            buttons.Children.Add(ok);
            buttons.Children.Add(new Button { Content = GlobalStrings.Cancel, IsCancel = true, MinWidth = 75 });
            panel.Children.Add(buttons);
            Content = panel;
        }

        private static DependencyProperty ToggleButton_IsChecked => System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty;
    }
}
